using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>A fresh player for each test: no objects, no timers, empty PlayerPrefs in a new temp folder.</summary>
	public static class TestEnv
	{
		public static void Fresh()
		{
			EngineLoop.Reset();
			DG.Tweening.DOTween.KillAll();
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Application.quitRequested = false;
			Application.dataPath = null;
		}
	}
}
