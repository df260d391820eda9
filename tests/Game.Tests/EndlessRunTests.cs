/*
 * Boots the GameLaunch scene in the constructor before every test, then plays or probes the
 * endless run. It covers steering across platforms, song changes that extend the platform tables,
 * pooled platforms that slide, falling off a platform, a scene reload, the white-point and
 * obstacle scoring events, and the generated layout. Playing tests touch to start and steer on
 * every polled frame until a target JumpID or song count is reached or the run fails, then assert
 * that it did not fail. Scoring rules are driven by invoking ListenerManager's events directly.
 */
using System;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The endless run in the "GameLaunch" scene, played through the host's session and frame loop.</summary>
	public class EndlessRunTests
	{
		readonly GameSession session = new GameSession(null);
		GameManager1 gm;

		public EndlessRunTests()
		{
			TestEnv.Fresh();
			gm = RunHelper.Boot(session);
		}

		static int Shown(UnityEngine.UI.Text text)
		{
			// This throws if the text is not a plain integer.
			return int.Parse(text.text);
		}

		[Fact]
		public void SteeringOntoEachPlatformScoresCollectsDiamondsAndChainsTheNextSong()
		{
			int diamonds = Shown(gm.DiamondText);
			// This is the first song's platform count; once JumpID passes firstSong + 1, the ball
			// is on the second song's platforms.
			int firstSong = gm.PanelTypeList.Count;
			Assert.Single(AudioManager.Instance.MusicList);
			session.Touch();
			Assert.True(gm.IsStart);
			Assert.True(session.WaitUntil(() =>
			{
				session.Steer(GameSession.FrameTime);
				return gm.IsFail || gm.JumpID > firstSong + 1;
			}, 150f));

			Assert.False(gm.IsFail);
			Assert.True(Shown(gm.ScoreText) >= gm.JumpID);
			Assert.True(Shown(gm.DiamondText) > diamonds);
			// The song change extended the tables with a second song, and the ball went on onto its platforms.
			Assert.Equal(2, AudioManager.Instance.MusicList.Count);
			Assert.True(gm.PanelTypeList.Count > firstSong);
			// The first song's last platform, at index firstSong - 1, is laid as Final.
			Assert.Equal(GameManager1.PanelType.Final, gm.PanelTypeList[firstSong - 1]);
			Assert.Contains(" 2.", gm.MusicNameText.GetComponent<UnityEngine.UI.Text>().text);
			// The song progress slider is back under half for the new song.
			Assert.True(gm.SongSlider.value < 0.5f);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void ASpeedTierOfOneOwnedSongPlaysItAgain()
		{
			// The starting songs are one of each tier: the fast tier's song comes back on its next pick.
			var songs = AudioManager.Instance.MusicList;
			session.Touch();
			Assert.True(session.WaitUntil(() =>
			{
				session.Steer(GameSession.FrameTime);
				return gm.IsFail || songs.Count == 4;
			}, 150f));
			Assert.False(gm.IsFail);
			Assert.Equal(songs[1], songs[3]);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void PlatformsTakenAgainFromThePoolSlideOnlyWhenTheRuleMovesThem()
		{
			// Whether the rule moves a platform is read as it is laid out (a song change may rewrite the old song's tail types).
			var moves = new System.Collections.Generic.Dictionary<int, bool>();
			int sliding = 0;
			session.Touch();
			Assert.True(session.WaitUntil(() =>
			{
				session.Steer(GameSession.FrameTime);
				foreach (Transform panel in gm.PanelPool)
				{
					int id = int.Parse(panel.name);
					GameManager1.PanelType type = gm.PanelTypeList[id];
					if (!moves.ContainsKey(id))
						moves[id] = (type == GameManager1.PanelType.normal && id > 20 || type == GameManager1.PanelType.diamond && id > 100)
							&& gm.BeatDictionary[id] == 1;
					if (DG.Tweening.DOTween.IsTweening(panel))
					{
						sliding++;
						Assert.True(moves[id], "platform " + id + " of type " + type + " slides");
					}
				}
				return gm.IsFail || gm.JumpID > 120;
			}, 300f));
			Assert.False(gm.IsFail);
			// At least one slide must be seen, or the rule was never exercised.
			Assert.True(sliding > 0);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void SteeringOffThePlatformFailsAndKeepsTheBestScore()
		{
			session.Touch();
			// A swipe of 400 straight after the first touch steers off the start platform, so the
			// run fails before any hop and the best score saved is 0.
			session.Swipe(400f);
			Assert.True(session.WaitUntil(() => gm.IsFail, 5f));
			session.Wait(1f);

			Assert.Equal(0, gm.JumpID);
			Assert.True(gm.BallTransform.transform.position.y < -5f);
			Assert.Equal(0, PlayerPrefs.GetInt("HighestScore", -1));
			GameFail fail = gm.FailPanel.GetComponent<GameFail>();
			Assert.True(fail.ScorePanel.activeInHierarchy);
			Assert.Equal("0", fail.TempNumbertext.text);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void AReloadedGameSceneStartsItsRunOnTheFirstTouch()
		{
			GameManager1 old = gm;
			gm.RestartGame();
			// RestartGame reloads the scene. The wait therefore looks for a new GameManager1 with
			// pooled panels and a movable Movemanager before touching.
			Assert.True(session.WaitUntil(() => (gm = GameManager1.Instance) != old && gm != null && gm.PanelPool.childCount > 0
				&& gm.movement.GetComponent<Movemanager>().moveable, 60f));
			session.Touch();
			Assert.True(gm.IsStart);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void WhitePointsAndObstaclesFollowTheComboRules()
		{
			ListenerManager.onWhitePoint.Invoke(SuccessType.SUCCESS);
			ListenerManager.onWhitePoint.Invoke(SuccessType.SUCCESS);
			// Two SUCCESS events give TempScore 3 and TempHighScore 5.
			Assert.Equal(3, gm.TempScore);
			Assert.Equal(5, gm.TempHighScore);
			ListenerManager.onWhitePoint.Invoke(SuccessType.FAIL);
			ListenerManager.onWhitePoint.Invoke(SuccessType.IDLE);
			// FAIL then IDLE drop TempScore to 1 while TempHighScore still rises to 7.
			Assert.Equal(1, gm.TempScore);
			Assert.Equal(7, gm.TempHighScore);
			ListenerManager.onObstacle.Invoke(true);
			// A passed obstacle raises TempHighScore to 9.
			Assert.Equal(9, gm.TempHighScore);
			Assert.False(gm.IsFail);
			ListenerManager.onObstacle.Invoke(false);
			// A missed obstacle fails the run by the next frame and saves 9 as the best score.
			session.Frame();
			Assert.True(gm.IsFail);
			Assert.Equal(9, PlayerPrefs.GetInt("HighestScore"));
			Assert.Equal("9", gm.FailPanel.GetComponent<GameFail>().BestNumbertext.text);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void PanelLayoutKeepsTheOpeningEasyAndEndsTheSongOnAFinalPlatform()
		{
			for (int run = 0; run < 20; run++)
			{
				// The layout is random, so the rules are checked over 20 draws of 120 panels.
				// Index 19 is an egg and 119 is Final; there is no obstacle before 40, no diamond
				// before 20 and never two obstacles in a row.
				gm.InitPanelTypeList(120);
				var types = gm.PanelTypeList;
				Assert.Equal(GameManager1.PanelType.Easteregg, types[19]);
				Assert.Equal(GameManager1.PanelType.Final, types[119]);
				int lastEgg = 19;
				for (int i = 0; i < 119; i++)
				{
					Assert.False(i < 40 && types[i] == GameManager1.PanelType.obstacle, "nail before 40 at " + i);
					Assert.False(i < 20 && types[i] == GameManager1.PanelType.diamond, "diamond before 20 at " + i);
					Assert.False(i > 0 && types[i] == GameManager1.PanelType.obstacle && types[i - 1] == GameManager1.PanelType.obstacle);
					if (types[i] == GameManager1.PanelType.Easteregg && i > 19)
					{
						Assert.InRange(i - lastEgg, i == 118 ? 19 : 20, 24); // an egg on the last panel moves back one
						lastEgg = i;
					}
				}
			}
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void TheStartPlatformUnderTheBallIsLaidAtItsFullWidth()
		{
			PanelColor start = GameObject.Find("StartPanel").GetComponent<PanelColor>();
			// PanelScale 2.4 is also the x and z scale of the Up part, whose y scale is 22.
			Assert.Equal(2.4f, start.PanelScale);
			Assert.Equal(new Vector3(2.4f, 22f, 2.4f), start.Up.transform.localScale);
		}
	}
}
