using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Plays endless runs in the booted "GameLaunch" scene: boot, steer, fail; finds a song's row in the song list.</summary>
	public static class RunHelper
	{
		/// <summary>Boots the player and waits until the first run is laid out and takes touches.</summary>
		public static GameManager1 Boot(GameSession session)
		{
			GameManager1 gm = null;
			session.Boot();
			Assert.True(session.WaitUntil(() => (gm = GameManager1.Instance) != null && gm.PanelPool.childCount > 0
				&& gm.movement.GetComponent<Movemanager>().moveable, 60f));
			return gm;
		}

		/// <summary>Opens the song list scrolled to the song's row, as a player scrolls there; the row's path.</summary>
		public static string SongRow(GameSession session, string song)
		{
			session.Tap("Canvas/Bottom/Tabs/Songs");
			int index = DataManager.Instance.SongsList.FindIndex(d => d is SongRowData && ((SongRowData)d).SongName == song);
			UICanvas.Instance.SongScroller.scroller.JumpToDataIndex(index);
			session.Wait(0.1f);
			return "Canvas/Main/Songs/List/Container/Row " + index;
		}

		/// <summary>Swipes the ball over the next platform (or its rim, beside a nail), or runs a frame when it is there.</summary>
		public static void Steer(GameSession session, GameManager1 gm)
		{
			session.Steer(GameSession.FrameTime);
		}

		/// <summary>Starts the run and swipes the ball off the first platform: the fail panel shows.</summary>
		public static void Fail(GameSession session, GameManager1 gm)
		{
			session.Touch();
			session.Swipe(400f);
			Assert.True(session.WaitUntil(() => gm.IsFail, 5f));
			session.Wait(0.5f);
		}
	}
}
