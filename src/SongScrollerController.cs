/*
 * Drives the song list: as the EnhancedScroller's delegate it sizes and fills cells from
 * DataManager.Instance.SongsList, and it handles taps on song rows. A tap either starts an owned
 * song and records it as the last played, or runs the purchase path chosen by the row's BuyType. A
 * successful purchase plays a short scale animation with input blocked, then reloads the list at
 * its current scroll position. The rewarded-video path is split between the tap and a later
 * callback, so the tapped row and its cell object are kept in fields between them. LeftMySong
 * stores the scroll position that OnEnable restores, and it clears the songs' new flags once per
 * enable.
 */
using DG.Tweening;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using EvroLio;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SongScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public GameObject BG1;
    public Transform ScrollView;
    public EnhancedScroller scroller;
    public EnhancedScrollerCellView TopCellViewPrefab;
    public EnhancedScrollerCellView headerCellViewPrefab;
    public EnhancedScrollerCellView rowCellViewPrefab;
    public EnhancedScrollerCellView footerCellViewPrefab;

    /// <summary>
    /// Row of the most recent tap, read later by AdFinishCallback when the rewarded video ends.
    /// </summary>
    private SongRowData _songdate;
    /// <summary>
    /// Set on each enable so that LeftMySong clears the new flags at most once per enabled period.
    /// </summary>
    private bool ischeck = false;

    /// <summary>
    /// Reused to build the "&lt;SongName&gt;_IsNew" key for each row, so no new builder is made per
    /// song.
    /// </summary>
    private StringBuilder stringbuilder = new StringBuilder();

    /// <summary>
    /// Normalized scroll position saved by LeftMySong and passed to ReloadData on the next enable;
    /// it is reset to 0 if LeftMySong runs before Start.
    /// </summary>
    public float LastScrollerPosition;

    /// <summary>
    /// False until Start has run. Unity calls OnEnable before Start on the first activation, so the
    /// first load is left to Start.
    /// </summary>
    public bool isstart;

    /// <summary>
    /// Cell object of the latest tap, animated after a purchase; it is shared with
    /// AdFinishCallback.
    /// </summary>
    private GameObject ClickObj;

    void Start()
    {
        isstart = true;
        // The delegate must be set before ReloadData, because the reload asks this object for the
        // cell count, sizes and views.
        scroller.Delegate = this;
        scroller.ReloadData();
        // Moves BG1 into the scroll view's first child and places it third among that child's
        // children.
        BG1.transform.SetParent(ScrollView.GetChild(0));
        BG1.transform.SetSiblingIndex(2);
    }

    void OnEnable()
    {
        ischeck = true;
        if (isstart)
        {
            // Song data is reinitialised before the reload, and the reload returns to the position
            // LeftMySong saved.
            DataManager.Instance.SongInit();
            scroller.ReloadData(LastScrollerPosition);
        }
    }

    public void LeftMySong()
    {
        if (isstart)
        {
            // The position is saved on every call after Start, whether or not the new flags still
            // need clearing.
            LastScrollerPosition = scroller.NormalizedScrollPosition;
            if (ischeck)
            {
                var songlist = DataManager.Instance.SongsList;
                for (int i = 0; i < songlist.Count; i++)
                {
                    if (songlist[i] is SongRowData)
                    {
                        SongRowData tmpSongData = songlist[i] as SongRowData;
                        // Clears the builder and then builds the key; for example, a song named
                        // "A" gives "A_IsNew". A stored 1 is reset to 0.
                        stringbuilder.Remove(0, stringbuilder.Length);
                        stringbuilder.Append(tmpSongData.SongName);
                        stringbuilder.Append("_IsNew");
                        if (PlayerPrefs.GetInt(stringbuilder.ToString()) == 1)
                        {
                            PlayerPrefs.SetInt(stringbuilder.ToString(), 0);
                        }
                    }
                }
                // After this reset, later calls in the same enabled period only save the position.
                ischeck = false;
            }
        }
        else
        {
            LastScrollerPosition = 0;
        }
    }
    public int GetNumberOfCells(EnhancedScroller scroller)
    {          
        // Every SongsList item, whatever its type, gets one cell.
        return DataManager.Instance.SongsList.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Index 0 is always 800 high, whatever its type. Other entries are 240 for songs and 70
        // for anything else, so a list of top, header, song, song sizes to 800, 70, 240, 240.
        if (dataIndex == 0) { return 800; }
        else
        {
            if (DataManager.Instance.SongsList[dataIndex] is SongRowData) { return 240; }
            else return 70;
        }
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        BaseCellView cellView;
        // Chooses the prefab by the runtime type of the item; anything that is not a header, song
        // row or top item gets the footer view.
        if (DataManager.Instance.SongsList[dataIndex] is SongHeaderData)
        {
            cellView = scroller.GetCellView(this.headerCellViewPrefab) as SongHeaderCellView;
        }
        else if (DataManager.Instance.SongsList[dataIndex] is SongRowData)
        {
            cellView = scroller.GetCellView(this.rowCellViewPrefab) as SongRowCellView;
            (cellView as SongRowCellView).cellButtonClicked = this.CellButtonDataIntegerClicked;
        }
        else if (DataManager.Instance.SongsList[dataIndex] is TopData)
        {
            cellView = scroller.GetCellView(this.TopCellViewPrefab) as SongTopCellView;
        }
        else
        {
            cellView = scroller.GetCellView(this.footerCellViewPrefab) as SongFooterCellView;
        }
        // Each view receives its own data item from the same index.
        cellView.SetData(DataManager.Instance.SongsList[dataIndex]);
        return cellView;
    }

    private void CellButtonDataIntegerClicked(SongRowData songdate, GameObject cellobj)
    {
        ClickObj = cellobj;
        _songdate = songdate;

        // A stored 0, which is also the default for a missing key, means the song is not owned, so
        // a purchase path runs; any other value starts the song at once.
        if (PlayerPrefs.GetInt(songdate.SongName) == 0)
        { //BuyType 1:HC,2:AD,3:Shards,4:Images,5:PlayerLevel

            if (songdate.BuyType == 1)
            {
                // On success the button is disabled and the whole canvas stops taking raycasts.
                // Then three chained scale tweens run: 0.93 over 0.2s, 1.03 over 0.12s and 0.99
                // over 0.06s. Only the last tween's callback reloads the list in place and
                // restores input.
                if (BuyWithDiamonds(songdate.SongName, songdate.VarInt))
                {
                    cellobj.GetComponent<SongRowCellView>().Button.GetComponent<Button>().interactable = false;
                    UICanvas.Instance.UICanvasGroup.blocksRaycasts = false;

                    ClickObj.transform.DOScale(0.93f, 0.2f).SetLoops(1, LoopType.Yoyo).SetEase(Ease.InOutSine).OnComplete(
                       () =>
                       {
                           ClickObj.transform.DOScale(1.03f, 0.12f).SetLoops(1, LoopType.Yoyo).SetEase(Ease.InOutSine).OnComplete(
                               () =>
                               {
                                   ClickObj.transform.DOScale(0.99f, 0.06f).SetLoops(1, LoopType.Yoyo).SetEase(Ease.InOutSine).OnComplete(
                                       () =>
                                       {
                                           scroller.ReloadData(scroller.NormalizedScrollPosition);
                                           cellobj.GetComponent<SongRowCellView>().Button.GetComponent<Button>().interactable = true;
                                           UICanvas.Instance.UICanvasGroup.blocksRaycasts = true;
                                       });
                               });
                       });

                }
            }
            else if (songdate.BuyType == 2)
            {
                // This only starts the video. The outcome arrives in AdFinishCallback, which uses
                // the _songdate and ClickObj saved above.
                ShowBuyVideo(AdFinishCallback);
            }
            else if (songdate.BuyType == 3)
            {
                // Same lock, animate and reload sequence as the diamond purchase.
                if (BuyWithShards(songdate.SongName, songdate.VarInt))
                {
                    cellobj.GetComponent<SongRowCellView>().Button.GetComponent<Button>().interactable = false;
                    UICanvas.Instance.UICanvasGroup.blocksRaycasts = false;

                    ClickObj.transform.DOScale(0.93f, 0.2f).SetLoops(1, LoopType.Yoyo).SetEase(Ease.InOutSine).OnComplete(
                        () =>
                        {
                            ClickObj.transform.DOScale(1.03f, 0.12f).SetLoops(1, LoopType.Yoyo).SetEase(Ease.InOutSine).OnComplete(
                                () =>
                                {
                                    ClickObj.transform.DOScale(0.99f, 0.06f).SetLoops(1, LoopType.Yoyo).SetEase(Ease.InOutSine).OnComplete(
                                        () =>
                                        {
                                            scroller.ReloadData(scroller.NormalizedScrollPosition);
                                            cellobj.GetComponent<SongRowCellView>().Button.GetComponent<Button>().interactable = true;
                                            UICanvas.Instance.UICanvasGroup.blocksRaycasts = true;
                                        });
                                });
                        });
                }
            }
            else if (songdate.BuyType == 4)
            {
                // Type 4 buys nothing here; it only calls ResetToggle on the canvas.
                UICanvas.Instance.ResetToggle();
            }
            else if (songdate.BuyType == 5)
            {
                // For type 5, VarInt is the required level. At or above it the song plays without
                // a purchase step; below it the prompt shows the required level.
                if (PlayerManager.Instance.PlayerLevel >= songdate.VarInt)
                {
                    GameManager1.Instance.SingleModeReStart(songdate.SongName);
                    PlayerPrefs.SetString("Game_LastSingleSongName", songdate.SongName);
                    // Records the song's 1-based place in SongsDic's enumeration order; for
                    // example, the third key stores "3.". SongTopCellView shows this value before
                    // the song name.
                    int position = 0;
                    foreach (var song in DataManager.Instance.SongsDic)
                    {
                        position++;
                        if (song.Key == songdate.SongName)
                        {
                            PlayerPrefs.SetString("Game_LastSingleSongCount", position.ToString() + ".");
                            break;
                        }
                    }
                }
                else
                {
                    PromptPanel.Instance.ShowPromptingframe(string.Format(Localization.Get("IDS_MESSAGE_BUG_LEVEL_NOT_ENOUGH"), songdate.VarInt.ToString()));
                }
            }
        }
        else
        {
            // Owned songs start directly, with the same last-song record as the level path.
            GameManager1.Instance.SingleModeReStart(songdate.SongName);
            PlayerPrefs.SetString("Game_LastSingleSongName", songdate.SongName);
            int position = 0;
            foreach (var song in DataManager.Instance.SongsDic)
            {
                position++;
                if (song.Key == songdate.SongName)
                {
                    PlayerPrefs.SetString("Game_LastSingleSongCount", position.ToString() + ".");
                    break;
                }
            }
        }
    }


    /// <summary>
    /// Does nothing when the video did not finish. A finished video is counted; the video that
    /// reaches the row's VarInt buys the song and runs the usual animation, while earlier videos
    /// only reload the list in place.
    /// </summary>
    private void AdFinishCallback(bool isfinish)
    {
        if (isfinish)
        {
            Debug.Log("[ExpandCollapseOnClick]ADCallBack is Finish!");            
            if (CountBuyVideo(_songdate.SongName, _songdate.VarInt))
            {
                ClickObj.GetComponent<SongRowCellView>().Button.GetComponent<Button>().interactable = false;
                UICanvas.Instance.UICanvasGroup.blocksRaycasts = false;

                ClickObj.transform.DOScale(0.93f, 0.2f).SetLoops(1, LoopType.Yoyo).SetEase(Ease.InOutSine).OnComplete(
                    () =>
                    {
                        ClickObj.transform.DOScale(1.03f, 0.12f).SetLoops(1, LoopType.Yoyo).SetEase(Ease.InOutSine).OnComplete(
                            () =>
                            {
                                ClickObj.transform.DOScale(0.99f, 0.06f).SetLoops(1, LoopType.Yoyo).SetEase(Ease.InOutSine).OnComplete(
                                    () =>
                                    {
                                        scroller.ReloadData(scroller.NormalizedScrollPosition);
                                        ClickObj.GetComponent<SongRowCellView>().Button.GetComponent<Button>().interactable = true;
                                        UICanvas.Instance.UICanvasGroup.blocksRaycasts = true;
                                    });
                            });
                    });
            }
            else
            {
                scroller.ReloadData(scroller.NormalizedScrollPosition);
            }
        }
    }

    // The purchase steps the song list and the store's rows share.

    /// <summary>Buys the song for price diamonds when the player has them (true), else shows the not-enough prompt.</summary>
    public static bool BuyWithDiamonds(string songName, int price)
    {
        int mydiamond = PlayerPrefs.GetInt("Diamond");
        if (price <= mydiamond)
        {
            // The affordability check uses the row's price, but the amount deducted is
            // read from SongStoreDict by song name.
            mydiamond -= DataManager.Instance.SongStoreList.SongStoreDict[songName].varInt;
            // The balance lives in PlayerPrefs, and the diamond label is updated directly from the
            // new value.
            PlayerPrefs.SetInt("Diamond", mydiamond);
            UICanvas.Instance.DiamondText.text = mydiamond.ToString();
            Bought(songName);
            return true;
        }
        PromptPanel.Instance.ShowPromptingframe(Localization.Get("IDS_MESSAGE_BUG_HC_NOT_ENOUGH"));
        return false;
    }

    /// <summary>Buys the song for price shards when the player has them (true), else shows "No Shards!".</summary>
    public static bool BuyWithShards(string songName, int price)
    {
        int myshards = PlayerPrefs.GetInt("Shards");
        if (price <= myshards)
        {
            // Shards are deducted through the canvas, which is given the negative price.
            UICanvas.Instance.OnShardsChange(-price);
            Bought(songName);
            return true;
        }
        PromptPanel.Instance.ShowPromptingframe("No Shards!");
        return false;
    }

    /// <summary>Shows a rewarded video towards a song, calling back when it ends.</summary>
    public static void ShowBuyVideo(CommonDelegate.DelegateVoid_Bool callback)
    {
        if (MopubADManager.Instance.isShowRewardedVideo)
        {
            MopubADManager.Instance.showADtype = MopubADManager.ShowADType.BuySong;
            MopubADManager.Instance.ShowRewardedVideo(callback);
        }
        else
        {
            // When no video is ready, a new one is requested and a failure prompt is shown; the
            // callback is not called in that case.
            MopubADManager.Instance.ReqeustRewardedVideo();
            PromptPanel.Instance.ShowPromptingframe(Localization.Get("IDS_MESSAGE_REWARDED_VIDEO_FAIL"));
        }
    }

    /// <summary>Adds a watched video to "&lt;songName&gt;_ADcount"; the song is bought (true) on the video that makes count.</summary>
    public static bool CountBuyVideo(string songName, int count)
    {
        int index = PlayerPrefs.GetInt(songName + "_ADcount",0);
        index += 1;
        PlayerPrefs.SetInt(songName + "_ADcount", index);
        // The test is for equality, so with a count of 3 the first two videos return false and the
        // third buys the song.
        if (index == count)
        {
            Bought(songName);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Shared last step of every purchase path: it logs a "_songBuy" analytics event with the song
    /// name joined to the device info by "_", then hands the song to AudioManager.BuyMusic.
    /// </summary>
    static void Bought(string songName)
    {
        Dictionary<string, object> value = new Dictionary<string, object>();
        value.Add("SongName", songName + "_" + Umeng.Analytics.GetDeviceInfo());
        AnalyticsWrapper.Instance.LogEvent("_songBuy", value);
        AudioManager.Instance.BuyMusic(songName);
    }
}
