/*
 * Drives the menu's song tabs in the booted game, starting each test from a fresh player who has
 * accepted the agree prompt. Tests tap objects by their hierarchy paths. They check the result
 * both in saved state (PlayerPrefs and DataManager's MysongDic, via Owned) and on screen (row
 * texts, prompt message, diamond counter). Song-list rows are reached through RunHelper.SongRow,
 * which scrolls the list so the row exists before a path to it is used. Each test ends by
 * asserting that EngineLoop recorded no exceptions.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The menu's song tabs: the song list (buying and playing), my songs and the song store.</summary>
	public class SongMenuTests
	{
		/// <summary>
		/// Store items are named "Item " plus their index, so callers append the index and a child
		/// path.
		/// </summary>
		const string Store = "Canvas/Main/Store/Content/Item ";
		readonly GameSession session = new GameSession(null);

		public SongMenuTests()
		{
			TestEnv.Fresh();
			session.Boot();
			// The agree tap below needs both the loaded audio manager and the agree button, so
			// this waits up to 20 seconds for them.
			Assert.True(session.WaitUntil(() => AudioManager.Instance != null && AudioManager.Instance.isPTaudioLoaded
				&& GameObject.Find("Canvas/Agree/Agree") != null, 20f));
			session.Wait(1f);
			Assert.True(session.Tap("Canvas/Agree/Agree"));
		}

		string SongRow(string song)
		{
			// The returned path holds the song's data index, so it names a real row only after
			// this scroll has run.
			return RunHelper.SongRow(session, song);
		}

		void TapRow(string song)
		{
			Assert.True(session.Tap(SongRow(song) + "/Button"));
			// The half-second wait lets the tap's outcome (a prompt, a purchase or a started song)
			// appear before callers assert on it.
			session.Wait(0.5f);
		}

		/// <summary>Closes the prompt, which covers the screen while it shows.</summary>
		void ClosePrompt()
		{
			Assert.True(session.Tap("Game/Prompt/Dim/Box/Close"));
			session.Wait(0.6f);
		}

		static string Text(string path)
		{
			GameObject go = GameObject.Find(path);
			// GameObject.Find skips inactive objects, so this gives null for a hidden or missing
			// object, and an equality assert then fails instead of throwing.
			return go == null ? null : go.GetComponent<Text>().text;
		}

		static bool Owned(string song)
		{
			// A song counts as owned only when both the PlayerPrefs flag is 1 and MysongDic holds
			// it; one without the other reads as not owned.
			return PlayerPrefs.GetInt(song) == 1 && DataManager.Instance.MysongDic.ContainsKey(song);
		}

		void AssertPlays(string song)
		{
			TapRow(song);
			Assert.Equal(GameManager1.GameMode.Single, GameManager1.Instance.GamePlayMode);
			Assert.Equal(song, GameManager1.Instance.SingleSongName);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void DiamondsBuyASongThatThenPlays()
		{
			PlayerPrefs.SetInt("Diamond", 100);
			string row = SongRow("Ode To Joy");
			// The price shown is 60, so buying with 100 diamonds leaves 40, as checked below.
			Assert.Equal("60", Text(row + "/LockPanel/BuyText"));
			Assert.NotNull(GameObject.Find(row + "/LockPanel/DiamondPerfab"));
			Assert.NotNull(GameObject.Find(row + "/BMPanel/BMerfab_di_Disable"));
			TapRow("Ode To Joy");

			Assert.True(Owned("Ode To Joy"));
			Assert.Equal(40, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal("40", UICanvas.Instance.DiamondText.text);
			Assert.Null(GameObject.Find(row + "/LockPanel"));
			Assert.Equal("Best 0", Text(row + "/UnLockPanel/songscore").Trim());
			// After the purchase, only the di2 and Frame children of BMPanel stay active, compared
			// in hierarchy order.
			Assert.Equal(new[] { "di2", "Frame" }, GameObject.Find(row + "/BMPanel").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
			AssertPlays("Ode To Joy");
		}

		[Fact]
		public void TooFewDiamondsShardsOrLevelsOnlyShowAPrompt()
		{
			PlayerPrefs.SetInt("Diamond", 59);
			PlayerPrefs.SetInt("Shards", 9);
			// Pairs of song name and expected prompt message, walked two at a time. 59 diamonds is
			// one short of the 60 price, and 9 is the shard count used for the shard refusal.
			string[] refusals = { "Ode To Joy", "Not enough diamonds!", "Happy Birthday", "No Shards!", "Fur Elise", "Reach level 3 to play this song" };
			for (int i = 0; i < refusals.Length; i += 2)
			{
				TapRow(refusals[i]);
				Assert.False(Owned(refusals[i]));
				Assert.Equal(refusals[i + 1], Text("Game/Prompt/Dim/Box/Message"));
				ClosePrompt();
			}
			Assert.Equal(59, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal(9, PlayerPrefs.GetInt("Shards"));
			// The mode is still Endless, so none of the refused taps started a single-song run.
			Assert.Equal(GameManager1.GameMode.Endless, GameManager1.Instance.GamePlayMode);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void AdsUnlockASongWhenTheirCountReachesItsTarget()
		{
			Assert.True(session.WaitUntil(() => MopubADManager.Instance.isShowRewardedVideo, 10f));
			// As if no video had loaded: a prompt, and nothing counted.
			MopubADManager.Instance.isShowRewardedVideo = false;
			TapRow("Minuet");
			Assert.Equal("No video available, try again later", Text("Game/Prompt/Dim/Box/Message"));
			Assert.Equal(0, PlayerPrefs.GetInt("Minuet_ADcount"));
			ClosePrompt();
			MopubADManager.Instance.isShowRewardedVideo = true;

			// The row shows the count against the target: "0/2", then "1/2". The second counted ad
			// brings the count to 2 and the song becomes owned.
			for (int ad = 1; ad <= 2; ad++)
			{
				Assert.False(Owned("Minuet"));
				Assert.Equal(ad - 1 + "/2", Text(SongRow("Minuet") + "/LockPanel/BuyText"));
				TapRow("Minuet");
				Assert.Equal(ad, PlayerPrefs.GetInt("Minuet_ADcount"));
				// Waits for the next video to be ready before the following tap, so that tap is
				// counted.
				Assert.True(session.WaitUntil(() => MopubADManager.Instance.isShowRewardedVideo, 10f));
			}
			Assert.True(Owned("Minuet"));
			AssertPlays("Minuet");
		}

		[Fact]
		public void MySongsListsTheOwnedSongs()
		{
			PlayerPrefs.SetInt("Diamond", 60);
			TapRow("Ode To Joy");
			Assert.True(session.Tap("Canvas/Bottom/Tabs/MySongs"));

			// Reads the first four MySongs rows; the song just bought appears at index 1, between
			// the other owned songs.
			string[] names = Enumerable.Range(0, 4).Select(i => Text("Canvas/Main/MySongs/List/Container/MySong " + i + "/SongNameText")).ToArray();
			Assert.Equal(new[] { "Little Star", "Ode To Joy", "Jingle Bells", "Canon" }, names);
			Assert.Null(GameObject.Find("Canvas/Main/Songs"));
			Assert.True(session.Tap("Canvas/Main/MySongs/List/Container/MySong 1/BuyButton"));
			session.Wait(0.5f);
			Assert.Equal("Ode To Joy", GameManager1.Instance.SingleSongName);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void TheStoresBuyButtonBuysWithDiamondsOnceOrOnlyPrompts()
		{
			PlayerPrefs.SetInt("Diamond", 59);
			Assert.True(session.Tap("Canvas/Bottom/Tabs/Store"));
			Assert.True(session.Tap(Store + "3/Button"));
			Assert.False(Owned("Ode To Joy"));
			Assert.Equal("Not enough diamonds!", Text("Game/Prompt/Dim/Box/Message"));
			Assert.Equal(59, PlayerPrefs.GetInt("Diamond"));
			ClosePrompt();

			PlayerPrefs.SetInt("Diamond", 100);
			Assert.True(session.Tap(Store + "3/Button"));
			// The button is tapped twice, yet the balance drops by 60 only once: 100 − 60 = 40.
			Assert.True(session.Tap(Store + "3/Button"));
			Assert.True(Owned("Ode To Joy"));
			Assert.Equal(40, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal("40", UICanvas.Instance.DiamondText.text);
			Assert.True(session.Tap("Canvas/Bottom/Tabs/MySongs"));
			Assert.Equal("Ode To Joy", Text("Canvas/Main/MySongs/List/Container/MySong 1/SongNameText"));
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void TheStoreListsTheSongsForSaleWithTheirPrices()
		{
			Assert.True(session.Tap("Canvas/Bottom/Tabs/Store"));
			// Triples of store item index, expected buy text and the currency prefab found under
			// its LockPanel.
			string[] prices = { "3", "60", "DiamondPerfab", "6", "10", "shardsPerfab", "10", "0/2", "ADPerfab" };
			for (int i = 0; i < prices.Length; i += 3)
			{
				UICanvas.Instance.scroller.ScrollTo(int.Parse(prices[i]));
				session.Frame();
				Assert.Equal(prices[i + 1], Text(Store + prices[i] + "/LockPanel/BuyText"));
				Assert.NotNull(GameObject.Find(Store + prices[i] + "/LockPanel/" + prices[i + 2]));
				Assert.NotNull(GameObject.Find(Store + prices[i] + "/Button"));
			}
			UICanvas.Instance.scroller.ScrollTo(2);
			session.Frame();
			Assert.Equal("Little Star", Text(Store + "2/SongNameText"));
			Assert.Null(GameObject.Find(Store + "2/Button"));
			Assert.Equal("2", Text(Store + "4/SongNameText"));
			Assert.Equal(string.Empty, Text(Store + "4/LockPanel/BuyText"));
			Assert.Null(GameObject.Find(Store + "4/LockPanel/SongTypeText"));

			// Tapping an item halves its height, and a second tap restores it; each check waits
			// half a second for the resize.
			RectTransform item = (RectTransform)GameObject.Find(Store + "3").transform;
			float expanded = item.rect.height;
			Assert.True(session.Tap(Store + "3"));
			session.Wait(0.5f);
			Assert.Equal(expanded / 2f, item.rect.height);
			Assert.True(session.Tap(Store + "3"));
			session.Wait(0.5f);
			Assert.Equal(expanded, item.rect.height);
			Assert.Empty(EngineLoop.Exceptions);
		}
	}
}
