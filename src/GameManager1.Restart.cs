/*
 * Ends a run and rebuilds the starting state for the next one, and checks taps, pickups and
 * platform steps during play. The restart entry points first kill all tweens, stop the ball and
 * fade the overlay to opaque. Their completion callback then calls IsRestart, or GameRestart,
 * which may show an interstitial ad before InAdFinishCallback. IsRestart sends end-of-run
 * analytics from the run counters, then zeroes those counters, recycles every pool, reloads song
 * data and rebuilds the note, speed and panel lists in order. The tap and pickup checks share the
 * overlapResults buffer and the ClickList/BoxList order. OnEnable and OnDisable hook pooled
 * objects into the current scene colour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using TMPro;
using DG.Tweening;

public partial class GameManager1 : Singleton<GameManager1>
{
	/// <summary>
	/// Must run while the last run's counters (TempHighScore, startTime, JumpID, diamond) still
	/// hold their values, because analytics are sent first and the fields are zeroed afterwards.
	/// The callers run it inside a fade-complete callback after DOTween.KillAll, so no earlier
	/// tween keeps moving objects that are recycled here.
	/// </summary>
	public void IsRestart()
	{
		Singleton<UICanvas>.Instance.DisplayShards();
		// The colour returned here is kept in _currSceneColor. It tints the start panel at the end
		// of this method and every pooled object passed to ChangeTableColor.
		_currSceneColor = gradientBackground.StartChangeColor(false);
		if (GamePlayMode == GameMode.Endless)
		{
			Singleton<UITopPanel>.Instance.LevelButton.interactable = true;
			Singleton<UITopPanel>.Instance.DisPlayMain();
			// The shared stringbuilder is cleared before each event. Each value is sent as
			// value_deviceinfo, so a score of 120 goes out as "120_" followed by the device
			// string.
			stringbuilder.Remove(0, stringbuilder.Length);
			stringbuilder.Append(TempHighScore.ToString());
			stringbuilder.Append("_");
			stringbuilder.Append(Umeng.Analytics.GetDeviceInfo());
			Dictionary<string, object> scoreParameters = new Dictionary<string, object>
			{
				{ "Score", stringbuilder.ToString() }
			};
			AnalyticsWrapper.Instance.LogEvent("_gameScore", scoreParameters);
			Dictionary<string, string> levelParameters = new Dictionary<string, string>
			{
				{ "af_level", "endless" },
				{ "af_score", TempHighScore.ToString() }
			};
			AppsFlyer.trackRichEvent("af_level_achieved", levelParameters);
			stringbuilder.Remove(0, stringbuilder.Length);
			stringbuilder.Append(startTime.ToString());
			stringbuilder.Append("_");
			stringbuilder.Append(Umeng.Analytics.GetDeviceInfo());
			Dictionary<string, object> timeParameters = new Dictionary<string, object>
			{
				{ "GameTime", stringbuilder.ToString() }
			};
			AnalyticsWrapper.Instance.LogEvent("_gameTime", timeParameters);
			// startTime is cleared only in Endless mode, and only after it has been logged.
			startTime = 0f;
			// The saved best is read with the current score as its default. With no saved best the
			// two are equal and no best-score event is sent. The event goes out only when this run
			// beats a stored value, e.g. stored 80, run 95. The key is not written here.
			int highestScore = PlayerPrefs.GetInt("HighestScore", TempHighScore);
			if (TempHighScore > highestScore)
			{
				stringbuilder.Remove(0, stringbuilder.Length);
				stringbuilder.Append(TempHighScore.ToString());
				stringbuilder.Append("_");
				stringbuilder.Append(Umeng.Analytics.GetDeviceInfo());
				Dictionary<string, object> bestScoreParameters = new Dictionary<string, object>
				{
					{ "HighestScore", stringbuilder.ToString() }
				};
				AnalyticsWrapper.Instance.LogEvent("_gameBestScore", bestScoreParameters);
			}
			stringbuilder.Remove(0, stringbuilder.Length);
			stringbuilder.Append(JumpID.ToString());
			stringbuilder.Append("_");
			stringbuilder.Append(Umeng.Analytics.GetDeviceInfo());
			Dictionary<string, object> tableParameters = new Dictionary<string, object>
			{
				{ "TableNum", stringbuilder.ToString() }
			};
			AnalyticsWrapper.Instance.LogEvent("_gameJumpTable", tableParameters);
			stringbuilder.Remove(0, stringbuilder.Length);
			stringbuilder.Append(diamond.ToString());
			stringbuilder.Append("_");
			stringbuilder.Append(Umeng.Analytics.GetDeviceInfo());
			Dictionary<string, object> diamondParameters = new Dictionary<string, object>
			{
				{ "Diamond", stringbuilder.ToString() }
			};
			AnalyticsWrapper.Instance.LogEvent("_gameDiamond", diamondParameters);
		}
		else if (GamePlayMode == GameMode.Single)
		{
			// Single mode reads the last stage reached under the key songname_Stage, so a song "A"
			// gives "A_Stage". It defaults to 0.
			stringbuilder.Remove(0, stringbuilder.Length);
			stringbuilder.Append(SingleSongName);
			stringbuilder.Append("_Stage");
			LastStage = PlayerPrefs.GetInt(stringbuilder.ToString(), 0);
		}
		// Logs the chosen ball: the saved ball id, or the configured default, is matched against
		// the sorted avatar list. The loop stops at the first match, and nothing is logged if none
		// matches.
		for (int i = 0; i < Singleton<DataManager>.Instance.BallAvatarSortList.Count; i++)
		{
			if (PlayerPrefs.GetInt("PlayerBallID", Singleton<Preboot>.Instance.GlobalConfigDict["default_ball_id"].intValue) == Singleton<DataManager>.Instance.BallAvatarSortList[i].ballID)
			{
				stringbuilder.Remove(0, stringbuilder.Length);
				stringbuilder.Append(Singleton<DataManager>.Instance.BallAvatarSortList[i].prefabsBallName);
				Dictionary<string, object> parameters = new Dictionary<string, object>
				{
					{ "BallChallenge", stringbuilder.ToString() + "_" + Umeng.Analytics.GetDeviceInfo() }
				};
				AnalyticsWrapper.Instance.LogEvent("_ballChallenge", parameters);
				break;
			}
		}
		// From here the run state goes back to its starting values. Some of these fields are set
		// again further down, after the pools are recycled and data is reloaded.
		SongCount = 0;
		tempdurationOld = 0;
		tempdurationNew = 0;
		DurationOffset = 0;
		DurationOffset1 = 0f;
		DurationOffset2 = 0f;
		SongDuration = 0;
		// The slider is hidden by scaling it to zero, and its tweens are killed before the value
		// is reset, so no running tween writes over the zero.
		SongSlider.transform.localScale = Vector3.zero;
		SongSlider.DOKill();
		SongSlider.value = 0f;
		TreasureCount = 0;
		TreasureBox.RecycleAll();
		TreasureList.Clear();
		TreasureIndex = 0;
		uiCanvas.PreInitBall();
		HasSpawn = false;
		FirstStart = true;
		ThisStage = 0;
		// Replaced with a new empty array rather than cleared in place.
		_listPlatformRestart = new float[0];
		positionY = 0f;
		SoccerTransform.transform.localEulerAngles = Vector3.zero;
		Singleton<AudioManager>.Instance.Reload();
		HighScoreText.gameObject.SetActive(true);
		FailBG.GetComponent<Image>().DOFade(0, 0);
		gradientBackground.ResetColorsToStart();
		InitMusicNamePanel();
		water.transform.position = new Vector3(0, -11.7804f, 119.5652f);
		water_old.transform.position = new Vector3(0, -11.7804f, 119.5652f);
		movespeed = 15;
		listPlatformY.Clear();
		SingleSpawnCount = 0;
		RandomMoveCount = 5;
		RandomDiamondCount = 5;
		diamond = 0;
		TempScore = 1;
		TempHighScore = 0;
		Lasteasteregg = 0;
		high = 3;
		IsFIX = false;
		speed = 50;
		speed1 = 30.7f;
		speed2 = 36.4f;
		TempIndex = 1;
		JingyuPosition = 230;
		ID = 0;
		ClickID = 0;
		JumpID = 0;
		IsStart = false;
		StartIndex = 0;
		IsFail = false;
		MaxID = 0;
		LastMaxID = -1;
		SpawnID = 0;
		SpawnFinishID = 0;
		c2 = 0;
		FirstZ = 7.5f;
		StartZ = 160;
		EndZ = 0;
		DisappearZ = -15;
		DisappearDuration = 0.71f;
		DurationZ = 9;
		PreTimeDuration = 0.5f;
		PreZ = 1;
		OffsetLength = 0;
		BallMoveDuration = 0.25f;
		BallMoveY = 10;
		PanelW = 3.75f;
		BGPrefabCount = 0;
		BGCount = 0;
		BGNextZ = 0;
		BGPreFabNextZ = 0;
		PanelMaxScale = 2.4f;
		PanelMinScale = 1.5f;
		PanelScale = 0;
		FirstEggPanel = 20;
		TempPanelTypeListCount = 0f;
		currentPosY = 0;
		SpawnAwardID = 0;
		TextMeshProMove.index = 0;
		// Each pool used during a run is emptied back to its pool. FinishiPool is the exception:
		// only its first child is recycled, and only when one exists.
		Halobios_jingyuPS.RecycleAll();
		if (FinishiPool.childCount > 0)
		{
			FinishiPool.GetChild(0).Recycle();
		}
		Stage1.RecycleAll();
		Stage2.RecycleAll();
		FinishPoint.RecycleAll();
		DiamondBomb.RecycleAll();
		TreasureBomb.RecycleAll();
		Diamond.RecycleAll();
		TextMeshProMove.RecycleAll();
		TextMeshBaidian.RecycleAll();
		Obstacle.RecycleAll();
		Baidian.RecycleAll();
		NotesParticles.RecycleAll();
		BaidianBomb.RecycleAll();
		ObstacleBomb.RecycleAll();
		BouneBomb.RecycleAll();
		Boune.RecycleAll();
		StartPanel.RecycleAll();
		PShei.RecycleAll();
		PSbai.RecycleAll();
		FinalPlatform.RecycleAll();
		BallPanel.RecycleAll();
		BallPanel1.RecycleAll();
		CrakeParticles.RecycleAll();
		Halobios_jingyu.RecycleAll();
		SkyDiamon.RecycleAll();
		SkyBouns.RecycleAll();
		TempScore = 1;
		TempHighScore = 0;
		// diamond was zeroed above, so the saved count is read with 0 as the fallback.
		diamond = PlayerPrefs.GetInt("Diamond", diamond);
		DiamondText.text = diamond.ToString();
		// Replaces the 7.5 set above with the distance from entry 0 of the platform speed table.
		FirstZ = Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[0].distance;
		IsFIX = false;
		// The five lane markers of the end, start and disappear lines sit symmetrically around x 0
		// at -TransformOffset1, -TransformOffset2, 0, TransformOffset2 and TransformOffset1, with
		// index 2 as the centre lane. They take y and z from their line's transform before that
		// transform is moved below.
		this.EndTransformList[0].position = new Vector3(-this.TransformOffset1, this.EndTransform.position.y, this.EndTransform.position.z);
		this.EndTransformList[1].position = new Vector3(-this.TransformOffset2, this.EndTransform.position.y, this.EndTransform.position.z);
		this.EndTransformList[2].position = new Vector3(0, this.EndTransform.position.y, this.EndTransform.position.z);
		this.EndTransformList[3].position = new Vector3(this.TransformOffset2, this.EndTransform.position.y, this.EndTransform.position.z);
		this.EndTransformList[4].position = new Vector3(this.TransformOffset1, this.EndTransform.position.y, this.EndTransform.position.z);
		this.StartTransformList[0].position = new Vector3(-this.TransformOffset1, this.StartTransform.position.y, this.StartTransform.position.z);
		this.StartTransformList[1].position = new Vector3(-this.TransformOffset2, this.StartTransform.position.y, this.StartTransform.position.z);
		this.StartTransformList[2].position = new Vector3(0, this.StartTransform.position.y, this.StartTransform.position.z);
		this.StartTransformList[3].position = new Vector3(this.TransformOffset2, this.StartTransform.position.y, this.StartTransform.position.z);
		this.StartTransformList[4].position = new Vector3(this.TransformOffset1, this.StartTransform.position.y, this.StartTransform.position.z);
		this.DisappearTransformList[0].position = new Vector3(-this.TransformOffset1, this.DisappearTransform.position.y, this.DisappearTransform.position.z);
		this.DisappearTransformList[1].position = new Vector3(-this.TransformOffset2, this.DisappearTransform.position.y, this.DisappearTransform.position.z);
		this.DisappearTransformList[2].position = new Vector3(0, this.DisappearTransform.position.y, this.DisappearTransform.position.z);
		this.DisappearTransformList[3].position = new Vector3(this.TransformOffset2, this.DisappearTransform.position.y, this.DisappearTransform.position.z);
		this.DisappearTransformList[4].position = new Vector3(this.TransformOffset1, this.DisappearTransform.position.y, this.DisappearTransform.position.z);
		// The three line transforms are then placed at z EndZ (0), StartZ (160) and DisappearZ
		// (-15). The start and disappear lines copy x and y from EndTransform.
		this.EndTransform.position = new Vector3(this.EndTransform.position.x, this.EndTransform.position.y, EndZ);
		this.StartTransform.position = new Vector3(this.EndTransform.position.x, this.EndTransform.position.y, StartZ);
		this.DisappearTransform.position = new Vector3(this.EndTransform.position.x, this.EndTransform.position.y, DisappearZ);
		// Puts game time back to normal speed so that movement and time-scaled tweens run at full
		// rate.
		Time.timeScale = 1f;
		// The overlay fades out over 0.6 s after a 0.2 s delay. In Endless mode
		// enterMainInterface_Two counts these fades. On the first one, if GameStartTime is 1, a
		// one-time event is logged.
		BG.GetComponent<Image>().DOFade(0, 0.6f).SetDelay(0.2f).OnComplete(delegate
		{
			if (GamePlayMode == GameMode.Endless)
			{
				enterMainInterface_Two++;
				if (enterMainInterface_Two == 1)
				{
					if (PlayerPrefs.GetInt("GameStartTime") == 1)
					{
						AnalyticsWrapper.Instance.LogEventOnce("_twoEnterMain");
					}
				}
			}
		});

		// RestartMove runs 0.3 s after ReSatrt, which runs right away on the line below.
		DOVirtual.DelayedCall(0.3f, delegate ()
		{
			movement.GetComponent<Movemanager>().RestartMove();
		});
		movement.GetComponent<Movemanager>().ReSatrt();
		SkyAwardList.Clear();
		NotesTimeDictionary.Clear();
		RandomnotePoesDic.Clear();
		RandomnotePoesDic.Clear();
		SpeedDic.Clear();
		NotesTimeDictionary.Clear();
		BeatDictionary.Clear();
		PanelZDictionary.Clear();
		FinishList.Clear();
		Singleton<AudioManager>.Instance.InitData();
		// Endless mode, or Single mode with no song name, loads the default data. Otherwise the
		// named song's data is loaded.
		if (GamePlayMode == GameMode.Endless || (SingleSongName == string.Empty))
		{
			Singleton<AudioManager>.Instance.InitData();
		}
		else if (GamePlayMode == GameMode.Single)
		{
			Singleton<AudioManager>.Instance.InitSingleData(SingleSongName);
		}
		// The order matters here. StartPanelInit reads RandomnotePoesDic[0], so SetRandomnotePos
		// must fill it first. SetNoteTime and InitPanelTypeList receive the current MaxID.
		SetTreasureList();
		SetRandomnotePos();
		SetSpeedList();
		SetNoteTime(MaxID);
		InitPanelTypeList(MaxID);
		// The ball goes back to the start with the follower it rides on (ReSatrt moved only the swipe target).
		movement.GetComponent<Movemanager>().Lastposition.position = Vector3.zero;
		BallTransform.transform.position = Vector3.zero;
		StartPanelInit(RandomnotePoesDic[0]);
		PrePanelInit();
		SoccerFirstTween();
		SetHighScore();
		SmoothCamera2D.instance.Restart();
		Musicimage1.GetComponent<Image>().transform.DOLocalRotate(Vector3.zero, 0);
		CreatNewSkyReward();
		playerShadow.transform.position = new Vector3(0, 0.51f, 0);
		playerShadow.localScale = Vector3.one * 1;
		playerShadow.gameObject.SetActive(true);
		// Forces a garbage collection while the game sits between runs.
		GC.Collect();
		_startPanel.GetComponent<PanelColor>().ChangeTableColor(_currSceneColor);
    }
	/// <summary>
	/// Switches to Single mode with the given song. The overlay blocks input while it fades in over
	/// 0.3 s. The UI changes and IsRestart happen only once the screen is covered, and the overlay
	/// stops blocking input at that point.
	/// </summary>
	public void SingleModeReStart(string songname)
	{
		DOTween.KillAll();
		ContiuneText.text = EvroLio.Localization.Get("IDS_MESSAGE_GAMEOVER_GIVEUP");
		movement.GetComponent<Movemanager>().Fail();
		GamePlayMode = GameMode.Single;
		SingleSongName = songname;
		BG.GetComponent<Image>().raycastTarget = true;
		BG.GetComponent<Image>().DOFade(1, 0.3f).OnComplete(delegate
		{
			BG.GetComponent<Image>().raycastTarget = false;
			Singleton<UITopPanel>.Instance.ForceDisAppareMain();
			uiCanvas.BackMainPanel.SetActive(true);
			// The bottom bar is moved off screen instantly (0 s) and then deactivated.
			uiCanvas.UIBottom.GetComponent<Image>().transform.DOMoveY(-500, 0).OnComplete(delegate
			{
				uiCanvas.UIBottom.SetActive(false);
			});
			Singleton<UILevelPanel>.Instance.DisapparedButton();
			uiCanvas.ResetToggle();
			IsRestart();
		});
	}
	/// <summary>
	/// Endless version of the same flow. The song name is cleared so IsRestart takes the
	/// default-data path. The back button stays disabled during the fade and is enabled again in
	/// the callback.
	/// </summary>
	public void EndlessModeReStart()
	{
		DOTween.KillAll();
		ContiuneText.text = EvroLio.Localization.Get("IDS_MESSAGE_GAMEOVER_CONTINUE");
		movement.GetComponent<Movemanager>().Fail();
		GamePlayMode = GameMode.Endless;
		SingleSongName = string.Empty;
		uiCanvas.BackMainPanel.transform.GetChild(0).GetChild(0).GetComponent<Button>().interactable = false;
		BG.GetComponent<Image>().DOFade(1, 0.3f).OnComplete(delegate
		{
			uiCanvas.BackMainPanel.SetActive(false);
			uiCanvas.BackMainPanel.transform.GetChild(0).GetChild(0).GetComponent<Button>().interactable = true;
			uiCanvas.UIBottom.GetComponent<Image>().transform.DOMoveY(-500, 0).OnComplete(delegate
			{
			});
			IsRestart();
			uiCanvas.SinglemodeBack();
		});
	}
	/// <summary>
	/// Endless restart after a fail. SingleSongName is left unchanged, and the fail panel's UI is
	/// hidden before the reset.
	/// </summary>
	public void EndlessModeFailReStart()
	{
		DOTween.KillAll();
		ContiuneText.text = EvroLio.Localization.Get("IDS_MESSAGE_GAMEOVER_CONTINUE");
		movement.GetComponent<Movemanager>().Fail();
		GamePlayMode = GameMode.Endless;
		BG.GetComponent<Image>().DOFade(1, 0.3f).OnComplete(delegate
		{
			FailPanel.GetComponent<GameFail>().DisapparedAllUI();
			uiCanvas.UIBottom.GetComponent<Image>().transform.DOMoveY(-500, 0).OnComplete(delegate
			{
			});
			IsRestart();
			uiCanvas.SinglemodeBack();
		});
	}
	/// <summary>
	/// Counts restarts and decides whether an interstitial ad plays. InAdFinishCallback runs either
	/// as the ad's completion callback or straight away.
	/// </summary>
	public void GameRestart()
	{
		sliderImg.DOFade(1, 0.2f).SetEase(Ease.OutCubic);
		redPointImg.DOFade(1, 0.2f).SetEase(Ease.OutCubic);
		Singleton<UITopPanel>.Instance.ForceDisAppareMain();
		Singleton<UILevelUpPanel>.Instance.LevelUPEndpanel.GetComponent<Image>().raycastTarget = false;
		gameRestartNum++;
		if (Singleton<MopubADManager>.Instance.isShowInterstitialAd)
		{
			Debug.Log("MopubADManager.Instance.isShowInterstitialAd   =" + Singleton<MopubADManager>.Instance.isShowInterstitialAd);
			Debug.Log("gameRestartNum  =" + gameRestartNum);
			// An ad shows when the restart count equals one of four configured innings plus
			// take_turns times gameRestart_X. With inning1 2, take_turns 5 and X 0, restart 2
			// shows an ad. X grows only when a shown count is a multiple of take_turns, which
			// moves later targets on by take_turns.
			if (gameRestartNum == (Singleton<Preboot>.Instance.GlobalConfigDict["show_InterstitialAd_inning1"].intValue + Singleton<Preboot>.Instance.GlobalConfigDict["show_InterstitialAd_take_turns"].intValue * gameRestart_X) ||
				(gameRestartNum == (Singleton<Preboot>.Instance.GlobalConfigDict["show_InterstitialAd_inning2"].intValue + Singleton<Preboot>.Instance.GlobalConfigDict["show_InterstitialAd_take_turns"].intValue * gameRestart_X)) ||
				(gameRestartNum == (Singleton<Preboot>.Instance.GlobalConfigDict["show_InterstitialAd_inning3"].intValue + Singleton<Preboot>.Instance.GlobalConfigDict["show_InterstitialAd_take_turns"].intValue * gameRestart_X)) ||
				(gameRestartNum == (Singleton<Preboot>.Instance.GlobalConfigDict["show_InterstitialAd_inning4"].intValue + Singleton<Preboot>.Instance.GlobalConfigDict["show_InterstitialAd_take_turns"].intValue * gameRestart_X)))
			{				
                Singleton<MopubADManager>.Instance.ShowInterstitialAd(InAdFinishCallback);
				Debug.Log("[GameManager1]ShowInterstitialAd");
                if (gameRestartNum % Singleton<Preboot>.Instance.GlobalConfigDict["show_InterstitialAd_take_turns"].intValue == 0)
				{
					gameRestart_X++;
				}
			}
			else
			{
				Debug.Log("InAdFinishCallback");
				InAdFinishCallback();
			}
		}
		else
		{
			// With no ad ready, a new one is requested and play continues at once.
			Singleton<MopubADManager>.Instance.RequestInterstitialAd();
			InAdFinishCallback();
		}
	}
	/// <summary>
	/// Checks the latest tap against the expected box order. More taps than boxes, or a lane that
	/// differs from the box at the same index, sets IsFail and returns false. ClickList needs at
	/// least one entry because its last entry is indexed. On success the ball is parented to the
	/// panel named by ClickID and tweened onto it.
	/// </summary>
	public bool CheckClickIsRigt()
	{
		if (ClickList.Count > BoxList.Count)
		{
			IsFail = true;
			return false;
		}
		else if (ClickList[ClickList.Count - 1] != BoxList[ClickList.Count - 1])
		{
			IsFail = true;
			return false;
		}
		// ClickList lanes are 1-based; lane is the 0-based index into the lane transform lists.
		int lane = ClickList[ClickList.Count - 1] - 1;
		BallTransform.transform.SetParent(GameObject.Find(ClickID.ToString()).transform, true);
		Tween myTween;
		float currentPositionx = GameObject.Find(ClickID.ToString()).transform.position.x;
		float currentPositionZ = GameObject.Find(ClickID.ToString()).transform.position.z;
		// The lane's box-to-end offsets in X and Z are scaled by the note time over DurationZ.
		// With DurationZ 9 and a note time of 4.5, half of each offset is used.
		float differenceValue = EndTransformList[lane].position.x - BoxTransformList[lane].position.x;
		float differencevalueZ = EndTransformList[lane].position.z - BoxTransformList[lane].position.z;
		float speedValue = differenceValue * (NoteTimeList[ClickID] / DurationZ);
		float speedValueZ = differencevalueZ * (NoteTimeList[ClickID] / DurationZ);
		float _targetPositionX;
		// If the panel would reach the end line within that time, the ball goes straight to the
		// end marker's x. Otherwise it goes to the panel's x plus the scaled offset.
		if (speedValueZ + currentPositionZ <= EndTransformList[lane].position.z)
		{
			_targetPositionX = EndTransformList[lane].transform.position.x;
		}
		else
		{
			_targetPositionX = currentPositionx + speedValue;
		}
		// The ball rises to BallMoveY over the first half of BallMoveDuration and drops back over
		// the second half. It moves in X and local Z over the whole duration, and local Z 0 puts
		// it on its parent panel. All four tweens start on their own; the sequence wraps only the
		// last one.
		myTween = BallTransform.transform.DOMoveY(BallMoveY, BallMoveDuration / 2);
		myTween = BallTransform.transform.DOMoveY(0, BallMoveDuration / 2).SetDelay(BallMoveDuration / 2);
		myTween = BallTransform.transform.DOMoveX(_targetPositionX, BallMoveDuration);
		myTween = BallTransform.transform.DOLocalMoveZ(0, BallMoveDuration);
		DOTween.Sequence().Append(myTween);
		return true;
	}
    /// <summary>
    /// Spawns a fail box in the lane of the latest tap. If no object named ClickID exists, the
    /// first box marker's z is used instead of ClickBoxz.
    /// </summary>
    public void InitFailBox(float ClickBoxz)
    {
		GameObject clickedPanel;
		float initZ;
		clickedPanel= GameObject.Find(ClickID.ToString());
		if (!clickedPanel)
        {
			initZ = BoxTransformList[0].position.z;
		}
        else
        {
			initZ = ClickBoxz;
        }
        // Any lane number outside 1 to 5 spawns in lane 1, so BoxSpwan is only ever given an index
        // from 1 to 5.
        switch (ClickList[ClickList.Count - 1])
        {
            case 1:
                BoxSpwan(1,initZ);
                break;
            case 2:
                BoxSpwan(2, initZ);
                break;
            case 3:
                BoxSpwan(3, initZ);
                break;
            case 4:
                BoxSpwan(4, initZ);
                break;
            case 5:
                BoxSpwan(5, initZ);
                break;
            default:
                BoxSpwan(1, initZ);
                break;
        }
    }
    /// <summary>
    /// i is a 1-based lane. The box goes to that lane's x at height 0, a fixed small distance short
    /// of initz.
    /// </summary>
    void BoxSpwan(int i,float initz)
    {
        FailBOX.Spawn(new Vector3(BoxTransformList[i - 1].position.x, 0, initz - 0.1422224f));
    }
    /// <summary>
    /// Time.timeScale persists across scene loads, so it is reset before the launch scene is
    /// reloaded.
    /// </summary>
    public void RestartGame()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("GameLaunch");
    }
    public void DOTextMessage(string text, Vector3 hitPosition, bool isTwoLine = false)
    {
        TextMeshProMove.Spawn(text, hitPosition, isTwoLine);
    }
    /// <summary>
    /// Looks for a diamond near the ball. The probe point uses the ball's x with the y and z of the
    /// first child under the jump object's third child. If that child has no children, the ball's
    /// first child position is used instead.
    /// </summary>
    public void Checkcollider()
    {
        Vector3 item;
        if (ThisJumpObj.transform.GetChild(2).childCount > 0)
        {
            item = new Vector3(BallTransform.transform.position.x, ThisJumpObj.transform.GetChild(2).GetChild(0).position.y,
            ThisJumpObj.transform.GetChild(2).GetChild(0).position.z);
        }
        else
        {
            item = BallTransform.transform.GetChild(0).position;
        }
        // Counts only exactly one hit within radius 0.7 as a pickup; zero or several hits do
        // nothing. The hit collider's parent is the object sent back to its pool.
        int count = Physics.OverlapSphereNonAlloc(item, 0.7f, overlapResults);
        if (count == 1)
        {
            Add1Diamond();
            CreatDiamondBomb(overlapResults[0].transform);
            overlapResults[0].transform.parent.Recycle();
        }
    }
    /// <summary>
    /// Same single-hit probe for treasure. It uses the jump object's third child itself, or the
    /// ball's first child when there is no jump object.
    /// </summary>
    public void CheckTreaSurecollider()
    {
		Vector3 pos;
		if (ThisJumpObj)
		{
			pos = new Vector3(BallTransform.transform.position.x, ThisJumpObj.transform.GetChild(2).position.y,
			ThisJumpObj.transform.GetChild(2).position.z);
		}
		else
		{
			pos =  BallTransform.transform.GetChild(0).position;
		}
        int count = Physics.OverlapSphereNonAlloc(pos, 0.7f, overlapResults);
        if (count == 1)
        {
            Transform treasure = overlapResults[0].transform;
            // The box is moved under TreasurePool keeping its world position, lifted 10 units over
            // 0.2 s, then recycled.
            overlapResults[0].transform.SetParent(TreasurePool, true);
            // The box is kept before the tween starts, as the shared buffer may hold another
            // overlap query's result by the time the tween ends.
            overlapResults[0].transform.DOMoveY(overlapResults[0].transform.position.y + 10f, 0.2f).OnComplete(() =>
            {
                treasure.Recycle();
            });
        }
    }
    public void CreatDiamondBomb(Transform parent)
    {
        // The burst spawns at the diamond's position and rises 1.3 units over 0.2 s.
        DiamondBomb.Spawn(parent.position).transform.DOMoveY(parent.position.y + 1.3f, 0.2f);
    }
    /// <summary>
    /// Returns a random vertical step for the next platform. A draw from 0 to 20 that falls below
    /// positionY makes the step negative, so a higher positionY steps down more often.
    /// </summary>
    public float GetPositionYMove(int platformCount, float positionY)
    {
        int stepSign = 1;
        if (Utils.GetRandomNumber(0f, 20f) < positionY)
        {
            stepSign = -1;
        }
        else
        {
            stepSign = 1;
        }
        float ramp = 0;
        // ramp grows from 0 at platform 40, by 1/1000 per platform for downward steps and 1/250
        // for upward ones, capped at 1. Platform 140 gives 0.1 down or 0.4 up. Below 40 every step
        // is 0.
        if (platformCount >= 40)
        {
            if (stepSign <= 0)
            {
                ramp = (float)(platformCount - 40) / 1000;
            }
            else
            {
                ramp = (float)(platformCount - 40) / 250;
            }
        }
        else
        {
            ramp = 0;
        }
        if (ramp > 1)
        {
            ramp = 1;
        }
        _positionYMove = 0;
        // rand picks a band: under 5 draws 3–4, under 15 draws 2–3, under 30 draws 1–3, under 70
        // draws 0.5–1.5, otherwise 0.5–1. Each draw is scaled by ramp and 0.75. For example, rand
        // 10 with a draw of 2.4 and ramp 0.4 gives 0.72.
        rand = Utils.GetRandomNumber(0f, 100f);
        float cha = 0.75f;
        if (rand < 5f)
        {
            _positionYMove = Utils.GetRandomNumber(3f, 4f) * ramp * cha;
        }
        else if (rand < 15)
        {
            _positionYMove = Utils.GetRandomNumber(2f, 3f) * ramp * cha;
        }
        else if (rand < 30)
        {
            _positionYMove = Utils.GetRandomNumber(1f, 3f) * ramp * cha;
        }
        else if (rand < 70)
        {
            _positionYMove = Utils.GetRandomNumber(0.5f, 1.5f) * ramp * cha;
        }
        else
        {
            _positionYMove = Utils.GetRandomNumber(0.5f, 1f) * ramp * cha;
        }
        return stepSign * _positionYMove;
    }
    /// <summary>
    /// Fades the overlay in over 0.8 s after a 0.15 s delay, then clears the score text. It kills
    /// every tween still running and clears HasSpawn before GameRestart.
    /// </summary>
    public void HasSpawnReStart()
    {
        BG.GetComponent<Image>().DOFade(1, 0.8f).SetDelay(0.15f).OnComplete(delegate
        {
            ScoreText.text = string.Empty;
            DOTween.KillAll();
            HasSpawn = false;
            GameRestart();
        });
    }
    /// <summary>
    /// Same as HasSpawnReStart, except HasSpawn is left unchanged.
    /// </summary>
    public void HasnotSpawnReStart()
    {
        BG.GetComponent<Image>().DOFade(1, 0.8f).SetDelay(0.15f).OnComplete(delegate 
        {
            ScoreText.text = string.Empty;
            DOTween.KillAll();
            GameRestart();
        });
    }   
    /// <summary>
    /// Endless mode goes through AddExp and Single mode through the fade restart. Any other mode
    /// does nothing here.
    /// </summary>
    public void UIReStart()
    {
        if (GamePlayMode == GameMode.Endless)
        {
            Singleton<PlayerManager>.Instance.AddExp();
        }
        else if (GamePlayMode == GameMode.Single)
        {
            HasnotSpawnReStart();
        }
    }

    /// <summary>
    /// Starts from the first scene colour and subscribes to the pool's changeColor event. OnDisable
    /// removes the handler, so a disabled manager is not called.
    /// </summary>
    void OnEnable()
    {
        _currSceneColor = gradientBackground.sceneColor_0[0];
        ObjectPool.changeColor += ChangeTableColor;
    }

    /// <summary>
    /// Tints an object handed over by the pool with the current scene colour, using PanelColor if
    /// present and TableColor otherwise. Null objects, and objects with neither component, are left
    /// unchanged.
    /// </summary>
    void ChangeTableColor(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        if (go.GetComponent<PanelColor>())
        {
            PanelColor p = go.GetComponent<PanelColor>();
            if (p != null)
                p.ChangeTableColor(_currSceneColor);
        } else if (go.GetComponent<TableColor>()) {
            TableColor p = go.GetComponent<TableColor>();
            if (p != null)
                p.ChangeTableColor(_currSceneColor);
        }
    }

    void OnDisable()
    {
        ObjectPool.changeColor -= ChangeTableColor;
    }

}
