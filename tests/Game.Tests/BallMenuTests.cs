/*
 * Exercises the main canvas's ball tab: choosing owned balls, and unlocking locked ones by
 * diamonds, rewarded videos or best score through the UnlockBall popup. It also checks the prompt
 * panel's video reward. Boot seeds Diamond and HighestScore, waits for the audio and the consent
 * button, then agrees; OpenBalls also opens the Balls tab. Tests tap paths built from the Grid and
 * Popup prefixes. AssertChosen checks the saved PlayerBallID, the toggles, the game ball's model
 * and the engine exceptions together.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The ball tab (choosing, unlocking by diamonds, videos and best score) and the prompt's video reward.</summary>
	public class BallMenuTests
	{
		/// <summary>
		/// A cell path is this prefix plus the ball's name, as in Canvas/Main/Balls/Grid/Ball_Gold.
		/// </summary>
		const string Grid = "Canvas/Main/Balls/Grid/";
		const string Popup = "Game/UnlockBall/Panel/";
		readonly GameSession session = new GameSession(null);

		public BallMenuTests()
		{
			TestEnv.Fresh();
		}

		/// <summary>Boots with the given saved diamonds and best score and agrees.</summary>
		void Boot(int diamonds = 0, int best = 0)
		{
			PlayerPrefs.SetInt("Diamond", diamonds);
			PlayerPrefs.SetInt("HighestScore", best);
			session.Boot();
			// The wait allows up to 20 seconds for the audio load and the consent button. A
			// further second then passes before agreeing.
			Assert.True(session.WaitUntil(() => AudioManager.Instance != null && AudioManager.Instance.isPTaudioLoaded
				&& GameObject.Find("Canvas/Agree/Agree") != null, 20f));
			session.Wait(1f);
			Assert.True(session.Tap("Canvas/Agree/Agree"));
		}

		void OpenBalls(int diamonds = 0, int best = 0)
		{
			Boot(diamonds, best);
			Assert.True(session.Tap("Canvas/Bottom/Tabs/Balls"));
		}

		static BallCell Cell(string ball)
		{
			return GameObject.Find(Grid + ball).GetComponent<BallCell>();
		}

		/// <summary>The ball is saved as chosen, its toggle alone is on, and the game's ball wears its model.</summary>
		void AssertChosen(string ball, int id)
		{
			// One frame lets the choice reach prefs, toggles and the model before they are read.
			session.Frame();
			Assert.Equal(id, PlayerPrefs.GetInt("PlayerBallID"));
			foreach (BallCell cell in Object.FindObjectsOfType<BallCell>())
				Assert.Equal(cell.BallName == ball, cell.toggle.isOn);
			Transform soccer = GameManager1.Instance.SoccerTransform.transform;
			// A single child named after the ball shows that the old model was replaced rather
			// than added to.
			Assert.Equal(1, soccer.childCount);
			Assert.Equal(ball, soccer.GetChild(0).name);
			Assert.False(Cell(ball).BallLock.activeSelf);
			Assert.Empty(EngineLoop.Exceptions);
		}

		/// <summary>Taps a locked ball: its lock takes the tap and the unlock popup slides in.</summary>
		void TapLocked(string ball)
		{
			// The chosen ID is read first to prove that tapping a locked ball leaves the choice
			// unchanged.
			int chosen = PlayerPrefs.GetInt("PlayerBallID");
			Assert.True(Cell(ball).BallLock.activeSelf);
			Assert.True(session.Tap(Grid + ball));
			// 0.6 seconds lets the popup slide in before it is looked up.
			session.Wait(0.6f);
			Assert.Equal(chosen, PlayerPrefs.GetInt("PlayerBallID"));
			Assert.True(GameObject.Find("Game/UnlockBall/Panel") != null);
		}

		[Fact]
		public void ChoosingAnOwnedBallSavesItAndTheGameBallWearsIt()
		{
			OpenBalls();
			AssertChosen("Ball_White", 1);
			Assert.True(session.Tap(Grid + "Ball_Blue"));
			AssertChosen("Ball_Blue", 2);
			TapLocked("Ball_Gold");
			Assert.True(session.Tap(Popup + "Back"));
			session.Wait(0.5f);
			Assert.Null(GameObject.Find("Game/UnlockBall/Panel"));
			// Backing out of the popup leaves Ball_Blue chosen.
			AssertChosen("Ball_Blue", 2);
		}

		[Fact]
		public void DiamondsUnlockABallOnlyWhenThereAreEnough()
		{
			OpenBalls(diamonds: 99);
			TapLocked("Ball_Gold");
			Assert.Equal("100", GameObject.Find(Popup + "Diamond/Buy/Price").GetComponent<Text>().text);
			// Ball_Gold costs 100, so 99 diamonds is one short. The NotEnough notice shows, and
			// nothing is spent or unlocked.
			Assert.True(session.Tap(Popup + "Diamond/Buy"));
			Assert.NotNull(GameObject.Find(Popup + "Diamond/NotEnough"));
			Assert.Equal(99, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal(0, PlayerPrefs.GetInt("Ball_Gold"));
			Assert.True(Cell("Ball_Gold").BallLock.activeSelf);

			// The saved balance is raised to 130 and the popup reopened. Buying then leaves 30 and
			// makes Ball_Gold, ID 3, the chosen ball.
			PlayerPrefs.SetInt("Diamond", 130);
			Assert.True(session.Tap(Popup + "Back"));
			session.Wait(0.5f);
			TapLocked("Ball_Gold");
			Assert.True(session.Tap(Popup + "Diamond/Buy"));
			session.Wait(0.5f);
			Assert.Equal(30, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal("30", GameManager1.Instance.DiamondText.text);
			Assert.Equal(1, PlayerPrefs.GetInt("Ball_Gold"));
			AssertChosen("Ball_Gold", 3);
		}

		[Fact]
		public void VideosUnlockABallAtItsCount()
		{
			OpenBalls();
			for (int watched = 1; watched <= 3; watched++)
			{
				// Ball_Wave stays locked after the first two watches and unlocks on the third,
				// while Ball_Wave_AD counts 1, 2, 3.
				Assert.Equal(0, PlayerPrefs.GetInt("Ball_Wave"));
				// The popup can still be open after a watch, so the ball is tapped again only when
				// the Watch button is gone.
				if (GameObject.Find(Popup + "Video/Watch") == null)
					TapLocked("Ball_Wave");
				// Every watch waits for a rewarded video to be ready again.
				Assert.True(session.WaitUntil(() => MopubADManager.Instance.isShowRewardedVideo, 5f));
				Assert.True(session.Tap(Popup + "Video/Watch"));
				session.Wait(1f);
				Assert.Equal(watched, PlayerPrefs.GetInt("Ball_Wave_AD"));
			}
			Assert.Equal(1, PlayerPrefs.GetInt("Ball_Wave"));
			AssertChosen("Ball_Wave", 8);
		}

		[Fact]
		public void ABestScoreBallIsUnlockedOnceTheBestScoreReachesIt()
		{
			Boot(best: 60);
			// A best score of 60 unlocks Ball_Star at boot and puts 1 on the new-balls badge.
			Assert.Equal(1, PlayerPrefs.GetInt("Ball_Star"));
			Assert.Equal("1", UICanvas.Instance.NewBallsText_Android.text);
			Assert.True(session.Tap("Canvas/Bottom/Tabs/Balls"));
			Assert.True(Cell("Ball_Star").NewPanel.activeSelf);
			TapLocked("Ball_Moon");
			// Ball_Moon needs 150, so its popup shows the progress as 60 / 150.
			Assert.Equal("Best score 60 / 150", GameObject.Find(Popup + "Score/Best").GetComponent<Text>().text);
			Assert.True(session.Tap(Popup + "Back"));
			session.Wait(0.5f);
			// By the time the popup is closed the new-ball count is 0. Ball_Star's New marker,
			// however, stays until the ball itself is tapped.
			Assert.Equal(0, PlayerPrefs.GetInt("NewBallsCount"));
			Assert.True(session.Tap(Grid + "Ball_Star"));
			Assert.False(Cell("Ball_Star").NewPanel.activeSelf);
			AssertChosen("Ball_Star", 5);
		}

		[Fact]
		public void ThePromptsVideoGivesTwentyDiamonds()
		{
			Boot(diamonds: 5);
			// Opening the prompt with the not-enough-diamonds message directly reaches its Video
			// button without a failed purchase.
			PromptPanel.Instance.ShowPromptingframe(EvroLio.Localization.Get("IDS_MESSAGE_BUG_HC_NOT_ENOUGH"));
			Assert.True(session.WaitUntil(() => MopubADManager.Instance.isShowRewardedVideo, 5f));
			Assert.True(session.Tap("Game/Prompt/Dim/Box/Video"));
			session.Wait(1f);
			// The 5 seeded diamonds plus the 20 rewarded make 25, and the prompt closes.
			Assert.Equal(25, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal("25", GameManager1.Instance.DiamondText.text);
			Assert.Null(GameObject.Find("Game/Prompt/Dim"));
			Assert.Empty(EngineLoop.Exceptions);
		}
	}
}
