/*
 * Runs a reward-chest popup with DOTween. DisplayBOX dims the background and grows the chest
 * button. OnBoxClick flashes Bling, plays the open animation and calls DisplayBoxDeteal, which
 * pops the diamond and shard rewards out of StartTransform, shows their amounts, then flies them
 * to their end transforms. A reward appears only when its DataManager count (SingleBoxhc or
 * SingleBoxpieces) is above zero, and the two sit side by side only when both are. Each flight
 * ends by calling ResetPosition, hiding BG and passing the count to UICanvas, while OnClickSpeedUp
 * cuts the timed reveal short.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIBoxManager : Singleton<UIBoxManager> {

    /// <summary>
    /// Dimming backdrop. Its Image fades to 0.35 alpha on show and back to 0 when a reward starts
    /// flying away, and the object is then deactivated.
    /// </summary>
    public GameObject BG;

    /// <summary>
    /// Chest visual that gets scaled and faded. Clicks go through ButtonReal instead.
    /// </summary>
    public GameObject Button;

    /// <summary>
    /// Clickable part of the chest. It is interactable only after the grow-in finishes, so clicks
    /// during the show or after opening are ignored.
    /// </summary>
    public Button ButtonReal;

    /// <summary>
    /// Shows the number passed to DisplayBOX.
    /// </summary>
    public Text NumberText;

    /// <summary>
    /// Scaled to zero as the chest opens and restored to full size by ResetPosition.
    /// </summary>
    public GameObject HongdianPanel;

    /// <summary>
    /// Shared material whose _alp float drives the click flash.
    /// </summary>
    public Material Bling;

    public Image DiamondImage;

    public Text DiamondText;

    public Image SPImage;

    public Text SPText;

    /// <summary>
    /// Spawn point for both reward images.
    /// </summary>
    public Transform StartTransform;

    public Transform EndDiamondTransform;

    public Transform EndDSPTransform;

    /// <summary>
    /// Two-reward layout: the shard image settles at ShowPosition1 and its text moves to
    /// ShowPosition2. The diamond image settles at ShowPosition3 and its text moves to
    /// ShowPosition4. Each text starts on its image's slot.
    /// </summary>
    public Transform ShowPosition1;

    public Transform ShowPosition2;

    public Transform ShowPosition3;

    public Transform ShowPosition4;

    /// <summary>
    /// Single-reward slot. The image settles here, and the text starts here and moves to
    /// ShowPositionMiddle1.
    /// </summary>
    public Transform ShowPositionMiddle;

    public Transform ShowPositionMiddle1;

    /// <summary>
    /// Overshoot points. An image reaches one in 0.15 s, then settles on the matching slot in 0.12
    /// s.
    /// </summary>
    public Transform ShowPosition1UP;

    public Transform ShowPosition3UP;

    public Transform ShowPositionMiddleUP;

    /// <summary>
    /// Skip button. ResetPosition hides it, and it appears 0.2 s into the reveal.
    /// </summary>
    public GameObject SpeedUpButton;
    void Start()
    {
        // Hides the chest and rewards before anything is shown.
        ResetPosition();
    }
    void Update () {
		
	}
    public void OnClickSpeedUp()
    {
        SpeedUpButton.SetActive(false);
        // Killing the transform tweens without completing them drops the pending moves from
        // DisplayBoxDeteal. That includes the delayed flights, so their OnComplete cannot reset
        // and report the same reward a second time.
        DiamondImage.transform.DOKill();
        DiamondText.transform.DOKill();
        SPImage.transform.DOKill();
        SPText.transform.DOKill();
        if (Singleton<DataManager>.Instance.SingleBoxhc > 0)
        {
            // The flight takes 0.5 s instead of waiting for the 2.3 s timer. The count is reported
            // on arrival, and AfterDisplayDetail runs after a further 1 s fade.
            DiamondImage.transform.DOMove(EndDiamondTransform.position, 0.5f, false).OnComplete(delegate () {
                DiamondImage.DOFade(0, 1).OnComplete(delegate () {
                    AfterDisplayDetail();
                });
                // Zero-duration scales hide the icon and amount at the end point. ResetPosition is
                // not called on this path, so everything else stays as left until the next
                // DisplayBOX.
                DiamondText.transform.DOScale(Vector3.zero, 0);
                DiamondImage.transform.DOScale(Vector3.zero, 0);
                BG.SetActive(false);
                UICanvas.Instance.OnDiamondChange(Singleton<DataManager>.Instance.SingleBoxhc);
            }).OnStart(delegate () {
                DiamondText.DOFade(0, 0.3f);
                DiamondImage.DOFade(0.8f, 0.5f);
                DiamondImage.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 0.5f);
                BG.GetComponent<Image>().DOFade(0, 0.3f);
            });
        }
        if (Singleton<DataManager>.Instance.SingleBoxpieces > 0)
        {

            // Same shortened flight for shards, but without the AfterDisplayDetail callback.
            SPImage.transform.DOMove(EndDSPTransform.position, 0.5f, false).OnComplete(delegate () {
                SPImage.DOFade(0, 1);

                SPImage.transform.DOScale(Vector3.zero, 0);
                SPText.transform.DOScale(Vector3.zero, 0);
                BG.SetActive(false);
                UICanvas.Instance.OnShardsChange(Singleton<DataManager>.Instance.SingleBoxpieces);
            }).OnStart(delegate () {
                SPText.DOFade(0, 0.3f);
                SPImage.DOFade(0.8f, 0.5f);
                SPImage.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 0.5f);
                BG.GetComponent<Image>().DOFade(0, 0.3f);
            });
        }
    }
    /// <summary>
    /// Puts every reward element and the skip button back into their hidden start state. Both
    /// texts start at 1.3x scale and fully transparent, and the chest button is shrunk to zero so
    /// DisplayBOX can grow it in.
    /// </summary>
    public void ResetPosition()
    {
        DiamondImage.gameObject.transform.position = StartTransform.position;
        DiamondImage.transform.DOScale(0, 0);
        DiamondImage.DOFade(0, 0);
        DiamondText.gameObject.transform.position = ShowPosition3.position;
        DiamondText.transform.DOScale(1.3f, 0);
        DiamondText.DOFade(0, 0);
        SPImage.gameObject.transform.position = StartTransform.position;
        SPImage.transform.DOScale(0, 0);
        SPImage.DOFade(0, 0);
        SPText.gameObject.transform.position = ShowPosition1.position;
        SPText.transform.DOScale(1.3f, 0);
        SPText.DOFade(0, 0);
        ButtonReal.interactable = false;

        Button.transform.DOScale(Vector3.zero, 0);
        Button.GetComponent<UI.ThreeDimensional.UIObject3DImage>().color = new Color(1, 1,1, 1);
        Bling.DOFloat(0, "_alp", 0);
        HongdianPanel.transform.DOScale(1, 0);
        SpeedUpButton.SetActive(false);
    }
    /// <summary>
    /// Places both texts before the reveal: on their image slots when both counts are positive,
    /// otherwise together on the middle slot. With SingleBoxhc 5 and SingleBoxpieces 0, the else
    /// branch runs and the unshown shard text moves to the middle as well.
    /// </summary>
    public void ResetNewPosition()
    {
        if (Singleton<DataManager>.Instance.SingleBoxhc > 0 && Singleton<DataManager>.Instance.SingleBoxpieces > 0)
        {
            DiamondText.gameObject.transform.position = ShowPosition3.position;
            SPText.gameObject.transform.position = ShowPosition1.position;
        }
        else
        {
            DiamondText.gameObject.transform.position = ShowPositionMiddle.position;
            SPText.gameObject.transform.position = ShowPositionMiddle.position;
        }
    }
    /// <summary>
    /// The chest grows over 0.3 s after a 0.05 s delay, so ButtonReal becomes clickable about 0.35
    /// s after the call. Earlier Button tweens are killed first so a previous grow cannot finish
    /// and enable the click early.
    /// </summary>
    public void DisplayBOX(int num)
    {
        Button.transform.DOKill();
        ButtonReal.interactable = false;
        BG.SetActive(true);
        BG.GetComponent<Image>().DOFade(0.35f, 0.3f);
        Button.SetActive(true);
        Button.transform.DOScale(Vector3.one, 0.3f).SetDelay(0.05f).OnComplete(delegate () { ButtonReal.interactable = true; });
        NumberText.text = num.ToString();
        // Runs after the grow is queued and clears any rewards left from a previous chest.
        ResetPosition();
    }

    public void OnBoxClick()
    {
        // The flash ramps _alp from 0 to 1 over 0.3 s, holds for 0.3 s, then drops to 0 over 0.2
        // s: 0.8 s in all.
        Bling.DOFloat(1, "_alp", 0.3f).SetEase(Ease.Linear).OnComplete(delegate () {
            Bling.DOFloat(0, "_alp", 0.2f).SetEase(Ease.Linear).SetDelay(0.3f);
        });
        Button.transform.DOKill();
        ButtonReal.interactable = false;
        // GameObject.Find only sees an active object with this exact name. If none exists, the
        // GetComponent call throws and DisplayBoxDeteal is never reached.
        GameObject.Find("chest_open_model").GetComponent<BoxAnimation>().PlayOpenBox();
        DisplayBoxDeteal();
    }
    public void AfterDisplayDetail()
    {
    }
    

    public void DisplayBoxDeteal()
    {
        // The chest fades between 0.5 s and 1 s while the rewards pop. The shard reveal starts at
        // once and the diamond reveal 0.2 s later, so every diamond delay counts from 0.2 s.
        Button.GetComponent<UI.ThreeDimensional.UIObject3DImage>().DOFade(0, 0.5f).SetDelay(0.5f);
        HongdianPanel.transform.DOScale(0,0.5f).SetDelay(0.1f);
        ResetNewPosition();
        // The final true makes this delay ignore Time.timeScale.
        DOVirtual.DelayedCall(0.2f, delegate () {
            // The skip shows once this reveal has begun, so it cannot start a second one.
            SpeedUpButton.SetActive(true);
            if (Singleton<DataManager>.Instance.SingleBoxhc > 0)
            {
                // Pop: scale reaches 2.5 at 0.15 s and returns to 1 by 0.27 s, while alpha reaches
                // 1 at 0.15 s.
                DiamondImage.transform.DOScale(new Vector3(2.5f, 2.5f, 2.5f), 0.15f).SetEase(Ease.OutCubic);
                DiamondImage.DOFade(1, 0.15f).SetEase(Ease.OutCubic);
                DiamondImage.transform.DOScale(Vector3.one, 0.12f).SetDelay(0.15f);
                if (Singleton<DataManager>.Instance.SingleBoxpieces > 0)
                {
                    // X and Y are separate tweens so each settle move can queue 0.15 s behind its
                    // overshoot. After settling at 0.27 s, the image bobs 35 units up and back,
                    // ending at 0.51 s.
                    DiamondImage.transform.DOMoveX(ShowPosition3UP.position.x, 0.15f, false).SetEase(Ease.OutCubic);
                    DiamondImage.transform.DOMoveY(ShowPosition3UP.position.y, 0.15f, false).SetEase(Ease.OutCubic);
                    DiamondImage.transform.DOMoveX(ShowPosition3.position.x, 0.12f, false).SetEase(Ease.Linear).SetDelay(0.15f);
                    DiamondImage.transform.DOMoveY(ShowPosition3.position.y, 0.12f, false).SetEase(Ease.Linear).SetDelay(0.15f).OnComplete(delegate () {
                        DiamondImage.transform.DOMoveY(ShowPosition3.position.y+ 35, 0.12f, false).OnComplete(delegate () {
                            DiamondImage.transform.DOMoveY(ShowPosition3.position.y, 0.12f, false);
                        });
                    });

                    // The text slides from ShowPosition3 to ShowPosition4 between 0.2 s and 0.45
                    // s.
                    DiamondText.transform.DOMove(ShowPosition4.position, 0.25f, false).SetDelay(0.2f);

                }
                else
                {
                    // Single-reward version of the same pop, using the middle overshoot point.
                    DiamondImage.transform.DOMoveX(ShowPositionMiddleUP.position.x, 0.15f, false).SetEase(Ease.OutCubic);
                    DiamondImage.transform.DOMoveY(ShowPositionMiddleUP.position.y, 0.15f, false).SetEase(Ease.OutCubic);
                    DiamondImage.transform.DOMoveX(ShowPositionMiddle.position.x, 0.12f, false).SetEase(Ease.Linear).SetDelay(0.15f);
                    DiamondImage.transform.DOMoveY(ShowPositionMiddle.position.y, 0.12f, false).SetEase(Ease.Linear).SetDelay(0.15f).OnComplete(delegate () {
                        DiamondImage.transform.DOMoveY(ShowPositionMiddle.position.y+ 35, 0.12f, false).OnComplete(delegate () {
                            DiamondImage.transform.DOMoveY(ShowPositionMiddle.position.y, 0.12f, false);
                        });
                    });

                    DiamondText.transform.DOMove(ShowPositionMiddle1.position, 0.25f, false).SetDelay(0.2f);
                }
                DiamondText.text = Singleton<DataManager>.Instance.SingleBoxhc.ToString();
                // Text scale goes from 1.3 to 1.5 between 0.25 s and 0.4 s, then down to 0.8 by
                // 0.65 s.
                DiamondText.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.15f).SetDelay(0.25f).OnComplete(delegate () {
                    DiamondText.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.25f);
                });
                DiamondText.DOFade(1, 0.3f).SetDelay(0.2f).SetEase(Ease.OutSine);
                // The fade-out starts 1.9 s after the delayed call, which is 2.1 s after
                // DisplayBoxDeteal, the same moment as the shard text.
                DiamondText.DOFade(0, 0.25f).SetDelay(1.9f);
                // After 2.1 s in view, the InSine flight takes 0.5 s while OnStart shrinks the
                // image to 0.6 and fades BG.
                DiamondImage.transform.DOMove(EndDiamondTransform.position, 0.5f, false).SetDelay(2.1f).SetEase(Ease.InSine).OnComplete(delegate () {
                    // ResetPosition runs here before the total changes, which also zeroes the
                    // other reward mid-flight if it has not yet arrived. This is left alone
                    // because both fly at 2.3 s and finish together. The flight's own fade and
                    // scale outlast it, so they are ended first or they would undo the reset.
                    DiamondImage.DOKill();
                    DiamondImage.transform.DOKill();
                    ResetPosition();
                    BG.SetActive(false);
                    UICanvas.Instance.OnDiamondChange(Singleton<DataManager>.Instance.SingleBoxhc);

                }).OnStart(delegate () {
                    DiamondImage.DOFade(0.8f, 1);
                    DiamondImage.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 1);
                    BG.GetComponent<Image>().DOFade(0, 0.3f);
                });
            }
        },true);
        if (Singleton<DataManager>.Instance.SingleBoxpieces > 0)
        {
            // Same pop as the diamond's, except the alpha tween takes 0.2 s and the bob is 30
            // units.
            SPImage.transform.DOScale(new Vector3(2.5f, 2.5f, 2.5f), 0.15f).SetEase(Ease.OutCubic);
            SPImage.DOFade(1, 0.2f).SetEase(Ease.OutCubic);
            SPImage.transform.DOScale(Vector3.one, 0.12f).SetDelay(0.15f);
            if (Singleton<DataManager>.Instance.SingleBoxhc > 0)
            {
                SPImage.transform.DOMoveX(ShowPosition1UP.position.x, 0.15f, false).SetEase(Ease.OutCubic);
                SPImage.transform.DOMoveY(ShowPosition1UP.position.y, 0.15f, false).SetEase(Ease.OutCubic);
                SPImage.transform.DOMoveX(ShowPosition1.position.x, 0.12f, false).SetEase(Ease.Linear).SetDelay(0.15f);
                SPImage.transform.DOMoveY(ShowPosition1.position.y, 0.12f, false).SetEase(Ease.Linear).SetDelay(0.15f).OnComplete(delegate () {
                    SPImage.transform.DOMoveY(ShowPosition1.position.y + 30, 0.12f, false).OnComplete(delegate () {
                        SPImage.transform.DOMoveY(ShowPosition1.position.y, 0.12f, false);
                    });
                });

                // The shard text slides from ShowPosition1 to ShowPosition2 between 0.2 s and 0.45
                // s.
                SPText.transform.DOMove(ShowPosition2.position, 0.25f, false).SetDelay(0.2f);

            }
            else
            {
                SPImage.transform.DOMoveX(ShowPositionMiddleUP.position.x, 0.15f, false).SetEase(Ease.OutCubic);
                SPImage.transform.DOMoveY(ShowPositionMiddleUP.position.y, 0.15f, false).SetEase(Ease.OutCubic);
                SPImage.transform.DOMoveX(ShowPositionMiddle.position.x, 0.12f, false).SetEase(Ease.Linear).SetDelay(0.15f);
                SPImage.transform.DOMoveY(ShowPositionMiddle.position.y, 0.12f, false).SetEase(Ease.Linear).SetDelay(0.15f).OnComplete(delegate () {
                    SPImage.transform.DOMoveY(ShowPositionMiddle.position.y + 30, 0.12f, false).OnComplete(delegate () {
                        SPImage.transform.DOMoveY(ShowPositionMiddle.position.y, 0.12f, false);
                    });
                });

                SPText.transform.DOMove(ShowPositionMiddle1.position, 0.25f, false).SetDelay(0.2f);
            }
                // The amount shown is the raw count from DataManager.
                SPText.text=Singleton<DataManager>.Instance.SingleBoxpieces.ToString();
            SPText.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.15f).SetDelay(0.25f).OnComplete(delegate () {
                SPText.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.25f);
            });
            SPText.DOFade(1, 0.25f).SetDelay(0.2f).SetEase(Ease.OutSine);
            SPText.DOFade(0, 0.25f).SetDelay(2.1f);
            // This flight starts at 2.3 s with no outer delay, so it lifts off together with the
            // diamond. Its completion mirrors the diamond's and reports SingleBoxpieces through
            // OnShardsChange.
            SPImage.transform.DOMove(EndDSPTransform.position, 0.5f, false).SetDelay(2.3f).SetEase(Ease.InSine).OnComplete(delegate () {
                SPImage.DOKill();
                SPImage.transform.DOKill();
                ResetPosition();
                BG.SetActive(false);
                UICanvas.Instance.OnShardsChange(Singleton<DataManager>.Instance.SingleBoxpieces);

            }).OnStart(delegate () {
                SPImage.DOFade(0.8f, 1);
                SPImage.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 1);
                BG.GetComponent<Image>().DOFade(0, 0.3f);
            });
        }
    }
}
