/*
 * Reads the second song-group table, whose rows carry a single song name, and keeps them both as a
 * list and as a dictionary keyed by name. InitData has to run after the rows are loaded.
 */
using UnityEngine;
using System.Collections;
using Util;
using System.Collections.Generic;


[System.Serializable]
[DataFromJson(typeof(SongGroup2List), jsonPath = "Assets/Data/Raw/song_group2.json", assetPath = "Assets/Data/Asset/song_group2.asset")]
public class SongGroup2Data 
{
	public string songName;

}

public class SongGroup2List : AssetData<SongGroup2Data>
{
    public Dictionary<string, SongGroup2Data> SongGroup2Dict = new Dictionary<string, SongGroup2Data>();

    public void InitData()
    {
        // The dictionary is emptied before refilling, so calling InitData again gives the same
        // result; two rows with the same songName make Add throw an ArgumentException.
        SongGroup2Dict.Clear();
        for(int i=0;i< dataList.Count;i++)
        {
            var item = dataList[i];
            SongGroup2Dict.Add(item.songName, item);
        }
    }


    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    protected override object ConvertData(object row)
    {
        Hashtable hashtable = row as Hashtable;
        return new SongGroup2Data
        {
            songName = (string)hashtable["songName"],
        };
    }

}
