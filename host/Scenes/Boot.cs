// The first two scenes: "Splash" (the logo and the analytics SDK's starter, then PreBoot) and "PreBoot" (Preboot
// reads the config, bundled or from the config server, behind its cover BG, then loads "GameLaunch" beside it and
// hides BG).
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildSplash()
		{
			new GameObject("Splash").AddComponent<UISplash>();
			new GameObject("AppFlyerManager").AddComponent<AppFlyerManager>();
			Img("Logo", Node("SplashCanvas", null).transform);
		}

		static void BuildPreBoot()
		{
			Preboot boot = new GameObject("Preboot").AddComponent<Preboot>();
			boot.BasicJson = TextAsset.FromFile(Path.Combine(Application.dataPath, "Data", "global_config.json"));
			boot.BG = Img("BG", Node("PreBootCanvas", null).transform).gameObject;
		}
	}
}
