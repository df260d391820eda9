// "GameLaunch", the scene the game plays in (loaded beside PreBoot): the managers, GameManager1 with its world
// (GameLaunch.World.cs) and its HUD ("Game"), the mover, and the menus and popups (GameLaunch.Menus.cs).
using PTAudioPlugin;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>GameManager1's world: pools, lanes, prefabs, ball, camera (helper G's part).</summary>
		static partial void BuildWorld(GameManager1 gm);

		/// <summary>The shared diamond counter (GameManager1, UICanvas, UnlockBall and PromptPanel show it).</summary>
		static Text s_diamonds;

		static void BuildGameLaunch()
		{
			new GameObject("DataManager").AddComponent<DataManager>();
			new GameObject("PlayerManager").AddComponent<PlayerManager>();
			new GameObject("MopubADManager").AddComponent<MopubADManager>();
			LoadingManager loading = new GameObject("LoadingManager").AddComponent<LoadingManager>();
			GameObject audio = new GameObject("Audio");
			audio.AddComponent<PTAudioCenter>();
			audio.AddComponent<AudioManager>().m_Center = audio.GetComponent<PTAudioCenter>();

			GameManager1 gm = new GameObject("GameManager").AddComponent<GameManager1>();
			BuildWorld(gm);
			gm.SoccerTransform.AddComponent<BallAvatar>();
			Movemanager mm = new GameObject("Movemanager").AddComponent<Movemanager>();
			gm.movement = mm.gameObject;
			mm.gammanager1 = gm;
			mm.GameManager = gm.gameObject;
			mm.BallTransform = gm.BallTransform;
			mm.cam = gm.GameCamera;
			mm.playerParent = GameObject.Find("PlayerParent").transform;
			mm.Lastposition = GameObject.Find("Player").transform;
			mm.Tail = gm.BallTransform.transform.Find("Tail").gameObject;
			mm.effect_SpeedLine = gm.GameCamera.transform.Find("SpeedLine").gameObject;
			gm.GameCamera.GetComponent<SmoothCamera2D>().movemanager = mm;

			Node("Canvas", null); // the menus, drawn under "Game" (its HUD and popups)
			BuildHud(gm);
			BuildMenus(gm, mm, loading);
		}

		/// <summary>"Game": what shows in play as well as in the menus (score, best, diamonds, song slider, song title, cover) and the fail panel.</summary>
		static void BuildHud(GameManager1 gm)
		{
			Transform game = Node("Game", null).transform;
			gm.ScoreText = Add<Text>("Score", game, 540f, 1650f);
			gm.HighScoreText = Add<Text>("Best", game, 540f, 1500f);
			s_diamonds = Label("Text", Node("Diamonds", game, 950f, 1850f).transform);
			gm.DiamondText = s_diamonds;
			gm.SongSlider = Add<Slider>("SongSlider", game, 540f, 1800f);
			gm.sliderImg = Img("Fill", gm.SongSlider.transform, 540f, 1800f);
			gm.redPointImg = Img("Point", gm.SongSlider.transform, 540f, 1800f);

			gm.songnamepaenl = Node("SongName", game, 540f, 1350f, false);
			gm.DynamicCanvas = gm.songnamepaenl.AddComponent<CanvasGroup>();
			gm.Musicimage = Img("Disc", gm.songnamepaenl.transform, 100f, 1350f).gameObject;
			gm.Musicimage1 = Img("Note", gm.songnamepaenl.transform, 100f, 1350f).gameObject;
			gm.Musicimage2 = Img("Frame", gm.songnamepaenl.transform).gameObject;
			gm.Musicimage3 = Img("TitleBox", gm.songnamepaenl.transform).gameObject;
			gm.Musicimage3.GetComponent<RectTransform>().sizeDelta = new Vector2(900f, 100f);
			gm.MusicNameText = Label("Text", gm.songnamepaenl.transform).gameObject;

			gm.GamePanel = Node("Play", game).AddComponent<GamePanel>().gameObject;
			gm.stageUI = Add<StageUI>("Stage", game, 540f, 1650f);
			gm.stageUI.Scoretext = gm.ScoreText;
			gm.stageUI.subgameObject = Node("Stars", gm.stageUI.transform, 540f, 1650f, false);
			Fill(gm.stageUI, gm.stageUI.subgameObject.transform);

			gm.FailBG = Img("FailBG", game).gameObject;
			gm.FailBG.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
			gm.FailBG.GetComponent<Image>().raycastTarget = false;
			BuildFail(gm, game);
			gm.BG = Img("Cover", game).gameObject;
			gm.BG.GetComponent<Image>().raycastTarget = false; // the fade covers only darken the screen
		}

		/// <summary>The fail panel (GameFail): its parts start hidden; ShowRestartUI and the single-mode restart show them.</summary>
		static void BuildFail(GameManager1 gm, Transform game)
		{
			GameFail fail = Add<GameFail>("Fail", game);
			gm.FailPanel = fail.gameObject;
			fail.gamemanager1 = gm;
			fail.stageUI = gm.stageUI;
			Transform t = fail.transform;
			fail.ScorePanel = Img("Score", t, 540f, 1300f, false).gameObject;
			fail.TempNumbertext = Label("Text", fail.ScorePanel.transform);
			fail.BestPanel = Img("Best", t, 540f, 1100f, false).gameObject;
			fail.BestNumbertext = Label("Text", fail.BestPanel.transform);
			fail.RestartButton = Btn("Restart", t, fail, "GameRestart").gameObject;
			fail.RestartButton.transform.position = new Vector3(540f, 400f, 0f);
			fail.RestartButton.SetActive(false);
			Label("Text", fail.RestartButton.transform, "IDS_MESSAGE_GAMEOVER_GIVEUP");
			fail.SpawnPanel = Img("Spawn", t, 540f, 700f, false).gameObject;
			Transform spawn = fail.SpawnPanel.transform;
			gm.ContiuneText = Label("Text", Btn("Continue", spawn, fail, "GameContinue").transform);
			fail.CountDownImage = Img("CountDown", spawn, 540f, 700f);
			fail.CountDownImage.raycastTarget = false; // the ring around Continue
			fail.ADimage = Img("Video", spawn, 440f, 700f).gameObject;
			fail.Diamondimage = Img("Diamond", spawn, 440f, 700f).gameObject;
			fail.Diamondtext = Label("Cost", spawn).gameObject;
			fail.noDiamondtext = Label("NotEnough", spawn, "IDS_MESSAGE_HC_NOT_ENOUGH").gameObject;
			fail.noDiamondtext.SetActive(false);
			fail.StagePanel = Img("Stage", t, 540f, 1700f, false).gameObject;
			fail.StageUIPanel = Img("StageUI", t, 540f, 200f, false).gameObject;
			Btn("Next", fail.StageUIPanel.transform, fail, "UIRestart");
			Fill(fail, fail.StagePanel.transform);
		}
	}
}
