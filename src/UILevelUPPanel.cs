/*
 * Runs the level-up reward popup and, once it closes, chooses which unlock screen comes next.
 * DisPlayLevelUP scales the popup in over a click-blocking overlay and adds Diamondcount to the
 * gem total shown on UICanvas. ClosePlayLevelUP scales it out, then checks two shared queues:
 * DataManager's EndlessGetList (pending unlock entries) and PlayerManager's NewBallDic (pending
 * new balls). If entries are pending, it opens the music unlock panel and rewires that panel's
 * close button so the new ball screen follows. Otherwise it goes straight to the new ball screen
 * or to the closing step. Endless and single modes share this flow and differ only in the final
 * step when nothing is left. Other modes do nothing.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UILevelUpPanel : Singleton<UILevelUpPanel> {

    public Transform BallImage;

    public GameObject LevelUPStartpanel;
    public GameObject LevelUPEndpanel;

    public Text Leveltext;
    public Text exptext;
    public Text diamondtext;
    public Text balltext;
    public Text songtext;

    public GameObject DiamondPanel;
    public GameObject SongPanel;
    public GameObject BallPanel;

    Vector3 OrignalStart = Vector3.zero;
    Vector3 OrignalEnd = Vector3.zero;

    // Use this for initialization
    void Start ()
    {
        // Caches the world positions of both panels.
        OrignalStart = LevelUPStartpanel.GetComponent<Image>().rectTransform.position;
        OrignalEnd = LevelUPEndpanel.GetComponent<Image>().rectTransform.position;
    }
	
	// Update is called once per frame
	void Update ()
    {
    }

    /// <summary>
    /// Level UP时的奖励界面
    /// </summary>
    public void ClosePlayLevelUP()
    {
        // The whole choice runs in the scale-out tween's completion callback, so it happens only
        // after the popup has disappeared.
        if(Singleton<GameManager1>.Instance.GamePlayMode==GameManager1.GameMode.Endless)
        {
            LevelUPStartpanel.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(delegate
            {
                LevelUPStartpanel.SetActive(false);
                //Unlock模块
                if (Singleton<DataManager>.Instance.EndlessGetList.Count > 0)
                {
                    Singleton<UICanvas>.Instance.EndlessScroller.PreDisPlay();
                    Singleton<UICanvas>.Instance.Unlock.GetComponent<UIUnlockMusicPanel>().DisplayUnlockPanel();
                    if (Singleton<PlayerManager>.Instance.NewBallDic.Count > 0)
                    {
                        // Existing listeners are cleared first so repeated level-ups don't stack
                        // several handlers on the same button.
                        Singleton<UIUnlockMusicPanel>.Instance.closebutton.onClick.RemoveAllListeners();
                        Singleton<UIUnlockMusicPanel>.Instance.closebutton.onClick.AddListener(delegate
                        {
                            // Takes only the first pending ball, shows it and removes it from
                            // NewBallDic. The break right after Remove is required, because
                            // continuing to enumerate a Dictionary after changing it throws. Any
                            // other pending balls stay in the dictionary.
                            foreach (KeyValuePair<int, BallAvatarData> newBall in Singleton<PlayerManager>.Instance.NewBallDic)
                            {
                                Singleton<DataManager>.Instance.EndlessGetList.Clear();
                                Singleton<UIUnlockMusicPanel>.Instance.JumptoNewBall();
                                Singleton<UnlockBall>.Instance.DisplayNewBall(newBall.Value.ballID, newBall.Value.prefabsBallName, newBall.Value.iconBallName,true);
                                Singleton<PlayerManager>.Instance.NewBallDic.Remove(newBall.Key);
                                break;
                            }
                               
                        });
                    }
                    else
                    {
                        // With no new ball, closing the unlock panel clears the pending list and
                        // calls the panel's own CloseBtnClick.
                        Singleton<UIUnlockMusicPanel>.Instance.closebutton.onClick.RemoveAllListeners();
                        Singleton<UIUnlockMusicPanel>.Instance.closebutton.onClick.AddListener(delegate
                        {
                            Singleton<DataManager>.Instance.EndlessGetList.Clear();
                            Singleton<UIUnlockMusicPanel>.Instance.CloseBtnClick();
                        });
                    }
                }
                else
                {
                    // Nothing is pending in EndlessGetList, so a queued ball is shown directly.
                    // The final argument is false here, while the unlock panel path passes true.
                    if (Singleton<PlayerManager>.Instance.NewBallDic.Count > 0)
                    {
                        foreach (KeyValuePair<int, BallAvatarData> newBall in Singleton<PlayerManager>.Instance.NewBallDic)
                        {
                            Singleton<UnlockBall>.Instance.DisplayNewBall(newBall.Value.ballID, newBall.Value.prefabsBallName, newBall.Value.iconBallName,false);
                            Singleton<PlayerManager>.Instance.NewBallDic.Remove(newBall.Key);
                            break;
                        }                       
                    }
                    else
                    {
                        // Nothing is pending at all, so the list is cleared and the unlock panel's
                        // BtnClick finishes the flow.
                        Singleton<DataManager>.Instance.EndlessGetList.Clear();
                        Singleton<UIUnlockMusicPanel>.Instance.BtnClick();                      
                    }
                }
            });
        }
        else if(Singleton<GameManager1>.Instance.GamePlayMode == GameManager1.GameMode.Single)
        {
            LevelUPStartpanel.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(delegate
            {
                LevelUPStartpanel.SetActive(false);
                //Unlock模块
                if (Singleton<DataManager>.Instance.EndlessGetList.Count > 0)
                {
                    Singleton<UICanvas>.Instance.EndlessScroller.PreDisPlay();
                    Singleton<UICanvas>.Instance.Unlock.GetComponent<UIUnlockMusicPanel>().DisplayUnlockPanel();
                    if (Singleton<PlayerManager>.Instance.NewBallDic.Count > 0)
                    {
                        Singleton<UIUnlockMusicPanel>.Instance.closebutton.onClick.RemoveAllListeners();
                        Singleton<UIUnlockMusicPanel>.Instance.closebutton.onClick.AddListener(delegate
                        {
                            foreach (KeyValuePair<int, BallAvatarData> newBall in Singleton<PlayerManager>.Instance.NewBallDic)
                            {
                                Singleton<DataManager>.Instance.EndlessGetList.Clear();
                                Singleton<UIUnlockMusicPanel>.Instance.JumptoNewBall();
                                Singleton<UnlockBall>.Instance.DisplayNewBall(newBall.Value.ballID, newBall.Value.prefabsBallName, newBall.Value.iconBallName, true);
                                Singleton<PlayerManager>.Instance.NewBallDic.Remove(newBall.Key);
                                break;
                            }

                        });
                    }
                    else
                    {
                        // In single mode, closing the unlock panel with no new ball calls
                        // JumptoNewBall and makes the overlay stop catching clicks, instead of
                        // calling CloseBtnClick.
                        Singleton<UIUnlockMusicPanel>.Instance.closebutton.onClick.RemoveAllListeners();
                        Singleton<UIUnlockMusicPanel>.Instance.closebutton.onClick.AddListener(delegate
                        {
                            Singleton<DataManager>.Instance.EndlessGetList.Clear();
                            Singleton<UIUnlockMusicPanel>.Instance.JumptoNewBall();
                            LevelUPEndpanel.GetComponent<Image>().raycastTarget = false;
                        });
                    }
                }
                else
                {
                    if (Singleton<PlayerManager>.Instance.NewBallDic.Count > 0)
                    {
                        // Same single-entry take-and-remove as above, with the break keeping the
                        // enumeration from continuing after Remove.
                        foreach (KeyValuePair<int, BallAvatarData> newBall in Singleton<PlayerManager>.Instance.NewBallDic)
                        {
                            Singleton<UnlockBall>.Instance.DisplayNewBall(newBall.Value.ballID, newBall.Value.prefabsBallName, newBall.Value.iconBallName, false);
                            Singleton<PlayerManager>.Instance.NewBallDic.Remove(newBall.Key);
                            break;
                        }
                    }
                    else
                    {
                        // In single mode, with nothing pending, the list is cleared, JumptoNewBall
                        // is called and the overlay is released.
                        Singleton<DataManager>.Instance.EndlessGetList.Clear();
                        Singleton<UIUnlockMusicPanel>.Instance.JumptoNewBall();
                        LevelUPEndpanel.GetComponent<Image>().raycastTarget = false;
                    }
                }
            });
        }
      
    }

    /// <summary>
    /// Turns the overlay on and scales the popup in. Once the popup is fully open, the gem reward
    /// is added to the counter shown on UICanvas.
    /// </summary>
    public void DisPlayLevelUP()
    {
        LevelUPEndpanel.GetComponent<Image>().raycastTarget = true;
        LevelUPStartpanel.SetActive(true);
        LevelUPStartpanel.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(delegate {
            Singleton<UICanvas>.Instance.OnDiamondChange(Singleton<PlayerManager>.Instance.Diamondcount);
        });
    }

 
    
}
