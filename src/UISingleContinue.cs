/*
 * Shows the revive offer after a failed single-mode run and carries out the player's choice: an ad
 * revive, a diamond revive, or declining. Declining passes the stored best and current numbers to
 * GameFail. DisplaySingleContinueUI must run first, because it stores those numbers and starts the
 * five-second fill on CountDownImage, which declines automatically when it finishes. Every exit
 * disables the three buttons, kills all running tweens, and shrinks BG before hiding it. The
 * diamond price is read once in Start from the global config entry "revive_hc".
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UISingleContinue : Singleton<UISingleContinue>
{
	public Image BG;
	public Button CloseButton;
	public GameObject NotLimitPanel;
	public GameObject LimitPanel;
	public Text CountDownText;
	public Image CountDownImage;
	public Text LimitText;
	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;
	public GameObject Crown1;
	public GameObject Crown2;
	public GameObject Crown3;
	public GameObject ADButton;
	public Button DiamondButton;
	public Text DiamondText;
	public Text DiamondCostText;

	private int SpwanCost;
	private int bestNumber;
	private int tempNumber;

	private void Start()
	{
		// Read only here; DisplaySingleContinueUI both shows this price and compares the saved
		// diamond balance against it.
		SpwanCost = Singleton<Preboot>.Instance.GlobalConfigDict["revive_hc"].intValue;
	}

	private void Update()
	{
	}

	//点击使用廣告複活按鈕
	public void ADContinue()
	{
		CloseButton.interactable = false;
		ADButton.GetComponent<Button>().interactable = false;
		DiamondButton.interactable = false;
		// Both the continue type and the two ad manager fields are set before GameContinue is
		// called, so they already hold these values when it runs.
		Singleton<GameManager1>.Instance.continueType = GameManager1.ContinueType.AD;
		Singleton<MopubADManager>.Instance.showADGametype = MopubADManager.ShowADGameType.single;
		Singleton<MopubADManager>.Instance.showADtype = MopubADManager.ShowADType.GameContinue;
		CountDownImage.DOKill(false);
		// KillAll stops every active DOTween tween, not just this panel's. That includes the
		// countdown text chain and the fill tween whose completion would otherwise call
		// DidnotContinue(true) after a choice was already made.
		DOTween.KillAll(false);
		BG.transform.DOScale(0f, 0.3f).SetEase(Ease.InBack).OnComplete(delegate
		{
			BG.gameObject.SetActive(false);
		});
		Singleton<GameManager1>.Instance.GameContinue();
	}

	public void DiamondContinue()
	{
		Singleton<GameManager1>.Instance.continueType = GameManager1.ContinueType.Diamond;
		CloseButton.interactable = false;
		ADButton.GetComponent<Button>().interactable = false;
		DiamondButton.interactable = false;
		CountDownImage.DOKill(false);
		DOTween.KillAll(false);
		BG.transform.DOScale(0f, 0.3f).SetEase(Ease.InBack).OnComplete(delegate
		{
			BG.gameObject.SetActive(false);
		});
		Singleton<GameManager1>.Instance.GameContinue();
	}

	/// <summary>
	/// isauto is true only when called from the countdown fill's completion. The only difference is
	/// the extra 0.2 s delay before BG shrinks; both paths send bestNumber and tempNumber to
	/// GameFail once BG is hidden.
	/// </summary>
	public void DidnotContinue(bool isauto = false)
	{
		CloseButton.interactable = false;
		if (isauto)
		{
			ADButton.GetComponent<Button>().interactable = false;
			DiamondButton.interactable = false;
			CountDownImage.DOKill(false);
			DOTween.KillAll(false);
			BG.transform.DOScale(0f, 0.3f).SetDelay(0.2f).SetEase(Ease.InBack).OnComplete(delegate
			{
				BG.gameObject.SetActive(false);
				Singleton<GameFail>.Instance.SingleGameHasSpawnRestart(bestNumber, tempNumber);
			});
		}
		else
		{
			ADButton.GetComponent<Button>().interactable = false;
			DiamondButton.interactable = false;
			CountDownImage.DOKill(false);
			DOTween.KillAll(false);
			BG.transform.DOScale(0f, 0.3f).SetEase(Ease.InBack).OnComplete(delegate
			{
				BG.gameObject.SetActive(false);
				Singleton<GameFail>.Instance.SingleGameHasSpawnRestart(bestNumber, tempNumber);
			});
		}
	}

	public void DisplaySingleContinueUI(int Stage, int Limit, int BestNumber, int TempNumber)
	{
		CloseButton.interactable = true;
		ADButton.GetComponent<Button>().interactable = true;
		// Starts disabled and is enabled below only when the saved balance covers SpwanCost. For
		// example, with a cost of 30 and 25 diamonds it stays disabled and shows the not-enough
		// message.
		DiamondButton.interactable = false;
		LimitPanel.SetActive(false);
		BG.gameObject.SetActive(true);
		bestNumber = BestNumber;
		tempNumber = TempNumber;
		// The text chain is only visual. After a 0.95 s delay, each step tweens to the next digit
		// over 1 s, so "0" appears about 4.95 s in. The real timeout is the fill tween started at
		// the end of this method.
		CountDownText.text = "5";
		CountDownText.DOText("4", 1f).SetDelay(0.95f).OnComplete(delegate
		{
			CountDownText.DOText("3", 1f).OnComplete(delegate
			{
				CountDownText.DOText("2", 1f).OnComplete(delegate
				{
					CountDownText.DOText("1", 1f).OnComplete(delegate
					{
						CountDownText.DOText("0", 1f).OnComplete(delegate
						{
						});
					});
				});
			});
		});
		CountDownImage.fillAmount = 1f;
		Star1.SetActive(false);
		Star2.SetActive(false);
		Star3.SetActive(false);
		Crown1.SetActive(false);
		Crown2.SetActive(false);
		Crown3.SetActive(false);
		// The ad button is shown only when MopubADManager.isShowRewardedVideo is true at the
		// moment the panel opens.
		ADButton.SetActive(false);

		if (Singleton<MopubADManager>.Instance.isShowRewardedVideo)
		{
			ADButton.SetActive(true);
		}
		else
		{
			ADButton.SetActive(false);
		}


		DiamondCostText.text = SpwanCost.ToString();
		LimitText.text = Limit.ToString();
		int @int = PlayerPrefs.GetInt("Diamond");
		if (@int >= SpwanCost)
		{
			DiamondButton.interactable = true;
			DiamondText.text = EvroLio.Localization.Get("IDS_MESSAGE_REVIVE_NOW");
		}
		else
		{
			DiamondText.text = EvroLio.Localization.Get("IDS_MESSAGE_HC_NOT_ENOUGH");
		}
		NotLimitPanel.SetActive(true);
		// Stage 1-3 shows one to three stars, 4-6 one to three crowns (GameManager1.ThisStage);
		// any other value swaps in the limit panel instead.
		if (Stage == 1)
		{
			Star1.SetActive(true);
		}
		else if (Stage == 2)
		{
			Star1.SetActive(true);
			Star2.SetActive(true);
		}
		else if (Stage == 3)
		{
			Star1.SetActive(true);
			Star2.SetActive(true);
			Star3.SetActive(true);
		}
		else if (Stage == 4)
		{
			Crown1.SetActive(true);
		}
		else if (Stage == 5)
		{
			Crown1.SetActive(true);
			Crown2.SetActive(true);
		}
		else if (Stage == 6)
		{
			Crown1.SetActive(true);
			Crown2.SetActive(true);
			Crown3.SetActive(true);
		}
		else
		{
			NotLimitPanel.SetActive(false);
			LimitPanel.SetActive(true);
		}
		// The fill starts only after the 0.3 s scale-in finishes, so the automatic decline happens
		// about 5.3 s after display.
		BG.transform.DOScale(0.8f, 0.3f).SetEase(Ease.OutBack).OnComplete(delegate
		{
			CountDownImage.DOFillAmount(0f, 5f).SetEase(Ease.Linear).OnComplete(delegate
			{
				DidnotContinue(true);
			});
		});
	}
}
