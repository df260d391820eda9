/*
 * Boots the game and checks what the boot produces: the loading bar at 100%, the saved start
 * count, the best-score text, the global config values and the consent panel's buttons. One test
 * serves the stubs/server folder with Python's http.server on port 8765, unless something already
 * listens there, and expects the served revive_hc. Another copies the data folder, points op.json
 * at a closed port and expects the bundled value. BootToGame is the shared run-up for both config
 * tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The boot as the scripts chain it: Splash, PreBoot (global config), the loaded GameLaunch; and the consent panel.</summary>
	public class BootTests
	{
		const int ServerPort = 8765;
		readonly GameSession session = new GameSession(null);

		public BootTests()
		{
			TestEnv.Fresh();
		}

		/// <summary>
		/// A successful loopback connect means the port is served. A refused connect throws
		/// SocketException and gives false.
		/// </summary>
		static bool Listening(int port)
		{
			try
			{
				using (var client = new TcpClient())
				{
					client.Connect(IPAddress.Loopback, port);
					return true;
				}
			}
			catch (SocketException)
			{
				return false;
			}
		}

		/// <summary>The config server stand-in as .ci/run starts it, when nothing serves the port yet.</summary>
		static Process StartServer()
		{
			// If the port already answers, that server is used and null is returned, so the caller
			// kills only a process it started.
			if (Listening(ServerPort))
				return null;
			string dir = AppContext.BaseDirectory;
			// The loop climbs parent directories from the test binaries until one holds
			// stubs/server.
			while (!Directory.Exists(Path.Combine(dir, "stubs", "server")))
				dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
			var info = new ProcessStartInfo("python3", "-m http.server " + ServerPort + " --bind 127.0.0.1 --directory " + Path.Combine(dir, "stubs", "server"))
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			Process server = Process.Start(info);
			server.OutputDataReceived += (s, e) => { };
			server.ErrorDataReceived += (s, e) => { };
			// Both redirected streams are drained asynchronously so the child process does not
			// block on a full pipe.
			server.BeginOutputReadLine();
			server.BeginErrorReadLine();
			// The loop polls up to 50 times at 100 ms, about five seconds, and returns the process
			// even if it never starts listening.
			for (int i = 0; i < 50 && !Listening(ServerPort); i++)
				System.Threading.Thread.Sleep(100);
			return server;
		}

		/// <summary>Boots and runs until the game scene has its audio loaded; returns the loading bar.</summary>
		Slider BootToGame()
		{
			session.Boot();
			Slider bar = null;
			Assert.True(session.WaitUntil(() => AudioManager.Instance != null && AudioManager.Instance.isPTaudioLoaded
				&& (bar = LoadingManager.Instance.progressSlider).value >= 1f, 20f));
			session.Wait(1f);
			Assert.Empty(EngineLoop.Exceptions);
			Assert.Equal("100%", bar.transform.Find("Text").GetComponent<Text>().text);
			Assert.Equal(1, PlayerPrefs.GetInt("GameStartTime"));
			Assert.StartsWith("BEST", GameManager1.Instance.HighScoreText.text);
			return bar;
		}

		[Fact]
		public void BootTakesTheConfigServersValue()
		{
			Process server = StartServer();
			try
			{
				BootToGame();
			}
			finally
			{
				if (server != null)
				{
					server.Kill();
					server.WaitForExit();
				}
			}
			// 15 is the served value, against 20 from the bundled config, and SpwanCost takes the
			// same number.
			Assert.Equal(15, Preboot.Instance.GlobalConfigDict["revive_hc"].intValue);
			Assert.Equal(15, GameManager1.Instance.SpwanCost);
			Assert.Equal(4, Preboot.Instance.GlobalConfigDict["platform_create_nail_max"].intValue);
			// The downloaded config is saved under persistentDataPath under the name kept in
			// NewJsonName.
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, PlayerPrefs.GetString("NewJsonName"))));
		}

		/// <summary>A player whose op.json names a server that does not answer (a closed port) keeps the bundled config.</summary>
		[Fact]
		public void BootKeepsTheBundledConfigWhenTheServerIsSilent()
		{
			// Binding port 0 lets the OS choose a free port. Stopping the listener leaves that
			// port closed, so connects to it are refused.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int closed = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			// The data folder is copied so that op.json can be rewritten without touching the
			// shipped files. dataPath is then pointed at the copy.
			string copy = Path.Combine(Application.persistentDataPath, "Assets");
			foreach (string file in Directory.GetFiles(Application.dataPath, "*", SearchOption.AllDirectories))
			{
				string target = Path.Combine(copy, Path.GetRelativePath(Application.dataPath, file));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target);
			}
			File.WriteAllText(Path.Combine(copy, "StreamingAssets", "op.json"), "{\"Url\":\"http://127.0.0.1:" + closed + "/MusicBall\"}");
			Application.dataPath = copy;
			BootToGame();
			Assert.Equal(20, Preboot.Instance.GlobalConfigDict["revive_hc"].intValue);
			Assert.Equal(20, GameManager1.Instance.SpwanCost);
			// With no download, no config name is saved.
			Assert.Equal(string.Empty, PlayerPrefs.GetString("NewJsonName"));
		}

		GameObject BootToConsent()
		{
			session.Boot();
			Assert.True(session.WaitUntil(() => GameObject.Find("Canvas/Agree") != null, 10f));
			// Bottom is inactive until Agree is tapped, and GameObject.Find returns only active
			// objects, so Bottom is reached through transform.Find.
			return GameObject.Find("Canvas").transform.Find("Bottom").gameObject;
		}

		[Fact]
		public void AgreeShowsTheTabBarAndHidesTheConsent()
		{
			GameObject tabs = BootToConsent();
			Assert.False(tabs.activeSelf);
			Assert.True(session.Tap("Canvas/Agree/Agree"));
			Assert.True(tabs.activeSelf);
			Assert.Null(GameObject.Find("Canvas/Agree"));
			// Agreeing leaves quitRequested false, unlike Exit below.
			Assert.False(Application.quitRequested);
			Assert.Empty(EngineLoop.Exceptions);
		}

		[Fact]
		public void ExitQuits()
		{
			BootToConsent();
			Assert.True(session.Tap("Canvas/Agree/Exit"));
			Assert.True(Application.quitRequested);
		}
	}
}
