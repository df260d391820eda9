/*
 * Drives the end-of-run screens of a music game: the continue/restart panel after a failure and
 * the song-stage panel shown when a single-song run restarts. ShowRestartUI puts the score panels
 * back at positions captured in Start, chooses how a continue will be paid, and starts a
 * five-second fill countdown. If the player acts in time, GameContinue kills all tweens, hides the
 * panels and hands control to gamemanager1. Otherwise the countdown calls GameRestart. For Endless
 * mode that restarts through gamemanager1. For Single mode it shows the song title, star or crown
 * stage, and analytics, then moves the panels into their stage layout.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;

/// <summary>
/// Reached through Singleton&lt;GameFail&gt;. Most methods read mode, stage and song state from
/// gamemanager1 and write continueType back to it.
/// </summary>
public class GameFail : Singleton<GameFail> {

	public StageUI stageUI;

	public GameObject StagePanel;
	public GameObject StageUIPanel;

	public GameObject RestartButton;
	public GameManager1 gamemanager1;
	public Image CountDownImage;

	public GameObject SpawnPanel;

	public GameObject BestPanel;
	public GameObject ScorePanel;
	public Text BestNumbertext;
	public Text TempNumbertext;

	public GameObject BG;

	/// <summary>
	/// Diamonds a continue costs. Start overwrites any Inspector value with the "revive_hc" entry
	/// of Preboot's global config.
	/// </summary>
	public int SpwanCost;

	public GameObject ADimage;
	public GameObject Diamondimage;

	/// <summary>
	/// World positions captured once in Start. Until Start has run they remain Vector3.zero, so the
	/// reset moves in ShowRestartUI and SingleGameHasSpawnRestart rely on Start having run first.
	/// </summary>
	private Vector3 ScorePanel_OriginalTransform = Vector3.zero;
	private Vector3 RestartButton_OriginalTransform = Vector3.zero;
	private Vector3 SpawnPanel_OriginalTransform = Vector3.zero;
	private Vector3 BestPanel_OriginalTransform = Vector3.zero;
	private Vector3 StageUIPanel_OriginalTransform = Vector3.zero;

	public GameObject noDiamondtext;
	public GameObject Diamondtext;

	public Text SongNameText;
	public GameObject StarGroup;
	public GameObject CrownGroup;
	public GameObject Star1;
	public GameObject StarGray1;
	public GameObject Star2;
	public GameObject StarGray2;
	public GameObject Star3;
	public GameObject StarGray3;

	public GameObject Crown1;
	public GameObject CrownGray1;
	public GameObject Crown2;
	public GameObject CrownGray2;
	public GameObject Crown3;
	public GameObject CrownGray3;

	/// <summary>
	/// Counts ad continues requested in Endless mode only. When the count first reaches 1, the
	/// "_firstShowRestartVideo" event is logged, and only if the saved "GameStartTime" preference
	/// equals 1.
	/// </summary>
	private int showRewardedVideoNums = 0;

	void Start () {
		// Each panel needs an Image component, since its RectTransform is read through that Image.
		ScorePanel_OriginalTransform = ScorePanel.GetComponent<Image>().rectTransform.position;
		RestartButton_OriginalTransform = RestartButton.GetComponent<Image>().rectTransform.position;
		SpawnPanel_OriginalTransform = SpawnPanel.GetComponent<Image>().rectTransform.position;
		BestPanel_OriginalTransform = BestPanel.GetComponent<Image>().rectTransform.position;
		StageUIPanel_OriginalTransform = StageUIPanel.GetComponent<Image>().rectTransform.position;
		SpwanCost = Preboot.Instance.GlobalConfigDict["revive_hc"].intValue;
	}

	void Update () {

	}


	/// <summary>
	/// Builds the same stage layout as the Single branch of GameRestart, but every move has zero
	/// duration, so panels jump instead of sliding. The restart and spawn panels stay hidden, the
	/// given scores are shown and the shard display is refreshed.
	/// </summary>
	public void SingleGameHasSpawnRestart(int BestNumber, int TempNumber){
		ScorePanel.SetActive (true);
		RestartButton.SetActive (false);
		SpawnPanel.SetActive (false);
		BestPanel.SetActive (true);
		StagePanel.SetActive (true);
		StageUIPanel.SetActive (true);

		Diamondtext.SetActive (false);
		StagePanel.transform.DOLocalMoveY (0f,0f);
		ScorePanel.GetComponent<Image> ().transform.DOMove (ScorePanel_OriginalTransform, 0f);
		RestartButton.GetComponent<Image> ().transform.DOMove (RestartButton_OriginalTransform, 0f);
		SpawnPanel.GetComponent<Image> ().transform.DOMove (SpawnPanel_OriginalTransform, 0f);
		BestPanel.GetComponent<Image> ().transform.DOMove (BestPanel_OriginalTransform, 0f);
		StageUIPanel.GetComponent<Image> ().transform.DOMove (StageUIPanel_OriginalTransform, 0f);
		BestNumbertext.text = BestNumber.ToString ();
		TempNumbertext.text = TempNumber.ToString ();
		noDiamondtext.SetActive (false);
		// Kills every running DOTween tween, including the countdown fill and the ad icon wobble.
		DG.Tweening.DOTween.KillAll ();

		Singleton<UICanvas>.Instance.DisplayShards ();

		StagePanel.SetActive(true);
		// The localization key is "IDS_" plus the upper-cased song name with spaces turned into
		// underscores, e.g. "Moon River" becomes "IDS_MOON_RIVER".
		string levelname = gamemanager1.SingleSongName.ToUpper ().Replace (" ", "_");
		string headlinename = EvroLio.Localization.Get("IDS_" + levelname);
		SongNameText.text = headlinename;
        Displaylevel(gamemanager1.ThisStage);


		// "_songChallengeStart" is logged only when the current stage is above LastStage.
		// "_songChallenge" below is logged on every call. Both carry song name, stage and device
		// info joined by underscores.
		if (gamemanager1.LastStage < gamemanager1.ThisStage) {
            var data = new Dictionary<string, object>();
            data.Add ("songChallengeStart",gamemanager1.SingleSongName + "_" + gamemanager1.ThisStage + "_" + Umeng.Analytics.GetDeviceInfo());
            AnalyticsWrapper.Instance.LogEvent ("_songChallengeStart", data);
		}
        



        {
			var data = new Dictionary<string, object>();
			data.Add ("SongName",gamemanager1.SingleSongName + "_" + gamemanager1.ThisStage + "_" + Umeng.Analytics.GetDeviceInfo());
			AnalyticsWrapper.Instance.LogEvent ("_songChallenge", data);
		}


		// Experience is added when this move completes, so it happens once per call.
		RestartButton.GetComponent<Image> ().transform.DOMoveY(-500f,0f).OnComplete (delegate {
			PlayerManager.Instance.AddExp();
		});
		SpawnPanel.GetComponent<Image> ().transform.DOMoveY(-500f,0f);
		// Target heights are fractions of the screen height: best panel at 45%, score panel at
		// 60%, stage UI at 10% and stage panel at 90%. Restart and spawn panels go to y = -500,
		// below the screen.
		BestPanel.GetComponent<Image> ().transform.DOMoveY(Screen.height * 0.45f,0f);
		ScorePanel.GetComponent<Image> ().transform.DOMoveY(Screen.height * 0.6f,0f);
		StageUIPanel.GetComponent<Image> ().transform.DOMoveY(Screen.height * 0.1f,0f);
		StagePanel.GetComponent<Image> ().transform.DOMoveY(Screen.height * 0.9f,0f);
	}

	/// <summary>
	/// Called by the countdown when it runs out. In Endless mode it hides the result panels and
	/// restarts through gamemanager1. In Single mode it animates into the stage layout without
	/// restarting. Any other mode does nothing.
	/// </summary>
	public void GameRestart(){

		if (gamemanager1.GamePlayMode == GameManager1.GameMode.Endless) {
			
				DOTween.KillAll ();
				disparedUI ();
				gamemanager1.UIReStart ();

			
		}

		else if (gamemanager1.GamePlayMode == GameManager1.GameMode.Single) {
			DOTween.KillAll ();
			StagePanel.SetActive(true);
			string levelname = gamemanager1.SingleSongName.ToUpper ().Replace (" ", "_");
			string headlinename = EvroLio.Localization.Get("IDS_" + levelname);
			SongNameText.text = headlinename;
			Displaylevel(gamemanager1.ThisStage);

			if (gamemanager1.LastStage < gamemanager1.ThisStage) {
                var data = new Dictionary<string, object>();
                data.Add ("songChallengeStart",gamemanager1.SingleSongName + "_" + gamemanager1.ThisStage + "_" + Umeng.Analytics.GetDeviceInfo());
                AnalyticsWrapper.Instance.LogEvent ("_songChallengeStart", data);
			}
            {
				var data = new Dictionary<string, object>();
				data.Add ("SongName",gamemanager1.SingleSongName + "_" + gamemanager1.ThisStage + "_" + Umeng.Analytics.GetDeviceInfo());
				AnalyticsWrapper.Instance.LogEvent ("_songChallenge", data);
			}

			// Same targets as SingleGameHasSpawnRestart, but animated. Restart and spawn panels
			// leave in 0.5 s and the others settle in 1 s.
			RestartButton.GetComponent<Image> ().transform.DOMoveY(-500f,0.5f).OnComplete (delegate {
				PlayerManager.Instance.AddExp();
			});
			SpawnPanel.GetComponent<Image> ().transform.DOMoveY(-500f,0.5f);
			BestPanel.GetComponent<Image> ().transform.DOMoveY(Screen.height * 0.45f,1f);
			ScorePanel.GetComponent<Image> ().transform.DOMoveY(Screen.height * 0.6f,1f);
			StageUIPanel.GetComponent<Image> ().transform.DOMoveY(Screen.height * 0.1f,1f);
			StagePanel.GetComponent<Image> ().transform.DOMoveY(Screen.height * 0.9f,1f).OnComplete(delegate {
				
			});
				
		}

	}

	/// <summary>
	/// Unlike disparedUI alone, this also hides StagePanel, restarts through gamemanager1 and
	/// slides StageUIPanel back to local y = 0 over 0.5 s.
	/// </summary>
	public void UIRestart(){

		StagePanel.SetActive(false);
		disparedUI ();
		gamemanager1.UIReStart ();
		StageUIPanel.transform.DOLocalMoveY (0f, 0.5f).OnComplete (delegate {
			
		});
	}

	/// <summary>
	/// Stages 0–3 use the star group and 4–6 the crown group. The first step hides everything, then
	/// all three gray icons of the group are shown and the earned ones swapped to colored. For
	/// example, level 5 gives crowns 1 and 2 colored and crown 3 gray. Any level outside 0–6 leaves
	/// both groups hidden.
	/// </summary>
	public void Displaylevel(int level){
		StarGroup.SetActive(false);
		CrownGroup.SetActive(false);

		Star1.SetActive(false);
		StarGray1.SetActive(false);
		Star2.SetActive(false);
		StarGray2.SetActive(false);
		Star3.SetActive(false);
		StarGray3.SetActive(false);

		Crown1.SetActive(false);
		CrownGray1.SetActive(false);
		Crown2.SetActive(false);
		CrownGray2.SetActive(false);
		Crown3.SetActive(false);
		CrownGray3.SetActive(false);

		if (level == 0 || level == 1 || level == 2 || level == 3) {
			StarGroup.SetActive(true);
			StarGray1.SetActive(true);
			StarGray2.SetActive(true);
			StarGray3.SetActive(true);
		} else if (level == 4 || level == 5 || level == 6) {
			CrownGroup.SetActive(true);
			CrownGray1.SetActive(true);
			CrownGray2.SetActive(true);
			CrownGray3.SetActive(true);
		} 

		if (level == 1) {
			Star1.SetActive(true);
			StarGray1.SetActive(false);
		}

		if (level == 2) {
			Star1.SetActive(true);
			StarGray1.SetActive(false);
			Star2.SetActive(true);
			StarGray2.SetActive(false);

		}

		if (level == 3) {
			Star1.SetActive(true);
			StarGray1.SetActive(false);
			Star2.SetActive(true);
			StarGray2.SetActive(false);
			Star3.SetActive(true);
			StarGray3.SetActive(false);

		}

		if (level == 4) {
			Crown1.SetActive(true);
			CrownGray1.SetActive(false);
		}

		if (level == 5) {
			Crown1.SetActive(true);
			CrownGray1.SetActive(false);
			Crown2.SetActive(true);
			CrownGray2.SetActive(false);

		}

		if (level == 6) {
			Crown1.SetActive(true);
			CrownGray1.SetActive(false);
			Crown2.SetActive(true);
			CrownGray2.SetActive(false);
			Crown3.SetActive(true);
			CrownGray3.SetActive(false);

		}

	}








	/// <summary>
	/// Acts on the continueType set by ShowRestartUI. Stopping the countdown here keeps GameRestart
	/// from firing after the continue.
	/// </summary>
	public void GameContinue(){
		if (gamemanager1.continueType == GameManager1.ContinueType.AD) {
			if (gamemanager1.GamePlayMode == GameManager1.GameMode.Endless) {
				// Tells the ad manager which mode and purpose the upcoming ad is for. This method
				// does not trigger the ad itself.
				MopubADManager.Instance.showADGametype = MopubADManager.ShowADGameType.endless;
				MopubADManager.Instance.showADtype = MopubADManager.ShowADType.GameContinue;
				showRewardedVideoNums ++;
				if (showRewardedVideoNums == 1){
					if( PlayerPrefs.GetInt ("GameStartTime") == 1 )
					{
						AnalyticsWrapper.Instance.LogEventOnce ("_firstShowRestartVideo");
					}
				}
			}

			else if (gamemanager1.GamePlayMode == GameManager1.GameMode.Single) {
				MopubADManager.Instance.showADGametype = MopubADManager.ShowADGameType.single;
				MopubADManager.Instance.showADtype = MopubADManager.ShowADType.GameContinue;
			}
			CountDownImage.DOKill ();
			DOTween.KillAll ();
			disparedUI ();
			gamemanager1.GameContinue ();
		}

		else if (gamemanager1.continueType == GameManager1.ContinueType.Diamond) {
			// With fewer diamonds than SpwanCost the call does nothing, and the countdown keeps
			// running toward GameRestart. No diamonds are deducted in this method.
			int Totalnum = PlayerPrefs.GetInt ("Diamond");
			if (Totalnum >= SpwanCost) {
				CountDownImage.DOKill ();
				DOTween.KillAll ();
				disparedUI ();
				gamemanager1.GameContinue ();
			}
		}
	}

	/// <summary>
	/// Resets every panel to its saved start position and fills in the scores. It then picks the
	/// continue type, an ad if one is available and diamonds otherwise, and GameContinue later acts
	/// on that choice. The 5 s countdown to the restart starts.
	/// </summary>
	public void ShowRestartUI(int BestNumber, int TempNumber, bool hasAD,bool hasDiamond){

		ScorePanel.SetActive (true);
		RestartButton.SetActive (true);
		SpawnPanel.SetActive (true);
		BestPanel.SetActive (true);
		StagePanel.SetActive (true);
		StageUIPanel.SetActive (true);

		Diamondtext.SetActive (false);
		StagePanel.transform.DOLocalMoveY (0f,0f);
		ScorePanel.GetComponent<Image> ().transform.DOMove (ScorePanel_OriginalTransform, 0f);
		RestartButton.GetComponent<Image> ().transform.DOMove (RestartButton_OriginalTransform, 0f);
		SpawnPanel.GetComponent<Image> ().transform.DOMove (SpawnPanel_OriginalTransform, 0f);
		BestPanel.GetComponent<Image> ().transform.DOMove (BestPanel_OriginalTransform, 0f);
		StageUIPanel.GetComponent<Image> ().transform.DOMove (StageUIPanel_OriginalTransform, 0f);
		BestNumbertext.text = BestNumber.ToString ();
		TempNumbertext.text = TempNumber.ToString ();
		noDiamondtext.SetActive (false);

		if (gamemanager1.GamePlayMode == GameManager1.GameMode.Endless) {
			if (hasAD) {
				gamemanager1.continueType = GameManager1.ContinueType.AD;
					ADimage.SetActive (true);
					ADimage.transform.DOLocalRotate (new Vector3(0,0,0), 0f);
				// Wobble sequence: after 0.5 s the icon tilts +20° and back, then −20° and back,
				// then after another 0.5 s repeats both. Each tilt-and-return takes 0.6 s, so the
				// wobble ends about 3.4 s in, inside the 5 s countdown.
				ADimage.transform.DORotate (new Vector3 (0, 0, 20), 0.3f, RotateMode.LocalAxisAdd).SetLoops(2, LoopType.Yoyo).SetDelay(0.5f).OnComplete (delegate {
					ADimage.transform.DORotate (new Vector3 (0, 0, -20), 0.3f, RotateMode.LocalAxisAdd).SetLoops(2, LoopType.Yoyo).OnComplete (delegate {
						ADimage.transform.DORotate (new Vector3 (0, 0, 20), 0.3f, RotateMode.LocalAxisAdd).SetLoops(2, LoopType.Yoyo).SetDelay(0.5f).OnComplete (delegate {
							ADimage.transform.DORotate (new Vector3 (0, 0, -20), 0.3f, RotateMode.LocalAxisAdd).SetLoops(2, LoopType.Yoyo).OnComplete (delegate {
								
							});
						});
					});
				});
					Diamondimage.SetActive (false);
			} else {
                // Without an ad the continue costs diamonds. A rewarded video is still requested
                // from the ad manager here.
                Singleton<MopubADManager>.Instance.ReqeustRewardedVideo();
				Diamondtext.SetActive (true);
				Diamondtext.GetComponent<Text> ().text = SpwanCost.ToString();
				gamemanager1.continueType = GameManager1.ContinueType.Diamond;

				int Totalnum = PlayerPrefs.GetInt ("Diamond");
				// The warning text shows when the saved balance is below the cost, e.g. cost 10
				// and balance 7.
				if (Totalnum >= SpwanCost) {
					noDiamondtext.SetActive (false);
				} else {
					noDiamondtext.SetActive (true);
				}

				ADimage.SetActive (false);
				Diamondimage.SetActive (true);
					
			}

		}

		else if (gamemanager1.GamePlayMode == GameManager1.GameMode.Single) {
			if (hasAD) {
				gamemanager1.continueType = GameManager1.ContinueType.AD;
					ADimage.SetActive (true);
					ADimage.transform.DOLocalRotate (new Vector3(0,0,0), 0f);
					ADimage.transform.DORotate (new Vector3 (0, 0, 20), 0.3f, RotateMode.LocalAxisAdd).SetLoops(2, LoopType.Yoyo).SetDelay(0.5f).OnComplete (delegate {
						ADimage.transform.DORotate (new Vector3 (0, 0, -20), 0.3f, RotateMode.LocalAxisAdd).SetLoops(2, LoopType.Yoyo).OnComplete (delegate {
							ADimage.transform.DORotate (new Vector3 (0, 0, 20), 0.3f, RotateMode.LocalAxisAdd).SetLoops(2, LoopType.Yoyo).SetDelay(0.5f).OnComplete (delegate {
								ADimage.transform.DORotate (new Vector3 (0, 0, -20), 0.3f, RotateMode.LocalAxisAdd).SetLoops(2, LoopType.Yoyo).OnComplete (delegate {
									
								});
							});
						});
					});
					Diamondimage.SetActive (false);
			} else {
                Singleton<MopubADManager>.Instance.ReqeustRewardedVideo();
				Diamondtext.SetActive (true);
				Diamondtext.GetComponent<Text> ().text = SpwanCost.ToString();
				gamemanager1.continueType = GameManager1.ContinueType.Diamond;

				int Totalnum = PlayerPrefs.GetInt ("Diamond");
				if (Totalnum >= SpwanCost) {
					noDiamondtext.SetActive (false);
				} else {
					noDiamondtext.SetActive (true);
				}
				ADimage.SetActive (false);
				Diamondimage.SetActive (true);

			}
		}
		StartCountDown ();
	}

	/// <summary>
	/// Hides only the four result panels. StagePanel and StageUIPanel keep their state.
	/// </summary>
	public void disparedUI(){
		ScorePanel.SetActive (false);
		RestartButton.SetActive (false);
		SpawnPanel.SetActive (false);
		BestPanel.SetActive (false);
	} 	

	/// <summary>
	/// Also resets both stage panels to local y = 0 before hiding them, so they start from there
	/// when shown again.
	/// </summary>
	public void DisapparedAllUI(){
		ScorePanel.SetActive (false);
		RestartButton.SetActive (false);
		SpawnPanel.SetActive (false);
		BestPanel.SetActive (false);
		StagePanel.transform.DOLocalMoveY (0f,0f);
		StageUIPanel.transform.DOLocalMoveY (0f,0f);
		StagePanel.SetActive (false);
		StageUIPanel.SetActive (false);
	} 	

		/// <summary>
		/// Fills the image from 1 to 0 linearly over 5 s, then calls GameRestart. Killing this
		/// tween, through DOKill on the image or DOTween.KillAll, is what stops the restart.
		/// </summary>
		public void StartCountDown () {
		CountDownImage.fillAmount = 1f;
		CountDownImage.DOFillAmount (0f, 5f).SetEase (Ease.Linear).OnComplete (delegate {
			GameRestart ();
		});
	}
}
