/*
 * Loads rows of speed and distance, each with a platform range, from decoded JSON and indexes them
 * by list position. ConvertData builds one record per hashtable row, and InitData must run once
 * dataList is filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvroLio.Utils;

[DataFromJson(typeof(PlatformspeedList), jsonPath = "Assets/Data/Raw/platform_speed.json", assetPath = "Assets/Data/Asset/platform_speed.asset")]
[System.Serializable]
public class PlatformspeedData
{
	public Int32 platformMin;
	public Int32 platformMax;
	public float speed;
	public float distance;

	public PlatformspeedData()
	{
	}
}
public class PlatformspeedList : AssetData<PlatformspeedData> 
{
	public Dictionary<int,PlatformspeedData> PlatformspeedDict = new Dictionary<int, PlatformspeedData>();

	public void InitData()
	{
		// Clearing first lets InitData run again without duplicate-key errors; keys are 0 to
		// Count-1 in list order.
		PlatformspeedDict.Clear ();
		for (int i = 0; i < dataList.Count; i++) 
		{
			PlatformspeedData data = dataList [i];

			PlatformspeedDict.Add (i, data);
		}
	}


	public override void ParseRawManual(string jsonString)
	{
		base.ParseRawManual (jsonString);
	}


	protected override object ConvertData(object row)
	{
		Hashtable hashtable = row as Hashtable;

		PlatformspeedData d = new PlatformspeedData();

		// Unboxing needs each value to be exactly Int32 or float, so a missing key or another
		// boxed numeric type throws.
		d.platformMin =												(Int32)hashtable["platformMin"];
		d.platformMax =												(Int32)hashtable["platformMax"];
		d.speed =												(float)hashtable["speed"];
		d.distance =												(float)hashtable["distance"];

		return d;
	}

}
