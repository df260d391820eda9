/*
 * Maps jump counts to experience: rows with a platform range and getExp are loaded from decoded
 * JSON, indexed by their upper bound in InitData, then searched by GetExpFromJumpNumber.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvroLio.Utils;

[DataFromJson(typeof(PlayerGetList), jsonPath = "Assets/Data/Raw/player_get.json", assetPath = "Assets/Data/Asset/player_get.asset")]
[System.Serializable]
public class PlayerGetData
{
	public Int32 platformMin;
	public Int32 platformMax;
	public Int32 getExp;

	public PlayerGetData()
	{
	}
}

public class PlayerGetList : AssetData<PlayerGetData> 
{
	public int JumpNum;

	public Dictionary<int, PlayerGetData> PlayerGetDict = new Dictionary<int, PlayerGetData>();

	public void InitData()
	{
		PlayerGetDict.Clear ();
		for (int i = 0; i < dataList.Count; i++) 
		{
			PlayerGetData data = dataList [i];

			// Keyed by platformMax, so two rows sharing an upper bound make Add throw.
			PlayerGetDict.Add (data.platformMax, data);
		}
	}

	/// <summary>
	/// Returns the getExp of the first entry whose key is at least jumpNumber, in dictionary
	/// enumeration order; e.g. keys 10 and 20 with exp 1 and 2 give 2 for jump 15, and 2 for jump
	/// 25 since the last entry is kept. With no entries, JumpNum keeps its previous value.
	/// </summary>
	public int GetExpFromJumpNumber(int jumpNumber)
	{
		foreach (KeyValuePair<int,PlayerGetData> pair in PlayerGetDict)
		{
			JumpNum = pair.Value.getExp;
			if (pair.Key >= jumpNumber)
			{
				break;
			}
		}
		return JumpNum;
	}


	public override void ParseRawManual(string jsonString)
	{
		base.ParseRawManual (jsonString);
	}


	protected override object ConvertData(object row)
	{
		Hashtable hashtable = row as Hashtable;

		PlayerGetData d = new PlayerGetData();

		d.platformMin =												(Int32)hashtable["platformMin"];
		d.platformMax =												(Int32)hashtable["platformMax"];
		d.getExp =												(Int32)hashtable["getExp"];

		return d;
	}

}
