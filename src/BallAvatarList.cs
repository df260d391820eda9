/*
 * Loads the ball table: each row gives a ball's id, its prefab and icon asset names, its unlock
 * type (0 default, 1 diamonds, 2 best score, 3 ads, 4 player level) and var, the amount that type
 * asks for (price, score, ad count or level). InitData indexes the rows by ball id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvroLio.Utils;

[DataFromJson(typeof(BallAvatarList), jsonPath = "Assets/Data/Raw/ball_avatar.json", assetPath = "Assets/Data/Asset/ball_avatar.asset")]
[System.Serializable]
public class BallAvatarData
{
	public Int32 ballID;
	public String prefabsBallName;
	public String iconBallName;
	public Int32 type;
	public Int32 var;

	public BallAvatarData()
	{
	}
}

public class BallAvatarList : AssetData<BallAvatarData>
{
	public Dictionary<int, BallAvatarData> BallAvatarIDDict = new Dictionary<int, BallAvatarData>();

	public void InitData()
	{
		BallAvatarIDDict.Clear();
		for (int i = 0; i < dataList.Count; i++)
		{
			BallAvatarData data = dataList[i];
			BallAvatarIDDict.Add(data.ballID, data);
		}
	}

	public override void ParseRawManual(string jsonString)
	{
		base.ParseRawManual(jsonString);
	}

	protected override object ConvertData(object row)
	{
		Hashtable hashtable = row as Hashtable;

		BallAvatarData d = new BallAvatarData();

		d.ballID = (Int32)hashtable["ballID"];
		d.prefabsBallName = (String)hashtable["prefabsBallName"];
		d.iconBallName = (String)hashtable["iconBallName"];
		d.type = (Int32)hashtable["type"];
		d.var = (Int32)hashtable["var"];

		return d;
	}
}
