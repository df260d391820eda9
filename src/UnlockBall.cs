/*
 * Runs the ball-avatar unlock popup in two modes. DisplayNewBall shows a freshly earned ball, with
 * its model under BallPanellevel, and chooseNewBall equips it. DisplayUnlockPanel shows a locked
 * ball and its condition, with its model under BallPanel. Ad and diamond purchases store the ball
 * name as 1 in PlayerPrefs, log "_ballBuy", refresh the scroll view and close. OnBackButtonClick
 * slides the panel away; if a BallPanellevel model exists, closeThisBall then shows the next
 * queued new ball or hands off to the music panel.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UI.ThreeDimensional;
using UnityEngine;
using UnityEngine.UI;

public class UnlockBall : Singleton<UnlockBall>
{
	public Button BackButton;
	public Image bg;
	public Text DimondMainText;
	public BallScrollView1 ballScrollView;
	public Transform BallPanel;
	public Transform UnlockPanel;
	public Transform UnlockPanelEnd;
	public CanvasGroup BGCanvasGroup;

	public GameObject ADPanel;
	public GameObject NoADText;
	public Button ADButton;

	public GameObject ScorePanel;
	public Text BestText;
	public Text ReachText;

	public GameObject LevelPanel;
	public Text ReachLevelText;

	public GameObject DiamondPanel;
	public GameObject NoDiamondText;
	public Text DiamondText;
	public Button DiamondButton;

	public GameObject LevelunlockPanel;
	public Transform BallPanellevel;
	public Button LevelLeaveButton;

	private Vector3 OrignalStart = Vector3.zero;
	private Vector3 OrignalEnd = Vector3.zero;
	private GameObject image3D;
	private int _BallId;
	/// <summary>
	/// Its meaning depends on _UnlockType: ad views required, diamond price, target score, or
	/// target level.
	/// </summary>
	private int _BuyVar;
	private string _BallName = string.Empty;
	private Toggle _toggle;
	private BallCell.UnlockBallType _UnlockType;
	private StringBuilder stringbuilder = new StringBuilder();

	private void Start()
	{
		// Captures the hidden and shown positions once; every slide in and out tweens between
		// these two points.
		OrignalStart = UnlockPanel.GetComponent<Image>().rectTransform.position;
		OrignalEnd = UnlockPanelEnd.GetComponent<Image>().rectTransform.position;
		bg.raycastTarget = false;
	}

	private void Update()
	{
	}

	public void DisplayNewBall(int BallId, string BallName, string IconBallName, bool isfromsong=false)
	{
		LevelunlockPanel.SetActive(true);
		bg.raycastTarget = true;
		_BallName = BallName;
		_BallId = BallId;
		BallPanel.gameObject.SetActive(true);
		// Destroy is deferred to the end of the frame, so childCount does not shrink during the
		// loop and every old child is removed.
		for (int i = 0; i < BallPanel.childCount; i++)
		{
			UnityEngine.Object.Destroy(BallPanel.GetChild(i).gameObject);
		}
		BallPanellevel.gameObject.SetActive(true);
		for (int j = 0; j < BallPanellevel.childCount; j++)
		{
			UnityEngine.Object.Destroy(BallPanellevel.GetChild(j).gameObject);
		}
		// The prefab key is "3D" plus the icon name. Here it goes under BallPanellevel, which is
		// what later makes OnBackButtonClick call closeThisBall.
		image3D = Singleton<DataManager>.Instance.LoadAsset_ballavatar("3D" + IconBallName) as GameObject;
		UnityEngine.Object.Instantiate(image3D, BallPanellevel);
		
		ADPanel.SetActive(false);
		ScorePanel.SetActive(false);
		DiamondPanel.SetActive(false);
		LevelPanel.SetActive(false);
		// When isfromsong is true, both the fade and the slide start 0.3 s later; otherwise the
		// two paths are identical.
		if (isfromsong) {
			BGCanvasGroup.DOFade(0.5f, 0.3f).SetDelay (0.3f).OnComplete (delegate {
				GameObject.Find ("UIObject3D Scenes").transform.GetChild (0).gameObject.SetActive (true);
				// Loops forever (-1), adding 360° every 3 s, until OnBackButtonClick kills Target
				// Container's tweens.
				GameObject.Find ("Target Container").transform.DOLocalRotate (Vector3.up * 360f, 3f, RotateMode.FastBeyond360).SetEase (Ease.Linear).SetLoops (-1, LoopType.Incremental);
			});
		} 
		else {
			BGCanvasGroup.DOFade(0.5f, 0.3f).OnComplete(delegate
			{
				GameObject.Find("UIObject3D Scenes").transform.GetChild(0).gameObject.SetActive(true);
				GameObject.Find("Target Container").transform.DOLocalRotate(Vector3.up * 360f, 3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
			});
		}
		if (isfromsong) {
			UnlockPanel.gameObject.SetActive (true);
			UnlockPanel.DOMove (OrignalEnd, 0.5f).SetEase (Ease.OutBounce).SetDelay (0.3f);
		} else {
			UnlockPanel.gameObject.SetActive (true);
			UnlockPanel.DOMove (OrignalEnd, 0.5f).SetEase (Ease.OutBounce);
		}
	}


	public void chooseNewBall()
	{
		PlayerPrefs.SetInt(_BallName, 1);
		PlayerPrefs.SetInt(_BallName+"_isNew", 1);
		stringbuilder.Remove(0, stringbuilder.Length);
		stringbuilder.Append(_BallName);
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("BallChallenge",stringbuilder.ToString() +"_"+ Umeng.Analytics.GetDeviceInfo());
		AnalyticsWrapper.Instance.LogEvent("_ballBuy", parameters);
		// Setting PlayerBallID before BallAvatarRefresh makes the refresh see the new ball.
		PlayerPrefs.SetInt ("PlayerBallID", _BallId);
		Singleton<BallAvatar>.Instance.BallAvatarRefresh ();
		OnBackButtonClick ();
	}
	/// <summary>
	/// Takes exactly one entry from NewBallDic per close. Removing during foreach would throw on
	/// the next step, so the break is required. Which entry comes first follows dictionary
	/// enumeration order. Endless and Single differ only in what happens when the queue is empty;
	/// other modes do nothing.
	/// </summary>
	public void closeThisBall(){
		if (Singleton<GameManager1>.Instance.GamePlayMode == GameManager1.GameMode.Endless) {
			if (Singleton<PlayerManager>.Instance.NewBallDic.Count > 0) {
				foreach (KeyValuePair<int, BallAvatarData> newBall in Singleton<PlayerManager>.Instance.NewBallDic) {
					Singleton<UnlockBall>.Instance.DisplayNewBall (newBall.Value.ballID, newBall.Value.prefabsBallName, newBall.Value.iconBallName);
					Singleton<PlayerManager>.Instance.NewBallDic.Remove (newBall.Key);
					break;
				}
			} else {
				Singleton<UIUnlockMusicPanel>.Instance.BtnClick ();
			}
		} else if(Singleton<GameManager1>.Instance.GamePlayMode == GameManager1.GameMode.Single) {
			if (Singleton<PlayerManager>.Instance.NewBallDic.Count > 0) {
				foreach (KeyValuePair<int, BallAvatarData> newBall in Singleton<PlayerManager>.Instance.NewBallDic) {
					Singleton<UnlockBall>.Instance.DisplayNewBall (newBall.Value.ballID, newBall.Value.prefabsBallName, newBall.Value.iconBallName);
					Singleton<PlayerManager>.Instance.NewBallDic.Remove (newBall.Key);
					break;
				}
			} else {
				Singleton<UIUnlockMusicPanel>.Instance.JumptoNewBall ();
			}
		}
	}
	/// <summary>
	/// The toggle is kept so a successful ad or diamond purchase can switch it on. For an
	/// UnlockType outside the four handled values, no branch runs and the four condition panels
	/// keep their previous state.
	/// </summary>
	public void DisplayUnlockPanel(int BallId,string BallName,string IconBallName,BallCell.UnlockBallType UnlockType, int BuyVar, Toggle toggle)
	{
		LevelunlockPanel.SetActive (false);
		bg.raycastTarget = true;
		_toggle = toggle;
		_BallName = BallName;
		_BallId = BallId;
		_UnlockType = UnlockType;
		_BuyVar = BuyVar;
		BallPanel.gameObject.SetActive (true);
		for (int i = 0; i < BallPanel.childCount; i++) {
			UnityEngine.Object.Destroy(BallPanel.GetChild (i).gameObject);
		}
		BallPanellevel.gameObject.SetActive (true);
		for (int i = 0; i < BallPanellevel.childCount; i++) {
			UnityEngine.Object.Destroy(BallPanellevel.GetChild (i).gameObject);
		}
		image3D = Singleton<DataManager>.Instance.LoadAsset_ballavatar ("3D"+IconBallName) as GameObject;
		UnityEngine.Object.Instantiate (image3D, BallPanel);
		
		if (UnlockType == BallCell.UnlockBallType.AD) {
			ADPanel.SetActive (true);
			ScorePanel.SetActive (false);
			DiamondPanel.SetActive (false);
			LevelPanel.SetActive (false);
			NoADText.SetActive (false);
			ADButton.interactable = true;
		} else if (UnlockType == BallCell.UnlockBallType.dimond) {
			ADPanel.SetActive (false);
			ScorePanel.SetActive (false);
			DiamondPanel.SetActive (true);
			LevelPanel.SetActive (false);
			DiamondText.text = BuyVar.ToString ();
			DiamondButton.interactable = true;
			NoDiamondText.SetActive (false);
			
		} else if (UnlockType == BallCell.UnlockBallType.Scroe) {
			ADPanel.SetActive (false);
			ScorePanel.SetActive (true);
			DiamondPanel.SetActive (false);
			LevelPanel.SetActive (false);
			int HighestScore = PlayerPrefs.GetInt ("HighestScore", 0);
			// Formats the highest score and the target, for example best 120 with a target of 200.
			BestText.text = string.Format (EvroLio.Localization.Get("IDS_MESSAGE_AVATAR_BEST"),HighestScore,BuyVar);
			ReachText.text = string.Format (EvroLio.Localization.Get("IDS_MESSAGE_AVATAR_BEST_NEED"),BuyVar);
		}
		else if (UnlockType == BallCell.UnlockBallType.Level) {
			ADPanel.SetActive (false);
			ScorePanel.SetActive (false);
			DiamondPanel.SetActive (false);
			LevelPanel.SetActive (true);
			ReachLevelText.text = string.Format (EvroLio.Localization.Get("IDS_MESSAGE_AVATAR_LEVEL_NEED"),BuyVar);
		}
		BGCanvasGroup.DOFade (0.5f, 0.3f).OnComplete (delegate {
			// Skips the 3D display if either scene object is not found.
			if (GameObject.Find ("UIObject3D Scenes") && GameObject.Find ("Target Container")) {
				GameObject.Find ("UIObject3D Scenes").transform.GetChild (0).gameObject.SetActive (true);
				GameObject.Find("Target Container").transform.DOLocalRotate (Vector3.up * 360f, 3f, RotateMode.FastBeyond360).SetEase (Ease.Linear).SetLoops (-1, LoopType.Incremental);
			}
		});
		UnlockPanel.gameObject.SetActive (true);
		UnlockPanel.DOMove (OrignalEnd, 0.5f).SetEase (Ease.OutBounce);
	}

	public void OnADButtionClick()
	{
		ADButton.interactable = true;
		if (Singleton<MopubADManager>.Instance.isShowRewardedVideo)
		{
			Singleton<MopubADManager>.Instance.ShowRewardedVideo(AdFinishCallback);
		}
		else
		{
			// With no video available, a new one is requested and the button stays disabled until
			// DisplayUnlockPanel runs again.
			Singleton<MopubADManager>.Instance.ReqeustRewardedVideo();
			NoADText.SetActive(true);
			ADButton.interactable = false;
		}
	}

	/// <summary>
	/// Each finished ad increments the per-ball "&lt;name&gt;_AD" counter, and the unlock happens
	/// only when the counter equals _BuyVar. With BuyVar 3, the first two ads just count and the
	/// third unlocks. If isfinish is false, nothing changes.
	/// </summary>
	public void AdFinishCallback(bool isfinish)
	{
		if (isfinish)
		{
			Singleton<GuideMove>.Instance.Display();
			int num = PlayerPrefs.GetInt(_BallName+"_AD");
			num++;
			PlayerPrefs.SetInt(_BallName+"_AD", num);
			if (_BuyVar == num)
			{
				PlayerPrefs.SetInt(_BallName, 1);
				stringbuilder.Remove(0, stringbuilder.Length);
				stringbuilder.Append(_BallName);
				Dictionary<string, object> parameters = new Dictionary<string, object>();
				parameters.Add("BallChallenge", stringbuilder.ToString()+"_"+ Umeng.Analytics.GetDeviceInfo());
				AnalyticsWrapper.Instance.LogEvent("_ballBuy", parameters);
				ballScrollView.RefreshLock();
				OnBackButtonClick();
				_toggle.isOn = true;
			}
		}
	}

	public void OnDiamondButtionClick()
	{
		// Disabled on click. If the balance is short it stays disabled and the message is shown.
		// With 50 diamonds and a price of 30, 20 is saved and displayed.
		DiamondButton.interactable = false;
		int num = PlayerPrefs.GetInt("Diamond", 0);
		if (num >= _BuyVar)
		{
			num -= _BuyVar;
			PlayerPrefs.SetInt("Diamond", num);
			DimondMainText.text = num.ToString();
			PlayerPrefs.SetInt(_BallName, 1);
			stringbuilder.Remove(0, stringbuilder.Length);
			stringbuilder.Append(_BallName);
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add("BallChallenge",stringbuilder.ToString()+"_"+ Umeng.Analytics.GetDeviceInfo());
			AnalyticsWrapper.Instance.LogEvent("_ballBuy", parameters);
			ballScrollView.RefreshLock();
			OnBackButtonClick();
			_toggle.isOn = true;
		}
		else
		{
			NoDiamondText.SetActive(true);
		}
	}

	public void OnBackButtonClick()
	{
		BackButton.interactable = false;
		ADButton.interactable = false;
		DiamondButton.interactable = false;
		// A zero-duration fade, used only so the callback stops model rotation and kills the
		// Target Container spin.
		BGCanvasGroup.DOFade (0f, 0f).OnComplete (delegate {
			if(BallPanel.childCount >0){
				BallPanel.GetChild (0).GetComponent<RotateUIObject3D> ().enabled = false;
			}
			if (BallPanellevel.childCount > 0) {
				BallPanellevel.GetChild (0).GetComponent<RotateUIObject3D> ().enabled = false;
			}
			 GameObject.Find("Target Container").transform.DOKill(false);
		});
		// The back button is disabled for the 0.3 s slide and re-enabled here. The bg raycast
		// block is released, and closeThisBall runs only when BallPanellevel holds a model, which
		// chains to the next queued ball.
		UnlockPanel.DOMove(OrignalStart, 0.3f).SetEase(Ease.InBack).OnComplete(delegate
		{
			BackButton.interactable = true;
			bg.raycastTarget = false;
			UnlockPanel.gameObject.SetActive(false);
			if(BallPanel.childCount >0)
				BallPanel.gameObject.SetActive (false);
			if (BallPanellevel.childCount > 0) {
				BallPanellevel.gameObject.SetActive (false);
				closeThisBall ();
			}
		});
	}
}
