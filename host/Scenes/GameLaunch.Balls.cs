// "GameLaunch", the ball tab and the rest of the menus (helper B): the ball cell prefab, the unlock popup's requirement
// rows, the level panel's reward rows, the options popup, and the screen and device helpers the scene holds.
using UI.ThreeDimensional;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// A ball cell (BallScrollView1 copies one per ball): the toggle chooses the ball; the lock, drawn over the cell,
		/// takes the taps of a locked ball (its button opens UnlockBall) and holds the price row of the unlock type.
		/// </summary>
		static GameObject BallCellPrefab()
		{
			BallCell cell = Img("Ball", null).gameObject.AddComponent<BallCell>();
			Transform t = cell.transform;
			cell.toggle = cell.gameObject.AddComponent<Toggle>();
			cell.toggle.onValueChanged.AddPersistentListener(cell, "OnToggle");
			cell.Ballimage = Node("Icon", t).transform;
			cell.BallShadow = Img("Shadow", t).gameObject;
			cell.NewPanel = Img("New", t, 540f, 960f, false).gameObject;
			Label("Text", cell.NewPanel.transform).text = "NEW";
			cell.BallLock = Img("Lock", t).gameObject;
			cell.button = On(cell.BallLock.AddComponent<Button>(), cell, "OnLockButtonClick");
			cell.BuyPanel = Node("Buy", cell.BallLock.transform);
			Transform buy = cell.BuyPanel.transform;
			cell.ADType = Tag("Video", buy, "videos");
			cell.DiamondType = Tag("Diamond", buy, "diamonds");
			cell.ScoreType = Tag("Score", buy, "best score");
			cell.levelType = Tag("Level", buy, "level");
			cell.BuyVarText = Label("Price", buy);
			return EngineLoop.MarkAsset(cell.gameObject);
		}

		static GameObject Tag(string name, Transform parent, string text)
		{
			GameObject go = Img(name, parent).gameObject;
			go.GetComponent<Image>().raycastTarget = false;
			Label("Text", go.transform).text = text;
			return go;
		}

		/// <summary>UnlockBall's requirement rows (score, level) with their texts inside, and the two 3D model holders.</summary>
		static void UnlockBallParts(UnlockBall u, Transform panel)
		{
			u.BGCanvasGroup.alpha = 0f;
			u.ScorePanel = Img("Score", panel).gameObject;
			u.BestText = Label("Best", u.ScorePanel.transform);
			u.ReachText = Label("Need", u.ScorePanel.transform);
			u.LevelPanel = Img("Level", panel).gameObject;
			u.ReachLevelText = Label("Need", u.LevelPanel.transform);
			u.BallPanel = Node("Model", panel).transform;
			u.BallPanellevel = Node("Model", u.LevelunlockPanel.transform).transform;
		}

		/// <summary>The level detail's reward rows (diamonds, song, ball icon), each with its "x n" text inside.</summary>
		static void LevelPanelParts(UILevelPanel level, Transform detail)
		{
			level.DiamondPanel = Img("Diamonds", detail).gameObject;
			level.DiamondText = Label("Text", level.DiamondPanel.transform);
			level.SongPanel = Img("Song", detail).gameObject;
			level.SongsText = Label("Text", level.SongPanel.transform);
			level.BallPanel = Img("Ball", detail).gameObject;
			level.BallImage = Node("Icon", level.BallPanel.transform).transform;
			level.BallsText = Label("Text", level.BallPanel.transform);
			level.LevelDetailText = Label("Level", detail);
			level.ExpText = Label("Exp", detail);
		}

		/// <summary>
		/// The options popup (OptionUIDontDestory keeps Slider5..8 while it is closed), the top bar's font fit, and the
		/// screen and device helpers on the objects they act on.
		/// </summary>
		static void BuildExtras(UICanvas ui, GameManager1 gm, Transform game)
		{
			Transform top = ui.UITopPanel.Main;
			FixFontSize fit = top.gameObject.AddComponent<FixFontSize>();
			fit.diamondText = s_diamonds;
			fit.shardText = ui.ShardsText;

			OptionUIDontDestory options = Add<OptionUIDontDestory>("Options", game);
			GameObject popup = Img("Panel", options.transform, 540f, 960f, false).gameObject;
			for (int i = 5; i <= 8; i++)
			{
				Slider s = Add<Slider>("Slider" + i, popup.transform);
				s.value = 0.5f;
				s.gameObject.AddComponent<setSlider>().slidertext = Label("Value", s.transform);
			}
			Button close = Btn("Close", popup.transform, options, "StoreSlider");
			On(close, popup, "SetActive", false);
			Button open = Btn("Options", top, popup, "SetActive", true);
			open.transform.position = new Vector3(930f, 1800f, 0f); // at the bar's right, clear of the level button
			On(open, options, "SetSlider");

			// The prompt's message fits the screen height.
			TextBestFit best = game.Find("Prompt").GetComponent<PromptPanel>().messageText.gameObject.AddComponent<TextBestFit>();
			best.Anchors = 0.025f;

			// The song-unlock burst: scaled to the screen, off on old devices (a still glow instead), restarted on show.
			Transform unlock = ui.Unlock.transform;
			GameObject burst = ui.Unlock.GetComponent<UIUnlockMusicPanel>().PS[0];
			burst.AddComponent<ParticleSystem>();
			burst.AddComponent<UIScalerControl>();
			burst.AddComponent<Olddisable>();
			ParticleSystemRestart restart = burst.AddComponent<ParticleSystemRestart>();
			restart.Ps = new[] { burst.GetComponent<ParticleSystem>() };
			On(ui.UILevelUpPanel.LevelUPStartpanel.transform.Find("Close").GetComponent<Button>(), restart, "PsRestart");
			GameObject glow = Img("Glow", unlock, 540f, 960f).gameObject;
			glow.GetComponent<Image>().raycastTarget = false;
			glow.AddComponent<Animator>();
			glow.AddComponent<Newable>();
			unlock.gameObject.AddComponent<Oldable>().old = new[] { Img("Still", unlock, 540f, 960f, false).gameObject };

			// The 3D ball view keeps its place whatever the aspect; the chest model is a skinned mesh.
			UITransformControl place = GameObject.Find("Target Container").AddComponent<UITransformControl>();
			place.perfectTransformWhen16w9h = place.perfectTransformWhen4w3h = new Vector3(0f, 0f, 10f);
			GameObject chest = GameObject.Find("chest_open_model");
			SkinnedMeshRenderer skin = new GameObject("Mesh").AddComponent<SkinnedMeshRenderer>();
			skin.transform.SetParent(chest.transform, false);
			skin.updateWhenOffscreen = true;
			skin.sharedMaterial = new Material(Shader.Find("Mobile/Diffuse")) { mainTexture = new Texture2D(256, 256) };
			chest.AddComponent<SkinMeshPreLoad>();
			new GameObject("ShaderLoader").AddComponent<ShaderLoader>().shaderList = new[] { "Mobile/Diffuse", "Unlit/Transparent" };

			// The loading bar's bouncing dot, and the umbrellas along the sea that spin as the ball nears them.
			Transform loading = ui.transform.Find("Agree/Loading");
			loading.gameObject.AddComponent<PreLoader>().g2 = Img("Dot", loading).gameObject;
			loading.Find("Dot").GetComponent<Image>().raycastTarget = false;
			UmbreallaAnimContrl umbrellas = new GameObject("Umbrellas").AddComponent<UmbreallaAnimContrl>();
			umbrellas.BallTransform = gm.BallTransform.transform;
			for (int i = 1; i <= 3; i++)
			{
				GameObject u = new GameObject("Umbrella" + i);
				u.transform.SetParent(umbrellas.transform, false);
				u.transform.position = new Vector3(i % 2 == 0 ? 6f : -6f, 0f, 40f * i);
				u.AddComponent<Animator>();
				u.AddComponent<UmbreallaAnim>().enabled = false;
			}
		}
	}

	/// <summary>Host only: names each cell the ball list made ("Ball(Clone)") after its ball, so `tap` can reach it.</summary>
	public class BallCellNames : MonoBehaviour
	{
		void Start()
		{
			int i = 0;
			foreach (BallCell cell in GetComponentsInChildren<BallCell>(true))
			{
				cell.name = cell.BallName;
				cell.transform.position = new Vector3(240f + 200f * (i % 4), 1500f - 200f * (i++ / 4), 0f);
			}
		}
	}
}
