using System;
using System.Collections.Generic;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>A song picked from the song list, played alone: its stage goals, treasure boxes and the single continue.</summary>
	public class SingleSongTests
	{
		const string Song = "Little Star";
		readonly GameSession session = new GameSession(null);
		readonly SongSingleData data;
		GameManager1 gm;

		public SingleSongTests()
		{
			TestEnv.Fresh();
			PlayerPrefs.SetInt("Diamond", 30);
			session.Boot();
			Assert.True(session.WaitUntil(() => (gm = GameManager1.Instance) != null && gm.movement.GetComponent<Movemanager>().moveable, 60f));
			Assert.True(session.Tap("Canvas/Agree/Agree"));
			session.Wait(0.5f);
			Assert.True(session.Tap("Canvas/Bottom/Tabs/Songs"));
			session.Wait(0.5f);
			Assert.True(session.Tap("Canvas/Main/Songs/List/Container/Row 2/Button"));
			session.Wait(1f);
			Assert.Equal(GameManager1.GameMode.Single, gm.GamePlayMode);
			Assert.Equal(Song, AudioManager.Instance.MusicList[0]);
			data = DataManager.Instance.SongSingleList.SongSingleDict[Song];
		}

		/// <summary>Touches, then swipes the ball over each next platform (beside a nail) until it has landed on platform jump.</summary>
		bool PlayTo(int jump)
		{
			session.Touch();
			return session.WaitUntil(() =>
			{
				session.Steer(GameSession.FrameTime);
				return gm.IsFail || gm.JumpID > jump;
			}, 60f) && !gm.IsFail;
		}

		void Fall()
		{
			session.Swipe(400f);
			Assert.True(session.WaitUntil(() => gm.IsFail, 5f));
			session.Wait(0.5f);
		}

		[Fact]
		public void TwoStageGoalsAreKeptAndShownAsTwoStarsOnEveryPanel()
		{
			// The song's own speeds (song_single) and stage goals lay out the platforms.
			Assert.Equal(data.speed[1].Speed, gm.SpeedDic[data.speed[1].StartID + 2]);
			Assert.Equal(GameManager1.PanelType.stage1, gm.PanelTypeList[data.platformNeed1]);
			Assert.True(PlayTo(data.platformNeed1));
			Assert.Equal(1, gm.ThisStage);
			Assert.True(gm.stageUI.Star1.gameObject.activeInHierarchy);
			Assert.True(PlayTo(data.platformNeed2));
			Assert.Equal(2, gm.ThisStage);
			Assert.True(gm.stageUI.Star2.gameObject.activeInHierarchy);
			Assert.Equal(2, PlayerPrefs.GetInt(Song + "_Stage"));

			Fall();
			UISingleContinue cont = UISingleContinue.Instance;
			Assert.True(cont.Star2.activeInHierarchy);
			Assert.False(cont.Star3.activeSelf || cont.Crown1.activeSelf || cont.LimitPanel.activeSelf);
			Assert.True(session.Tap("Game/Continue/BG/Close"));
			session.Wait(1f);
			GameFail fail = gm.FailPanel.GetComponent<GameFail>();
			Assert.True(fail.Star2.activeInHierarchy && fail.StarGray3.activeInHierarchy);
			Assert.Equal(gm.TempHighScore.ToString(), fail.TempNumbertext.text);
			Assert.Equal(gm.TempHighScore, PlayerPrefs.GetInt(Song + "_Score"));
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void ATreasureBoxPickedUpOpensAfterTheRunAndCreditsItsContents()
		{
			// At stage 0 the first slot's chance is 1: a box lies on a platform of its range.
			Assert.Equal(1f, DataManager.Instance.BoxDic[0][0]);
			Assert.True(PlayTo(data.boxPlatform[0].EndID));
			Assert.Equal(1, gm.TreasureCount);
			Fall();
			// The countdown runs out: the run is given up, and the box panel shows its one box.
			session.Wait(8f);
			UIBoxManager boxes = UIBoxManager.Instance;
			Assert.Equal("1", boxes.NumberText.text);
			int diamonds = PlayerPrefs.GetInt("Diamond");
			Assert.True(session.Tap("Game/Box/BG/Chest/Open"));
			session.Wait(4f);
			DataManager dm = DataManager.Instance;
			Assert.Equal(diamonds + dm.SingleBoxhc, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal(dm.SingleBoxpieces, PlayerPrefs.GetInt("Shards"));
			Assert.False(boxes.SpeedUpButton.activeSelf);
			// The flown reward is hidden again at the spawn point.
			Image icon = dm.SingleBoxhc > 0 ? boxes.DiamondImage : boxes.SPImage;
			Assert.Equal(Vector3.zero, icon.transform.localScale);
			Assert.Equal(0f, icon.color.a);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void AFailContinuedByDiamondsGoesOnAndTheNextFailOpensTheBoxAtOnce()
		{
			Assert.True(PlayTo(data.boxPlatform[0].StartID - 2));
			Fall();
			Assert.True(session.Tap("Game/Continue/BG/Diamond"));
			// Closing the shrinking panel no longer gives the run up.
			Assert.False(session.Tap("Game/Continue/BG/Close"));
			Assert.Equal(30 - Preboot.Instance.GlobalConfigDict["revive_hc"].intValue, PlayerPrefs.GetInt("Diamond"));
			Assert.False(gm.IsFail);
			Assert.True(PlayTo(data.boxPlatform[0].EndID));
			Assert.Equal(1, gm.TreasureCount);

			// revive_count is 1: the second fail skips the continue panel.
			Fall();
			Assert.False(UISingleContinue.Instance.BG.gameObject.activeSelf);
			session.Wait(1f);
			int diamonds = PlayerPrefs.GetInt("Diamond");
			Assert.True(session.Tap("Game/Box/BG/Chest/Open"));
			// The skip shows only once the reveal has begun.
			Assert.False(session.Tap("Game/Box/Skip"));
			session.Wait(0.3f);
			Assert.True(session.Tap("Game/Box/Skip"));
			session.Wait(0.6f);
			DataManager dm = DataManager.Instance;
			Assert.Equal(diamonds + dm.SingleBoxhc, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal(dm.SingleBoxpieces, PlayerPrefs.GetInt("Shards"));
			session.Wait(3f);
			Assert.Equal(diamonds + dm.SingleBoxhc, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal(dm.SingleBoxpieces, PlayerPrefs.GetInt("Shards"));
			Assert.Empty(EngineLoop.Exceptions);
		}

		/// <summary>Box slot i lies in the song's boxPlatform[i] range and comes with the chance BoxDic[saved stage][i].</summary>
		[Fact]
		public void EachBoxSlotComesWithTheChanceOfTheSavedStage()
		{
			var list = (List<int>)typeof(GameManager1).GetField("TreasureList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gm);
			foreach (int stage in new[] { 0, 4 })
			{
				PlayerPrefs.SetInt(Song + "_Stage", stage);
				var hits = new int[data.boxPlatform.Count];
				for (int run = 0; run < 1000; run++)
				{
					list.Clear();
					gm.SetTreasureList();
					foreach (int id in list)
						hits[data.boxPlatform.FindIndex(b => id >= b.StartID && id < b.EndID)]++;
				}
				for (int i = 0; i < hits.Length; i++)
					Assert.InRange(hits[i] / 1000f, DataManager.Instance.BoxDic[stage][i] - 0.06f, DataManager.Instance.BoxDic[stage][i] + 0.06f);
			}
		}
	}
}
