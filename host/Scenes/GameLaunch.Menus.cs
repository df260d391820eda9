// "GameLaunch" menus and popups: the menu canvas (UICanvas: consent and loading, tab bar, tab panels with their lists,
// back-to-endless), the top bar, and the popups the runs and menus open (level, level-up, unlocks, box, continue, prompt).
using EnhancedUI.EnhancedScroller;
using EvroLio;
using frame8.ScrollRectItemsAdapter.Buysong;
using frame8.ScrollRectItemsAdapter.Util;
using UI.ThreeDimensional;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Fills the "GameLaunch" menu canvas and wires gm, mm and loading to it. The later
		/// builders read fields set here, so the order of the calls at the end matters: BuildPopups
		/// reuses ui.MyScroller.cellViewPrefab from BuildTabPanels, and BuildExtras reads
		/// ui.UITopPanel.Main, ui.Unlock, ui.UILevelUpPanel, the "Prompt" node, "Agree/Loading",
		/// "Target Container" and "chest_open_model", all made before it runs.
		/// </summary>
		static void BuildMenus(GameManager1 gm, Movemanager mm, LoadingManager loading)
		{
			Transform game = GameObject.Find("Game").transform;
			UICanvas ui = GameObject.Find("Canvas").AddComponent<UICanvas>();
			Transform canvas = ui.transform;
			// gm reaches the menus through this field, so it must point at the same UICanvas the
			// tabs call into.
			gm.uiCanvas = ui;
			ui.UICanvasGroup = ui.gameObject.AddComponent<CanvasGroup>();
			ui.Move = mm.gameObject;
			ui.Hightest = gm.HighScoreText.gameObject;
			ui.DiamondText = s_diamonds;

			// The top bar (level, shards), hidden while a run is on by UITopPanel.
			UILevelPanel level = Add<UILevelPanel>("Level", game);
			UITopPanel top = Add<UITopPanel>("Top", game, 540f, 1800f);
			// One UITopPanel serves both ui and mm.
			ui.UITopPanel = mm.UITopPanel = top;
			mm.UILevelPanel = level;
			top.MainPanel = Node("Main", top.transform, 540f, 1800f);
			top.Main = top.MainPanel.transform;
			// "In" and "Out" are empty position markers. "In" is at the bar's own height of 1800,
			// and "Out" is at 2200, above the 1920-high screen that the full-screen panels below
			// are sized to.
			top.End = Node("In", top.transform, 540f, 1800f).transform;
			top.Start1 = Node("Out", top.transform, 540f, 2200f).transform;
			// The button's label and slider are children. Label turns raycasting off and a Slider
			// draws nothing, so a tap at the button's centre still reaches the button.
			top.LevelButton = Btn("Level", top.Main, level, "OpenBtnClick");
			level.LevelText = Label("Text", top.LevelButton.transform);
			level.LevelSlider = Add<Slider>("Slider", top.LevelButton.transform);
			// The shards counter sits at x 150, the bar's left end, apart from the level button at
			// the centre.
			ui.UIShards = Node("Shards", top.Main, 150f, 1800f);
			ui.ShardsText = Label("Text", ui.UIShards.transform);
			// Fill runs inside and only creates nodes for fields that are still empty. Setting
			// LevelText and LevelSlider first keeps them on the bar's button instead of in the
			// detail panel.
			BuildLevelPanel(level);

			// Consent with the loading bar; agreeing shows the tab bar.
			AgreePanel agree = Add<AgreePanel>("Agree", canvas);
			Label("Title", agree.transform, "IDS_AGREE_TITLE");
			Label("Message", agree.transform, "IDS_AGREE_MESSAGE");
			// BuildExtras finds this bar as "Agree/Loading" to add its dot, so both names must
			// stay.
			loading.progressSlider = Add<Slider>("Loading", agree.transform, 540f, 600f);
			Label("Text", loading.progressSlider.transform);
			Label("Text", Btn("Agree", agree.transform, agree, "AgreeBtnClick").transform, "IDS_BUTTON_AGREE");
			Button exit = Btn("Exit", agree.transform, agree, "ExitBtnClick");
			// Btn puts every button at its parent's position, which here is y 960, the same as
			// Agree. Moving Exit to y 800 gives the two buttons separate centres, so Tap can press
			// each one.
			exit.transform.position = new Vector3(540f, 800f, 0f);
			Label("Text", exit.transform, "IDS_BUTTON_EXIT");
			UITips tips = Add<UITips>("Tips", agree.transform, 540f, 400f);
			// Fill gives every empty UI field of the tips its own child. The whole Tips node is
			// then made a button that calls SetTips.
			Fill(tips);
			On(tips.gameObject.AddComponent<Button>(), tips, "SetTips");

			// The tab bar: Play (closes the menus), Songs, My songs, Store, Balls.
			ui.UIBottom = Img("Bottom", canvas, 540f, 100f, false).gameObject;
			// The tab bar, agree.UserPanel and mm.Bottom are one object. It starts inactive and is
			// shown once the player agrees.
			agree.UserPanel = mm.Bottom = ui.UIBottom;
			ui.Android_Buttons = Node("Tabs", ui.UIBottom.transform, 140f, 100f);
			ToggleGroup tabs = ui.Android_Buttons.AddComponent<ToggleGroup>();
			// Tab places toggle n at the group's x + 200·n. With the group at 140 this gives Play
			// 140, Songs 340, MySongs 540, Store 740 and Balls 940. Play starts on.
			ui.Close_Android = Tab("Play", tabs, ui, "CloseMainUI", 0, true);
			ui.Song_Android = Tab("Songs", tabs, ui, "OpenSongs", 1);
			// ui.MySong and ui.Mysong_Android are the same toggle.
			ui.MySong = ui.Mysong_Android = Tab("MySongs", tabs, ui, "OpenMySong", 2);
			ui.BuySong = Tab("Store", tabs, ui, "OpenBuySong", 3);
			Toggle balls = Tab("Balls", tabs, ui, "OpenBallBuy", 4);
			// Each label key comes from the tab's name, e.g. "MySongs" gives IDS_TAB_MYSONGS.
			foreach (Toggle tab in new[] { ui.Close_Android, ui.Song_Android, ui.MySong, ui.BuySong, balls })
				Label("Text", tab.transform, "IDS_TAB_" + tab.name.ToUpperInvariant());
			// The badges at x 340 and 940 sit on the Songs and Balls tabs. They are children of
			// those tabs, so Tap passes a tap on a badge up to its tab.
			ui.NewSongs_Android = Img("New", ui.Song_Android.transform, 340f, 140f).gameObject;
			ui.NewSongsText_Android = Label("Text", ui.NewSongs_Android.transform);
			ui.NewBalls_Android = Img("New", balls.transform, 940f, 140f).gameObject;
			ui.NewBallsText_Android = Label("Text", ui.NewBalls_Android.transform);
			// Left inactive: at the end it holds the placeholders for ui's unset fields, so none
			// of them show or take taps.
			ui.IOS_Buttons = Node("IOS_Buttons", ui.UIBottom.transform, 540f, 100f, false);

			mm.guimove = Add<GuideMove>("Guide", canvas, 540f, 700f);
			Label("Text", mm.guimove.transform, "IDS_MESSAGE_TAP_START");
			// BackMainPanel and mm.BackMain are the same object. Its Back button restarts endless
			// mode through gm.
			ui.BackMainPanel = mm.BackMain = Img("BackMain", canvas, 540f, 1700f, false).gameObject;
			Btn("Back", Node("Panel", ui.BackMainPanel.transform, 100f, 1700f).transform, gm, "EndlessModeReStart");

			BuildTabPanels(ui, gm);
			BuildSongTabs(ui);
			BuildPopups(ui, gm, game);
			BuildExtras(ui, gm, game);
			// Runs after every builder has set its fields, so placeholders are made only for
			// fields that none of them set.
			Fill(ui, ui.IOS_Buttons.transform);
			ui.UIBottom.transform.SetAsLastSibling(); // the tab bar is drawn over the tab panels
		}

		static void BuildLevelPanel(UILevelPanel level)
		{
			// A fully transparent overlay with raycasting off, so it never takes a tap from what
			// lies under it.
			level.LevelPanelEnd = Img("Overlay", level.transform).gameObject;
			level.LevelPanelEnd.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
			level.LevelPanelEnd.GetComponent<Image>().raycastTarget = false;
			// The detail starts inactive, below the screen at y -600.
			level.LevelPanelStart = Img("Detail", level.transform, 540f, -600f, false).gameObject;
			Btn("Close", level.LevelPanelStart.transform, level, "CloseBtnClick");
			LevelPanelParts(level, level.LevelPanelStart.transform);
			// Runs after LevelPanelParts, so only the fields that call leaves empty get
			// placeholders.
			Fill(level, level.LevelPanelStart.transform);
		}

		/// <summary>The menu's tab panels: song list, my songs, song store, balls (with the cell prefabs their lists copy).</summary>
		static void BuildTabPanels(UICanvas ui, GameManager1 gm)
		{
			// Holds all four tab panels. It and each panel start inactive until a tab opens them.
			ui.UIMain = Node("Main", ui.transform, 540f, 960f, false);
			Transform main = ui.UIMain.transform;

			ui.UISong = Node("Songs", main, 540f, 960f, false);
			SongScrollerController songs = ui.SongScroller = ui.UISong.AddComponent<SongScrollerController>();
			songs.scroller = List("List", ui.UISong.transform);
			// ScrollView is the list's own transform.
			songs.ScrollView = songs.scroller.transform;
			songs.BG1 = Img("BG1", ui.UISong.transform).gameObject;
			SongTopCellView topCell = Cell<SongTopCellView>("Top");
			// The top cell gets a Play button bound to OnMainPlayButtonClick, in addition to
			// anything Cell binds.
			Btn("Play", topCell.transform, topCell, "OnMainPlayButtonClick");
			songs.TopCellViewPrefab = topCell;
			songs.headerCellViewPrefab = Cell<SongHeaderCellView>("Header");
			songs.rowCellViewPrefab = Cell<SongRowCellView>("Row");
			songs.footerCellViewPrefab = Cell<SongFooterCellView>("Footer");

			ui.UIMySong = Node("MySongs", main, 540f, 960f, false);
			ui.MyScroller = ui.UIMySong.AddComponent<MyScrollerController>();
			ui.MyScroller.gamemanager = gm;
			ui.MyScroller.scroller = List("List", ui.UIMySong.transform);
			// BuildPopups reuses this same prefab for the unlock panel's song list.
			ui.MyScroller.cellViewPrefab = Cell<MysongCellView>("MySong");

			ui.UIBuySong = Node("Store", main, 540f, 1710f, false); // its rows hang down from the top of the screen
			ui.UIBuySong.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1500f);
			ui.scroller = ui.UIBuySong.AddComponent<ScrollerControllerNew>();
			GameObject item = Node("Item", ui.UIBuySong.transform);
			item.AddComponent<Button>();
			// CellParts sets BMPanel and its badges before Fill runs, so Fill does not replace
			// them.
			SongRowCellView row = CellParts(item.AddComponent<SongRowCellView>());
			Fill(row);
			// row.Button is the Image child Fill made for that field. Its Button calls
			// BuyButton_OnClick on an ExpandCollapseOnClick placed on the item.
			On(row.Button.AddComponent<Button>(), item.AddComponent<ExpandCollapseOnClick>(), "BuyButton_OnClick");
			// Fill switched this Image's raycasting off as a plain part. It is switched back on so
			// taps land on the buy button.
			row.Button.GetComponent<Image>().raycastTarget = true;
			row.Button.transform.localPosition = new Vector3(400f, 0f, 0f); // at the row's right, clear of the row's own tap
			// The store adapter copies this node for each row. Its rows can expand.
			ui.scroller.Parameters.itemPrefab = (RectTransform)item.transform;
			ui.scroller.Parameters.itemsAreExpandable = true;

			ui.UIBall = Node("Balls", main, 540f, 960f, false);
			BallScrollView1 ballList = ui.ballScrollView1 = ui.UIBall.AddComponent<BallScrollView1>();
			ballList.view = Node("Grid", ui.UIBall.transform).transform;
			ballList.toggleGroup = ui.UIBall.AddComponent<ToggleGroup>();
			// Once the list has made its cells, they are renamed after their balls and laid in
			// four columns at x 240 + 200·(i % 4), y 1500 − 200·(i / 4). For example, the fifth
			// cell (i = 4) lands at (240, 1300).
			ballList.view.gameObject.AddComponent<BallCellNames>();
			ballList.Ballcell = BallCellPrefab();
		}

		static EnhancedScroller List(string name, Transform parent)
		{
			// The list sits 750 above its parent's centre. For a panel at y 960 that gives 1710,
			// the same top as the store's.
			EnhancedScroller list = Add<EnhancedScroller>(name, parent, 540f, parent.position.y + 750f); // rows hang down from the top
			list.gameObject.AddComponent<CellNames>();
			list.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1500f);
			return list;
		}

		/// <summary>A cell prefab: the cell view with the parts it shows, its button bound to CellButton_OnClick.</summary>
		static T Cell<T>(string name) where T : EnhancedScrollerCellView
		{
			// A prefab has no parent, and the lists copy it.
			T cell = Node(name, null).AddComponent<T>();
			Fill(CellParts(cell));
			// A button is added only if the cell type has a "Button" or "BuyButton" field that
			// Fill made into a child. If neither exists, `?.` leaves it null.
			Button button = (cell.transform.Find("Button") ?? cell.transform.Find("BuyButton"))?.gameObject.AddComponent<Button>();
			if (button != null)
				On(button, cell, "CellButton_OnClick").GetComponent<Image>().raycastTarget = true;
			EngineLoop.MarkAsset(cell.gameObject);
			return cell;
		}

		/// <summary>The badge panel of a song cell holds its four badges as children (the cells hide them by index).</summary>
		static T CellParts<T>(T cell) where T : Component
		{
			// GetField finds only public fields. A type that has BMPanel must also have public
			// BMerfab_di1 to BMerfab_di4, or the SetValue below throws on the null field.
			var bm = cell.GetType().GetField("BMPanel");
			if (bm == null)
				return cell;
			GameObject panel = Img("BMPanel", cell.transform).gameObject;
			bm.SetValue(cell, panel);
			for (int i = 1; i <= 4; i++)
				cell.GetType().GetField("BMerfab_di" + i).SetValue(cell, Img("di" + i, panel.transform).gameObject);
			return cell;
		}

		/// <summary>The popups: level-up, song unlock, box, ball unlock, single-mode continue, prompt; and the 3D view objects they find by name.</summary>
		static void BuildPopups(UICanvas ui, GameManager1 gm, Transform game)
		{
			UILevelUpPanel levelUp = ui.UILevelUpPanel = Add<UILevelUpPanel>("LevelUp", game);
			levelUp.LevelUPEndpanel = Img("Overlay", levelUp.transform).gameObject;
			levelUp.LevelUPEndpanel.GetComponent<Image>().raycastTarget = false;
			levelUp.LevelUPStartpanel = Img("Panel", levelUp.transform, 540f, 960f, false).gameObject;
			// The level-up panel starts inactive and at zero scale.
			levelUp.LevelUPStartpanel.transform.localScale = Vector3.zero;
			Btn("Close", levelUp.LevelUPStartpanel.transform, levelUp, "ClosePlayLevelUP");
			Fill(levelUp, levelUp.LevelUPStartpanel.transform);

			UIUnlockMusicPanel unlock = Add<UIUnlockMusicPanel>("UnlockMusic", game);
			ui.Unlock = unlock.gameObject;
			unlock.gamemanager = gm;
			unlock.FailBG = gm.FailBG.GetComponent<Image>();
			unlock.BG = Img("BG", unlock.transform, 540f, 960f, false);
			unlock.unlockpanel = Img("Panel", unlock.transform, 540f, -600f, false).transform;
			unlock.unlockpanelend = Img("End", unlock.transform, 540f, 960f, false).gameObject;
			unlock.PS = new[] { Node("PS", unlock.transform, 540f, 960f, false) };
			// Bound at run time by UILevelUpPanel.ClosePlayLevelUP (a persistent binding would outlive its RemoveAllListeners).
			unlock.closebutton = Add<Button>("Close", unlock.unlockpanel);
			unlock.closebutton.gameObject.AddComponent<Image>();
			EndlessScrollerController won = ui.EndlessScroller = unlock.unlockpanel.gameObject.AddComponent<EndlessScrollerController>();
			won.scroller = List("Songs", unlock.unlockpanel);
			// Reads the MySong prefab, so BuildTabPanels must already have run.
			won.cellViewPrefab = ui.MyScroller.cellViewPrefab;

			UIBoxManager box = Add<UIBoxManager>("Box", game);
			box.BG = Img("BG", box.transform, 540f, 960f, false).gameObject;
			box.BG.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1920f); // full screen: it takes the taps on the screen
			box.Button = Add<UIObject3DImage>("Chest", box.BG.transform).gameObject;
			box.ButtonReal = Btn("Open", box.Button.transform, box, "OnBoxClick");
			box.NumberText = Label("Count", box.Button.transform);
			box.SpeedUpButton = Btn("Skip", box.transform, box, "OnClickSpeedUp").gameObject;
			box.SpeedUpButton.SetActive(false);
			box.Bling = new Material((Shader)null);
			Fill(box, box.BG.transform);
			// BuildExtras finds this object by name to give it its mesh.
			new GameObject("chest_open_model").AddComponent<BoxAnimation>();

			UnlockBall unlockBall = Add<UnlockBall>("UnlockBall", game);
			unlockBall.ballScrollView = ui.ballScrollView1;
			unlockBall.DimondMainText = s_diamonds;
			unlockBall.bg = Img("BG", unlockBall.transform);
			unlockBall.bg.rectTransform.sizeDelta = new Vector2(1080f, 1920f); // full screen: while a ball panel shows, it takes the taps beside it
			// UnlockBallParts sets this alpha to 0. Texts treats a zero-alpha CanvasGroup as
			// hidden, so texts under the background drop out of show.
			unlockBall.BGCanvasGroup = unlockBall.bg.gameObject.AddComponent<CanvasGroup>();
			unlockBall.UnlockPanel = Img("Panel", unlockBall.transform, 540f, -600f, false).transform;
			Transform panel = unlockBall.UnlockPanel;
			unlockBall.UnlockPanelEnd = Img("End", unlockBall.transform, 540f, 960f, false).transform;
			unlockBall.BackButton = Btn("Back", panel, unlockBall, "OnBackButtonClick");
			unlockBall.ADPanel = Img("Video", panel).gameObject;
			unlockBall.ADButton = Btn("Watch", unlockBall.ADPanel.transform, unlockBall, "OnADButtionClick");
			unlockBall.NoADText = Label("NoVideo", unlockBall.ADPanel.transform, "IDS_MESSAGE_REWARDED_VIDEO_FAIL").gameObject;
			unlockBall.NoADText.SetActive(false);
			unlockBall.DiamondPanel = Img("Diamond", panel).gameObject;
			unlockBall.DiamondButton = Btn("Buy", unlockBall.DiamondPanel.transform, unlockBall, "OnDiamondButtionClick");
			unlockBall.DiamondText = Label("Price", unlockBall.DiamondButton.transform);
			unlockBall.NoDiamondText = Label("NotEnough", unlockBall.DiamondPanel.transform, "IDS_MESSAGE_BUG_HC_NOT_ENOUGH").gameObject;
			unlockBall.NoDiamondText.SetActive(false);
			unlockBall.LevelunlockPanel = Img("NewBall", panel).gameObject;
			// Choose is moved 200 left of the panel's centre, where Leave stays, so each button
			// has its own tap point.
			Btn("Choose", unlockBall.LevelunlockPanel.transform, unlockBall, "chooseNewBall").transform.localPosition = new Vector3(-200f, 0f, 0f);
			unlockBall.LevelLeaveButton = Btn("Leave", unlockBall.LevelunlockPanel.transform, unlockBall, "OnBackButtonClick");
			// This must come after LevelunlockPanel is set, because one of the model holders is
			// placed under it.
			UnlockBallParts(unlockBall, panel);
			Fill(unlockBall, panel);
			GameObject scenes = new GameObject("UIObject3D Scenes");
			Node("Scene", scenes.transform, 0f, 0f, false);
			// BuildExtras looks up "Target Container" by name to hold the 3D ball view's
			// placement.
			new GameObject("Target Container");

			UISingleContinue cont = Add<UISingleContinue>("Continue", game);
			cont.BG = Img("BG", cont.transform, 540f, 960f, false);
			Transform bg = cont.BG.transform;
			// The close button calls DidnotContinue with the fixed argument false.
			cont.CloseButton = Btn("Close", bg, cont, "DidnotContinue", false);
			// The three buttons would otherwise share the background's centre. Close moves up,
			// Video moves left and Diamond moves right, so Tap can reach each one.
			cont.CloseButton.transform.localPosition = new Vector3(0f, 400f, 0f);
			cont.ADButton = Btn("Video", bg, cont, "ADContinue").gameObject;
			cont.ADButton.transform.localPosition = new Vector3(-200f, 0f, 0f);
			cont.DiamondButton = Btn("Diamond", bg, cont, "DiamondContinue");
			cont.DiamondButton.transform.localPosition = new Vector3(200f, 0f, 0f);
			cont.DiamondText = Label("Text", cont.DiamondButton.transform);
			cont.DiamondCostText = Label("Cost", cont.DiamondButton.transform);
			cont.LimitPanel = Img("LimitPanel", bg, 540f, 600f).gameObject;
			cont.LimitText = Label("Text", cont.LimitPanel.transform);
			Fill(cont, bg);

			PromptPanel prompt = Add<PromptPanel>("Prompt", game);
			prompt.diamondText = s_diamonds;
			prompt.image = Img("Dim", prompt.transform, 540f, 960f, false);
			prompt.image.rectTransform.sizeDelta = new Vector2(1080f, 1920f); // full screen, as the box panel's
			// The prompt box starts below the screen at y -600.
			prompt.item = Img("Box", prompt.image.transform, 540f, -600f).transform;
			prompt.Endimage = Img("End", prompt.image.transform, 540f, 960f, false).gameObject;
			prompt.messageText = Label("Message", prompt.item);
			Btn("Close", prompt.item, prompt, "CloseBtnClick");
			// Moved below Close, which stays at the box's centre, so the two buttons do not share
			// a tap point.
			Btn("Video", prompt.item, prompt, "SeeAdGetDiamond").transform.localPosition = new Vector3(0f, -150f, 0f);
		}
	}
}
