/*
 * Holds the third song-group table: ConvertData builds a name-only row from each parsed Hashtable,
 * and InitData copies the loaded rows into a dictionary keyed by song name.
 */
using UnityEngine;
using System.Collections;
using Util;
using System.Collections.Generic;


[System.Serializable]
[DataFromJson(typeof(SongGroup3List), jsonPath = "Assets/Data/Raw/song_group3.json", assetPath = "Assets/Data/Asset/song_group3.asset")]
public class SongGroup3Data 
{
	public string songName;

}

public class SongGroup3List : AssetData<SongGroup3Data>
{
    public Dictionary<string, SongGroup3Data> SongGroup3Dict = new Dictionary<string, SongGroup3Data>();

    public void InitData()
    {
        // Emptying the lookup first keeps a second call from tripping over old keys, while a
        // songName repeated in dataList still makes Add throw.
        SongGroup3Dict.Clear();
        for(int i=0;i< dataList.Count;i++)
        {
            var item = dataList[i];
            SongGroup3Dict.Add(item.songName, item);
        }
    }


    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    protected override object ConvertData(object row)
    {
        Hashtable hashtable = row as Hashtable;
        return new SongGroup3Data
        {
            songName = (string)hashtable["songName"],
        };
    }

}
