/*
 * Loads the song store table, in which each row gives a song's order, level, bpmVar, buy type with
 * its string and int values, group and bm field, and indexes the rows by song name. InitData must
 * run after the rows are converted.
 */
using UnityEngine;
using System.Collections;
using Util;
using System.Collections.Generic;


[System.Serializable]
[DataFromJson(typeof(SongStoreList), jsonPath = "Assets/Data/Raw/song_store.json", assetPath = "Assets/Data/Asset/song_store.asset")]
public class SongStoreData 
{
	public string songName;

	public int ord;

	public int level;

	public float bpmVar;

	public int buyType;

	public string varString;

	public int varInt;

	public int group;

	public string bm;

}

public class SongStoreList : AssetData<SongStoreData>
{
    public Dictionary<string, SongStoreData> SongStoreDict = new Dictionary<string, SongStoreData>();

    public void InitData()
    {
        // Cleared before refilling so the lookup mirrors dataList; a songName listed twice makes
        // Add throw.
        SongStoreDict.Clear();
        for(int i=0;i< dataList.Count;i++)
        {
            var item = dataList[i];
            SongStoreDict.Add(item.songName, item);
        }
    }


    public override void ParseRawManual(string jsonString)
    {
        base.ParseRawManual(jsonString);
    }

    /// <summary>
    /// Every cast here unboxes, so the parser must have stored ord, level, buyType, varInt and
    /// group as int and bpmVar as float; any other boxed type throws InvalidCastException.
    /// </summary>
    protected override object ConvertData(object row)
    {
        Hashtable hashtable = row as Hashtable;
        return new SongStoreData
        {
            songName = (string)hashtable["songName"],
            ord = (int)hashtable["ord"],
            level = (int)hashtable["level"],
            bpmVar = (float)hashtable["bpmVar"],
            buyType = (int)hashtable["buyType"],
            varString = (string)hashtable["varString"],
            varInt = (int)hashtable["varInt"],
            group = (int)hashtable["group"],
            bm = (string)hashtable["bm"],
        };
    }
}
