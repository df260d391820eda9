/*
 * Loads the treasure box table: one row per song stage (the best stage reached, 0 to 6) giving, for
 * each box slot of a single-mode song, the chance (0..1) that the slot holds a box. InitData
 * indexes the chances by stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvroLio.Utils;

[DataFromJson(typeof(TreasureBoxList), jsonPath = "Assets/Data/Raw/treasure_box.json", assetPath = "Assets/Data/Asset/treasure_box.asset")]
[System.Serializable]
public class TreasureBoxData
{
	public Int32 stage;
	public float[] chance;

	public TreasureBoxData()
	{
	}
}

public class TreasureBoxList : AssetData<TreasureBoxData>
{
	public Dictionary<int, float[]> TreasureBoxDict = new Dictionary<int, float[]>();

	public void InitData()
	{
		TreasureBoxDict.Clear();
		for (int i = 0; i < dataList.Count; i++)
		{
			TreasureBoxData data = dataList[i];
			TreasureBoxDict.Add(data.stage, data.chance);
		}
	}

	public override void ParseRawManual(string jsonString)
	{
		base.ParseRawManual(jsonString);
	}

	/// <summary>chance is a JSON array; whole and fractional numbers both become floats.</summary>
	protected override object ConvertData(object row)
	{
		Hashtable hashtable = row as Hashtable;

		TreasureBoxData d = new TreasureBoxData();

		d.stage = (Int32)hashtable["stage"];
		ArrayList chance = (ArrayList)hashtable["chance"];
		d.chance = new float[chance.Count];
		for (int i = 0; i < chance.Count; i++)
		{
			d.chance[i] = Convert.ToSingle(chance[i]);
		}

		return d;
	}
}
