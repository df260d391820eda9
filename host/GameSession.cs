// The host's session: registers the scene builders, runs frames of 1/60 s and carries out the typed commands.
// Tests drive the game through the same class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	public class GameSession
	{
		public const float FrameTime = 1f / 60f;
		readonly TextWriter _out;
		Dictionary<string, string> _shown = new Dictionary<string, string>();
		int _reported;

		public GameSession(TextWriter output)
		{
			_out = output ?? TextWriter.Null;
		}

		/// <summary>Starts the player: the scenes are registered and "Splash" loads, as the build's first scene.</summary>
		public void Boot()
		{
			EngineLoop.Reset();
			Application.quitRequested = false;
			Scenes.Register();
			SceneManager.LoadScene("Splash");
			Frame();
		}

		public void Frame()
		{
			EngineLoop.Frame(FrameTime);
			while (_reported < EngineLoop.Exceptions.Count)
				Console.Error.WriteLine("script error: " + EngineLoop.Exceptions[_reported++]);
		}

		public void Wait(float seconds)
		{
			for (float t = 0f; t < seconds - 1e-4f && !Application.quitRequested; t += FrameTime)
				Frame();
		}

		/// <summary>Runs frames until the condition holds, or gives up after the given seconds.</summary>
		public bool WaitUntil(Func<bool> condition, float seconds)
		{
			for (float t = 0f; t < seconds; t += FrameTime)
			{
				if (condition())
					return true;
				Frame();
			}
			return condition();
		}

		static Vector2 ScreenCentre { get { return new Vector2(Screen.width / 2f, Screen.height / 3f); } }

		public void Touch()
		{
			EasyTouch.RaiseTouchStart(ScreenCentre);
			Frame();
		}

		public void Swipe(float dx)
		{
			EasyTouch.RaiseSwipe(ScreenCentre, dx, 6);
			Wait(0.1f);
		}

		/// <summary>Plays on for the given seconds as a player would: swipes put the ball over each next platform (beside a nail).</summary>
		public void Steer(float seconds)
		{
			GameManager1 gm = GameManager1.Instance;
			for (float t = 0f; t < seconds && gm != null && !gm.IsFail && !Application.quitRequested; t += FrameTime)
			{
				Transform panel = gm.PanelPool.Find(gm.JumpID.ToString());
				bool nail = gm.PanelTypeList[gm.JumpID] == GameManager1.PanelType.obstacle;
				float error = panel == null ? 0f : panel.position.x + (nail ? 1f : 0f) - GameObject.Find("PlayerParent").transform.position.x;
				if (Math.Abs(error) > (nail ? 0.1f : 0.25f))
				{
					Swipe(error / 0.018f);
					t += 0.1f - FrameTime;
				}
				else
					Frame();
			}
		}

		/// <summary>Drags the list at that path by the given pixels (down the list when positive), as a finger would.</summary>
		public bool Scroll(string path, float pixels)
		{
			GameObject go = GameObject.Find(path);
			EnhancedUI.EnhancedScroller.EnhancedScroller list = go == null ? null : go.GetComponent<EnhancedUI.EnhancedScroller.EnhancedScroller>();
			var store = go == null ? null : go.GetComponent<frame8.ScrollRectItemsAdapter.Buysong.ScrollerControllerNew>();
			if (store != null)
			{
				// The adapter follows its content when a drag moves it, within the list's bounds.
				store.Parameters.content.anchoredPosition += new Vector2(0f, pixels);
				Frame();
				return true;
			}
			if (list == null)
				return false;
			list.ScrollPosition = Mathf.Clamp(list.ScrollPosition + pixels, 0f, list.ScrollSize);
			Frame();
			return true;
		}

		/// <summary>
		/// Presses the Button, or flips the Toggle, of the active GameObject at that path. As on a screen, the active
		/// raycast-target graphic drawn last over its centre takes the tap: one inside it (e.g. a lock overlay with its own
		/// button) passes it to its own button; one elsewhere (a panel drawn over it) takes it from the button.
		/// </summary>
		public bool Tap(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go == null || (go.GetComponent<Button>() == null && go.GetComponent<Toggle>() == null))
				return false;
			Graphic top = null;
			foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>())
				if (root.parent == null)
					foreach (Graphic g in root.GetComponentsInChildren<Graphic>())
						if (g.isActiveAndEnabled && g.raycastTarget && g.rectTransform != null && g.rectTransform.rect.Contains(g.transform.InverseTransformPoint(go.transform.position)))
							top = g;
			Transform hit = top != null ? top.transform : go.transform;
			for (Transform t = hit; t != go.transform; t = t.parent)
				if (t == null)
					return false;
			while (hit != go.transform && hit.GetComponent<Button>() == null && hit.GetComponent<Toggle>() == null)
				hit = hit.parent;
			bool pressed = hit.GetComponent<Button>() != null ? hit.GetComponent<Button>().Press() : hit.GetComponent<Toggle>().Press();
			Frame();
			return pressed;
		}

		public static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		/// <summary>The texts the screen shows now: path to text, for every active Text and TextMeshPro that is not faded out.</summary>
		public static Dictionary<string, string> Texts(string under = null)
		{
			var texts = new Dictionary<string, string>();
			foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
				Add(texts, t.transform, t.text, t.isActiveAndEnabled && t.color.a > 0f, under);
			foreach (TMPro.TextMeshPro t in UnityEngine.Object.FindObjectsOfType<TMPro.TextMeshPro>())
				Add(texts, t.transform, t.text, t.isActiveAndEnabled && t.alpha > 0f, under);
			return texts;
		}

		static void Add(Dictionary<string, string> texts, Transform t, string text, bool visible, string under)
		{
			string path = PathOf(t);
			for (Transform p = t; p != null && visible; p = p.parent)
				visible = p.GetComponent<CanvasGroup>() == null || p.GetComponent<CanvasGroup>().alpha > 0f;
			if (visible && !string.IsNullOrEmpty(text) && (under == null || path.StartsWith(under, StringComparison.Ordinal)))
				texts[path] = text.Trim();
		}

		public void Show(string under, bool onlyChanged)
		{
			Dictionary<string, string> now = Texts(under);
			foreach (var pair in now)
				if (!onlyChanged || !_shown.TryGetValue(pair.Key, out string before) || before != pair.Value)
					_out.WriteLine("  " + pair.Key + ": " + pair.Value.Replace("\n", " / "));
			if (under == null)
				_shown = now;
		}

		/// <summary>Carries out one typed command; false on quit.</summary>
		public bool Run(string line)
		{
			string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string arg = words.Length > 1 ? words[1].Trim() : null;
			switch (words[0])
			{
				case "wait":
					Wait(float.Parse(arg ?? "1", CultureInfo.InvariantCulture));
					break;
				case "touch":
					Touch();
					break;
				case "swipe":
					Swipe(float.Parse(arg ?? "0", CultureInfo.InvariantCulture));
					break;
				case "steer":
					Steer(float.Parse(arg ?? "1", CultureInfo.InvariantCulture));
					break;
				case "scroll":
					int cut = (arg ?? string.Empty).LastIndexOf(' ');
					if (!Scroll(arg.Substring(0, Math.Max(cut, 0)), float.Parse(arg.Substring(cut + 1), CultureInfo.InvariantCulture)))
						_out.WriteLine("  nothing to scroll at " + arg);
					break;
				case "tap":
					if (!Tap(arg ?? string.Empty))
						_out.WriteLine("  nothing to tap at " + arg);
					break;
				case "show":
					Show(arg, false);
					return true;
				case "prefs":
					foreach (var pair in PlayerPrefs.All)
						_out.WriteLine("  " + pair.Key + " = " + pair.Value);
					return true;
				case "quit":
					return false;
				default:
					_out.WriteLine("  commands: wait <seconds>, touch, swipe <dx>, steer <seconds>, scroll <path> <pixels>, tap <path>, show [path], prefs, quit");
					return true;
			}
			Show(null, true);
			return !Application.quitRequested;
		}
	}
}
