/*
 * Loads the rows of one song-group table, each holding only a song name, and indexes them by that
 * name. ConvertData turns each parsed Hashtable into a row, and InitData then builds the lookup
 * from dataList.
 */
using UnityEngine;
using System.Collections;
using Util;
using System.Collections.Generic;


[System.Serializable]
[DataFromJson(typeof(SongGroup1List), jsonPath = "Assets/Data/Raw/song_group1.json", assetPath = "Assets/Data/Asset/song_group1.asset")]
public class SongGroup1Data 
{
	public string songName;

}

public class SongGroup1List : AssetData<SongGroup1Data>
{
    public Dictionary<string, SongGroup1Data> SongGroup1Dict = new Dictionary<string, SongGroup1Data>();

    public void InitData()
    {
        // Clearing first lets a repeat call rebuild the lookup from scratch; a songName that
        // appears twice in dataList still makes Add throw.
        SongGroup1Dict.Clear();
        for(int i=0;i< dataList.Count;i++)
        {
            var item = dataList[i];
            SongGroup1Dict.Add(item.songName, item);
        }
    }


    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    protected override object ConvertData(object row)
    {
        Hashtable hashtable = row as Hashtable;
        return new SongGroup1Data
        {
            songName = (string)hashtable["songName"],
        };
    }

}
