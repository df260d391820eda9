/*
 * Loads per-level player records, with total and next experience values and three award fields,
 * from decoded JSON. ConvertData builds each record from a hashtable row, and InitData, called
 * after loading, indexes the records by level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvroLio.Utils;

[DataFromJson(typeof(PlayerInfoList), jsonPath = "Assets/Data/Raw/player_info.json", assetPath = "Assets/Data/Asset/player_info.asset")]
[System.Serializable]
public class PlayerInfoData
{
	public Int32 level;
	public Int32 totalExp;
	public Int32 nextExp;
	public Int32 currentAwardHC;
	public Int32 currentAwardBallI;
	public String currentAwardSong;

	public PlayerInfoData()
	{
	}
}
public class PlayerInfoList : AssetData<PlayerInfoData> 
{
	public Dictionary<int,PlayerInfoData> PlayerInfoDict = new Dictionary<int, PlayerInfoData>();

	public void InitData()
	{
		PlayerInfoDict.Clear ();
		for (int i = 0; i < dataList.Count; i++) 
		{
			PlayerInfoData data = dataList [i];

			// Keyed by level; a repeated level makes Add throw, and clearing first allows
			// re-running.
			PlayerInfoDict.Add (data.level, data);
		}
	}

	public override void ParseRawManual(string jsonString)
	{
		base.ParseRawManual (jsonString);
	}

	protected override object ConvertData(object row)
	{
		Hashtable hashtable = row as Hashtable;

		PlayerInfoData d = new PlayerInfoData();

		d.level =												(Int32)hashtable["level"];
		d.totalExp =												(Int32)hashtable["totalExp"];
		d.nextExp =												(Int32)hashtable["nextExp"];
		d.currentAwardHC =												(Int32)hashtable["currentAwardHC"];
		d.currentAwardBallI =												(Int32)hashtable["currentAwardBallI"];
		// A reference cast, so a missing song entry yields null rather than throwing, unlike the
		// Int32 unboxing above.
		d.currentAwardSong =												(String)hashtable["currentAwardSong"];

		return d;
	}

}
