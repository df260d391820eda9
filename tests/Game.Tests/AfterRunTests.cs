/*
 * Drives a booted endless run to failure and checks what follows. It covers a continue paid with
 * revive_hc diamonds or a rewarded video, letting the five-second choice lapse, giving the run up
 * with experience and level-up rewards, and interstitials counted per restart. Most tests seed
 * Diamond and PlayerExp through Boot, end the run with RunHelper.Fail, and pick an option by
 * tapping a scene path. GoesOn is the shared check that a resumed or new run really plays on.
 * Every test ends by asserting that EngineLoop recorded no exceptions.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>After an endless run fails: the continue (diamonds or a video), the give-up with experience and level-up, the interstitial.</summary>
	public class AfterRunTests
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so each test gets its own session and runs
		/// TestEnv.Fresh in the constructor first.
		/// </summary>
		readonly GameSession session = new GameSession(null);

		public AfterRunTests()
		{
			TestEnv.Fresh();
		}

		GameManager1 Boot(int diamonds, int exp)
		{
			// The saved values are written before RunHelper.Boot so that the booted game shows
			// them: 50 seeded diamonds appear as 50 minus the cost after a paid continue. The
			// consent tap then clears the Agree panel.
			PlayerPrefs.SetInt("Diamond", diamonds);
			PlayerPrefs.SetInt("PlayerExp", exp);
			GameManager1 gm = RunHelper.Boot(session);
			Assert.True(session.Tap("Canvas/Agree/Agree"));
			return gm;
		}

		/// <summary>After a continue: the next touch drops the ball back on and it hops on over the next platforms.</summary>
		void GoesOn(GameManager1 gm)
		{
			// The platform index is read before the touch, so the wait needs at least seven more
			// hops: from 12, it ends once JumpID reaches 19.
			int from = gm.JumpID;
			session.Touch();
			Assert.True(session.WaitUntil(() =>
			{
				// The ball is steered on every polled frame. The condition also ends on failure,
				// so the assertion below reports a fall instead of the wait timing out after 20
				// seconds.
				RunHelper.Steer(session, gm);
				return gm.IsFail || gm.JumpID > from + 6;
			}, 20f));
			Assert.False(gm.IsFail);
			Assert.True(gm.TempHighScore > 0);
		}

		[Fact]
		public void ContinueByDiamondsTakesReviveHcAndTheRunGoesOn()
		{
			GameManager1 gm = Boot(50, 0);
			// Clearing the rewarded-video flag makes the fail panel show the diamond price instead
			// of the video option.
			MopubADManager.Instance.isShowRewardedVideo = false;
			RunHelper.Fail(session, gm);
			GameFail fail = gm.FailPanel.GetComponent<GameFail>();
			Assert.True(fail.Diamondimage.activeSelf);
			// The price is read from the loaded global config rather than written into the test.
			// With 20, the balance goes from 50 to 30.
			int cost = Preboot.Instance.GlobalConfigDict["revive_hc"].intValue;
			Assert.Equal(cost.ToString(), fail.Diamondtext.GetComponent<Text>().text);

			Assert.True(session.Tap("Game/Fail/Spawn/Continue"));
			// The saved balance, the shown balance and the fail flag all change within the
			// Continue tap itself.
			Assert.Equal(50 - cost, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal((50 - cost).ToString(), gm.DiamondText.text);
			Assert.False(gm.IsFail);
			Assert.False(fail.SpawnPanel.activeSelf);
			GoesOn(gm);
			// A continue awards no experience.
			Assert.Equal(0, PlayerPrefs.GetInt("PlayerExp"));
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void ContinueByAdShowsTheVideoThenTheRunGoesOn()
		{
			GameManager1 gm = Boot(50, 0);
			// The video must be ready before the failure, or the panel would not show ADimage.
			Assert.True(session.WaitUntil(() => MopubADManager.Instance.isShowRewardedVideo, 5f));
			RunHelper.Fail(session, gm);
			Assert.True(gm.FailPanel.GetComponent<GameFail>().ADimage.activeSelf);

			Assert.True(session.Tap("Game/Fail/Spawn/Continue"));
			// Unlike the diamond path, the run is still failed right after the tap. It resumes
			// within one second, and the diamonds are untouched.
			Assert.True(gm.IsFail);
			Assert.True(session.WaitUntil(() => !gm.IsFail, 1f));
			Assert.Equal(50, PlayerPrefs.GetInt("Diamond"));
			GoesOn(gm);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void NotChoosingWithinFiveSecondsGivesTheRunUpAndStartsOver()
		{
			GameManager1 gm = Boot(0, 0);
			// With no diamonds and no video, noDiamondtext shows and tapping Continue does not
			// resume the run.
			MopubADManager.Instance.isShowRewardedVideo = false;
			RunHelper.Fail(session, gm);
			Assert.True(gm.FailPanel.GetComponent<GameFail>().noDiamondtext.activeSelf);
			Assert.True(session.Tap("Game/Fail/Spawn/Continue"));
			// The run is still failed four seconds after the tap and restarts within the next
			// four. The give-up therefore falls 4 to 8 seconds after the tap.
			session.Wait(4f);
			Assert.True(gm.IsFail);
			Assert.True(session.WaitUntil(() => !gm.IsFail, 4f));
			// A run of no platforms gives 5 experience. From 0 that stays at level 1; GetInt
			// returns the default of 1 if PlayerLevel was never saved.
			Assert.Equal(5, PlayerPrefs.GetInt("PlayerExp"));
			Assert.Equal(1, PlayerPrefs.GetInt("PlayerLevel", 1));
			Assert.False(gm.FailPanel.GetComponent<GameFail>().ScorePanel.activeSelf);
			// The next run starts from the start platform.
			session.Wait(1f);
			// After the restart settles, the ball is back at the origin over the start platform.
			Assert.Equal(Vector3.zero, gm.BallTransform.transform.position);
			Assert.NotNull(GameObject.Find("StartPanel"));
			GoesOn(gm);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void TheNextRunsFirstSwipeMovesTheBallAsTheFirstRunsDid()
		{
			GameManager1 gm = Boot(0, 0);
			Transform player = GameObject.Find("PlayerParent").transform;
			session.Touch();
			session.Swipe(400f);
			// The x reached after the first run's swipe is what the second run's identical swipe
			// must match, to three decimals.
			float moved = player.position.x;
			Assert.True(session.WaitUntil(() => gm.IsFail, 5f));
			// The half-second lets the fail panel come up before Restart is tapped.
			session.Wait(0.5f);
			Assert.True(session.Tap("Game/Fail/Restart"));
			Assert.True(session.WaitUntil(() => !gm.IsFail, 4f));
			session.Wait(1f);
			session.Touch();
			session.Swipe(400f);
			Assert.Equal(moved, player.position.x, 3);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void GivingUpARunThatReachesLevelThreeGivesItsRewardsOnce()
		{
			// 245 seeded experience plus the 5 for the failed run makes 250. The asserts below
			// show that this is level 3 and that it adds 50 diamonds to the seeded 30.
			GameManager1 gm = Boot(30, 245);
			RunHelper.Fail(session, gm);
			Assert.True(session.Tap("Game/Fail/Restart"));
			session.Wait(1f);

			UILevelUpPanel panel = UILevelUpPanel.Instance;
			Assert.True(panel.LevelUPStartpanel.activeInHierarchy);
			Assert.Equal("3", panel.Leveltext.text);
			Assert.Equal("x 50", panel.diamondtext.text);
			Assert.True(panel.SongPanel.activeSelf && panel.BallPanel.activeSelf);
			Assert.Equal(3, PlayerPrefs.GetInt("PlayerLevel"));
			Assert.Equal(250, PlayerPrefs.GetInt("PlayerExp"));
			Assert.Equal(80, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal(1, PlayerPrefs.GetInt("Fur Elise"));
			// Ball_Fire is only marked new here; its owned flag is checked after its popup is
			// left.
			Assert.Equal(1, PlayerPrefs.GetInt("Ball_Fire_isNew"));

			// The new song, then the new ball, then the next run.
			Assert.True(session.Tap("Game/LevelUp/Panel/Close"));
			session.Wait(1f);
			Assert.Contains("Fur Elise", GameSession.Texts("Game/UnlockMusic").Values);
			Assert.True(session.Tap("Game/UnlockMusic/Panel/Close"));
			session.Wait(3f);
			// The run stays failed through the song and ball popups, and only leaving the new-ball
			// popup restarts it.
			Assert.True(gm.IsFail);
			Assert.True(session.Tap("Game/UnlockBall/Panel/NewBall/Leave"));
			Assert.True(session.WaitUntil(() => !gm.IsFail, 4f));
			Assert.Equal(1, PlayerPrefs.GetInt("Ball_Fire"));
			// 80 is still shown after every popup, so the level's 50 diamonds were added a single
			// time.
			Assert.Equal("80", gm.DiamondText.text);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void ASongWonInEndlessPlayIsLockedUntilTheLevelUpThatAwardsIt()
		{
			const string Song = "Greensleeves";
			// 95 experience plus 5 for the failed run makes 100, which the level text below shows
			// as level 2.
			GameManager1 gm = Boot(0, 95);
			string row = RunHelper.SongRow(session, Song);
			// Before the level-up, the song row shows the endless-mode lock text. Tapping it turns
			// Close_Android on and does not add the song to MysongDic.
			Assert.Equal("Play in endless mode", GameObject.Find(row + "/LockPanel/SongTypeText").GetComponent<Text>().text);
			Assert.True(session.Tap(row + "/Button"));
			session.Wait(1f);
			Assert.True(UICanvas.Instance.Close_Android.isOn);
			Assert.False(DataManager.Instance.MysongDic.ContainsKey(Song));

			RunHelper.Fail(session, gm);
			Assert.True(session.Tap("Game/Fail/Restart"));
			session.Wait(1f);
			Assert.Equal("2", UILevelUpPanel.Instance.Leveltext.text);
			Assert.True(session.Tap("Game/LevelUp/Panel/Close"));
			session.Wait(1f);
			Assert.Contains(Song, GameSession.Texts("Game/UnlockMusic").Values);
			// The song enters MysongDic and is saved as 1 only once the level-up popup is closed.
			Assert.True(DataManager.Instance.MysongDic.ContainsKey(Song));
			Assert.Equal(1, PlayerPrefs.GetInt(Song));
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void AddExpSettlesOnTheLevelWhoseTotalIsReached()
		{
			// Nothing is seeded here. cheatEXPnumber feeds AddExp directly, so levels are computed
			// outside any run.
			RunHelper.Boot(session);
			PlayerManager player = PlayerManager.Instance;
			// 795 + 5 for a run of no platforms = 800: past level 5 (700), short of level 6 (1000).
			Preboot.Instance.cheatEXPnumber = 795;
			player.AddExp();
			Assert.Equal(5, player.PlayerLevel);
			// maxexp 300 is level 5's span (700 to 1000), and offsetexp 100 is the progress into
			// it (800 - 700).
			Assert.Equal(300, player.maxexp);
			Assert.Equal(100, player.offsetexp);
			Assert.Equal(5, PlayerPrefs.GetInt("PlayerLevel"));
			// Past the top level's total: the top level.
			Preboot.Instance.cheatEXPnumber = 200;
			player.AddExp();
			Assert.Equal(6, player.PlayerLevel);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void AnInterstitialShowsOnTheConfiguredRestarts()
		{
			GameManager1 gm = Boot(0, 0);
			var shown = new System.Collections.Generic.List<int>();
			// Each shown interstitial records gm.gameRestartNum, so the list holds the restart
			// counts on which one appeared.
			System.Action<string> count = unit => shown.Add(gm.gameRestartNum);
			MoPubManager.OnInterstitialShownEvent += count;
			try
			{
				for (int run = 1; run <= 6; run++)
				{
					RunHelper.Fail(session, gm);
					Assert.True(session.Tap("Game/Fail/Restart"));
					Assert.True(session.WaitUntil(() => !gm.IsFail, 4f));
					session.Wait(0.5f);
				}
			}
			finally
			{
				// Removing the handler in finally keeps a failed assertion from leaving it on the
				// static event for later tests.
				MoPubManager.OnInterstitialShownEvent -= count;
			}
			// inning1..4 = 2, 5, 8, 12 and take_turns 3: the second and fifth restarts.
			Assert.Equal(new[] { 2, 5 }, shown);
			Assert.Empty(EngineLoop.Exceptions);
		}
	}
}
