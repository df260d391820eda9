/*
 * Loads rows holding a platform range and five integer way weights from decoded JSON, then indexes
 * them by list position. ConvertData turns each hashtable row into one record; InitData must be
 * called once dataList is filled, and it rebuilds the dictionary from scratch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvroLio.Utils;

[DataFromJson(typeof(PlatformwayList), jsonPath = "Assets/Data/Raw/platform_way.json", assetPath = "Assets/Data/Asset/platform_way.asset")]
[System.Serializable]
public class PlatformwayData
{
	public Int32 platformMin;
	public Int32 platformMax;
	public int wayWeight1;
	public int wayWeight2;
	public int wayWeight3;
	public int wayWeight4;
	public int wayWeight5;

	public PlatformwayData()
	{
	}
}
public class PlatformwayList : AssetData<PlatformwayData> 
{
	public Dictionary<int,PlatformwayData> PlatformwayDict = new Dictionary<int, PlatformwayData>();

	public void InitData()
	{
		// Cleared first so repeated calls do not hit duplicate keys; row i of dataList is stored
		// under key i.
		PlatformwayDict.Clear ();
		for (int i = 0; i < dataList.Count; i++) 
		{
			PlatformwayData data = dataList [i];

			PlatformwayDict.Add (i, data);
		}
	}


	public override void ParseRawManual(string jsonString)
	{
		base.ParseRawManual (jsonString);
	}


	protected override object ConvertData(object row)
	{
		Hashtable hashtable = row as Hashtable;

		PlatformwayData d = new PlatformwayData();

		d.platformMin =												(Int32)hashtable["platformMin"];
		d.platformMax =												(Int32)hashtable["platformMax"];
		// All five weights are unboxed as Int32; a missing or differently typed entry throws.
		d.wayWeight1 =												(Int32)hashtable["wayWeight1"];
		d.wayWeight2 =												(Int32)hashtable["wayWeight2"];
		d.wayWeight3 =												(Int32)hashtable["wayWeight3"];
		d.wayWeight4 =												(Int32)hashtable["wayWeight4"];
		d.wayWeight5 =												(Int32)hashtable["wayWeight5"];

		return d;
	}

}
