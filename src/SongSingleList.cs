/*
 * Loads the per-song level table: each row names a song, lists speed segments and box-platform
 * ranges packed into delimited strings, and gives six platformNeed counts. ConvertData unpacks one
 * Hashtable row, calling the two split helpers to turn the packed strings into lists, and InitData
 * then indexes the rows by song name.
 */
using UnityEngine;
using System.Collections;
using Util;
using System.Collections.Generic;


[System.Serializable]
[DataFromJson(typeof(SongSingleList), jsonPath = "Assets/Data/Raw/song_single.json", assetPath = "Assets/Data/Asset/song_single.asset")]
public class SongSingleData 
{
	public string songName;

	/// <summary>
	/// One entry per packed "start,end,speed,distance" group, filled by SplitSpeedData.
	/// </summary>
	public List<SpeedData> speed;

	/// <summary>
	/// One entry per packed "start,end" group, filled by SplitBoxData.
	/// </summary>
	public List<BoxData> boxPlatform;

	public int platformNeed1;

	public int platformNeed2;

	public int platformNeed3;

	public int platformNeed4;

	public int platformNeed5;

	public int platformNeed6;

}

[System.Serializable]
public class SpeedData
{
    public int StartID;
    public int EndID;
    public float Speed;
    public float Distance;
}

[System.Serializable]
public class BoxData
{
    public int StartID;
    public int EndID;
}


public class SongSingleList : AssetData<SongSingleData>
{
    public Dictionary<string, SongSingleData> SongSingleDict = new Dictionary<string, SongSingleData>();

    public void InitData()
    {
        // A repeat call rebuilds the lookup from empty, and a duplicate songName makes Add throw.
        SongSingleDict.Clear();
        for(int i=0;i< dataList.Count;i++)
        {
            var item = dataList[i];
            SongSingleDict.Add(item.songName, item);
        }
    }


    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    /// <summary>
    /// The (int) and (string) casts unbox, so each field must have been parsed as exactly that
    /// type, or the cast throws InvalidCastException.
    /// </summary>
    protected override object ConvertData(object row)
    {
        Hashtable hashtable = row as Hashtable;
        SongSingleData data = new SongSingleData();
        data.songName = (string)hashtable["songName"];
        data.speed = SplitSpeedData((string)hashtable["speed"]);
        data.boxPlatform = SplitBoxData((string)hashtable["boxPlatform"]);
        data.platformNeed1 = (int)hashtable["platformNeed1"];
        data.platformNeed2 = (int)hashtable["platformNeed2"];
        data.platformNeed3 = (int)hashtable["platformNeed3"];
        data.platformNeed4 = (int)hashtable["platformNeed4"];
        data.platformNeed5 = (int)hashtable["platformNeed5"];
        data.platformNeed6 = (int)hashtable["platformNeed6"];
        return data;
    }
    /// <summary>
    /// Groups are split on '|' and fields on ','; for example "0,10,1.5,3|11,20,2,4" gives two
    /// entries, {0,10,1.5,3} and {11,20,2,4}. An empty string still yields one empty group, and
    /// int.Parse then throws a FormatException.
    /// </summary>
    List<SpeedData> SplitSpeedData(string strs)
    {

        List<SpeedData> speeds = new List<SpeedData>();
        string[] groups = strs.Split('|');
        foreach (string group in groups)
        {
            SpeedData Data = new SpeedData();
            string[] fields = group.Split(',');

            Data.StartID = int.Parse(fields[0]);
            Data.EndID = int.Parse(fields[1]);
            // The table writes a dot as decimal separator whatever the device's culture.
            Data.Speed = float.Parse(fields[2], System.Globalization.CultureInfo.InvariantCulture);
            Data.Distance = float.Parse(fields[3], System.Globalization.CultureInfo.InvariantCulture);
            speeds.Add(Data);
        }


        return speeds;
    }

    /// <summary>
    /// Uses the same '|' and ',' layout with two fields per group; for example "1,5|8,12" gives
    /// {1,5} and {8,12}.
    /// </summary>
    List<BoxData> SplitBoxData(string strs)
    {
        List<BoxData> boxes = new List<BoxData>();
        string[] groups = strs.Split('|');
        foreach (string group in groups)
        {
            BoxData Data = new BoxData();
            string[] fields = group.Split(',');
            Data.StartID = int.Parse(fields[0]);
            Data.EndID = int.Parse(fields[1]);
            boxes.Add(Data);
        }
        return boxes;
    }
}
