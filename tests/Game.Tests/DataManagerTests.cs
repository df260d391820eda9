/*
 * Loads the shipped data tables by adding a DataManager to a fresh GameObject. It checks the
 * tables against each other and checks the ranges of the random box rewards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DataManagerTests
	{
		static DataManager Load()
		{
			TestEnv.Fresh();
			return new GameObject("DataManager").AddComponent<DataManager>();
		}

		[Fact]
		public void ShippedTablesAgreeWithEachOther()
		{
			DataManager data = Load();
			// Every song in the three groups needs a store row, a single-mode row and a loadable
			// asset, so a name added to a group alone fails here.
			var groups = data.SongGroup1List.SongGroup1Dict.Keys
				.Concat(data.SongGroup2List.SongGroup2Dict.Keys)
				.Concat(data.SongGroup3List.SongGroup3Dict.Keys).ToList();
			Assert.NotEmpty(groups);
			foreach (string song in groups)
			{
				Assert.True(data.SongStoreList.SongStoreDict.ContainsKey(song), song + " has no store row");
				Assert.True(data.SongSingleList.SongSingleDict.ContainsKey(song), song + " has no single-mode row");
				Assert.NotNull(data.LoadAsset_Songs(song));
			}

			// Sorted by platformMin, the speed tiers must start at 0 and each begin one past the
			// previous platformMax, as in 0–10 then 11–20, leaving no gap or overlap.
			var speeds = data.PlatformspeedList.PlatformspeedDict.Values.OrderBy(s => s.platformMin).ToList();
			Assert.Equal(0, speeds[0].platformMin);
			for (int i = 1; i < speeds.Count; i++)
				Assert.Equal(speeds[i - 1].platformMax + 1, speeds[i].platformMin);

			// Level numbers must be consecutive, and each level's totalExp must be strictly higher
			// than the one before.
			var levels = data.PlayerInfoList.PlayerInfoDict.Values.OrderBy(l => l.level).ToList();
			for (int i = 1; i < levels.Count; i++)
			{
				Assert.Equal(levels[i - 1].level + 1, levels[i].level);
				Assert.True(levels[i].totalExp > levels[i - 1].totalExp);
			}
		}

		[Fact]
		public void EachOpenedBoxGivesDiamondsOrShards()
		{
			DataManager data = Load();
			for (int i = 0; i < 50; i++)
			{
				data.RandomBox(1);
				// In each box, exactly one of the two amounts is non-zero: diamonds from 5 to 10,
				// or shards from 1 to 3.
				Assert.True(data.SingleBoxhc == 0 ^ data.SingleBoxpieces == 0);
				Assert.True(data.SingleBoxhc == 0 || data.SingleBoxhc >= 5 && data.SingleBoxhc <= 10);
				Assert.True(data.SingleBoxpieces == 0 || data.SingleBoxpieces >= 1 && data.SingleBoxpieces <= 3);
			}
			data.RandomBox(0);
			// With 0 passed, both amounts are 0.
			Assert.Equal(0, data.SingleBoxhc + data.SingleBoxpieces);
		}
	}
}
