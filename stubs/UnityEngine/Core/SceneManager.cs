// Stand-in for UnityEngine.SceneManagement (Unity engine): LoadScene runs, at the start of the next frame, the scene builder the
// host registered under that name; a single load first destroys every object not kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public Scene(string name) { this.name = name; }

		public string name { get; private set; }
	}

	public static class SceneManager
	{
		internal const string DontDestroyOnLoadScene = "DontDestroyOnLoad";
		internal static string s_buildingScene;
		static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
		static readonly List<(string name, LoadSceneMode mode)> s_pending = new List<(string, LoadSceneMode)>();
		static string s_active;

		/// <summary>The host's part: what the scene holds, built when the scene loads.</summary>
		public static void RegisterScene(string name, Action builder) { s_builders[name] = builder; }

		internal static void Reset()
		{
			s_pending.Clear();
			s_active = null;
			s_buildingScene = null;
		}

		public static Scene GetActiveScene() { return new Scene(s_active); }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (!s_builders.ContainsKey(sceneName))
				throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
			s_pending.Add((sceneName, mode));
		}

		internal static void ProcessLoads()
		{
			while (s_pending.Count > 0)
			{
				var (name, mode) = s_pending[0];
				s_pending.RemoveAt(0);
				if (mode == LoadSceneMode.Single)
				{
					foreach (GameObject go in EngineLoop.AllGameObjects())
						if (go.transform.parent == null && !go.m_isAsset && go.m_sceneName != DontDestroyOnLoadScene)
							EngineLoop.DestroyNow(go);
					s_active = name;
				}
				s_buildingScene = name;
				EngineLoop.BeginBuild();
				try
				{
					s_builders[name]();
				}
				finally
				{
					EngineLoop.EndBuild();
					s_buildingScene = null;
				}
				if (s_active == null)
					s_active = name;
			}
		}
	}
}
