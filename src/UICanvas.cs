/*
 * Singleton main-menu controller that switches which tab panel (songs, my songs, buy songs, balls)
 * is visible. It records the open tab in _index, so a repeated call with the same index does
 * nothing. It turns ball movement off through Movemanager while a tab is open and back on when the
 * menu closes, and it shrinks the iOS or Android "new" badges as tabs are opened. At Awake it
 * unlocks ball avatars from the saved high score and the player level. It keeps the saved diamond
 * and shard counts in PlayerPrefs and pulses their labels on each change.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class UICanvas : Singleton<UICanvas>
{

    /// <summary>
    /// Id of the open tab. Each Open* method and CloseMainUI compares against it and returns early
    /// on a match. It defaults to 0, so a first call with index 0 is ignored.
    /// </summary>
    public int _index;

    /// <summary>
    /// Paired iOS/Android toggles. The platform checks use the iOS one on iPhone and on any
    /// platform that is neither iPhone nor Android.
    /// </summary>
    public UnityEngine.UI.Toggle Close_IOS;
    public UnityEngine.UI.Toggle Close_Android;
    public UnityEngine.UI.Toggle Mysong_IOS;
    public UnityEngine.UI.Toggle Mysong_Android;
    public UnityEngine.UI.Toggle Song_IOS;
    public UnityEngine.UI.Toggle Song_Android;

    public Toggle BuySong;
    public Toggle MySong;
    public GameObject UIBottom;
    public GameObject UIMain;
    public GameObject UISong;
    public GameObject UIBuySong;
    public GameObject UIMySong;
    public GameObject UIBall;
    public GameObject UIShards;

    public Transform UIShardsPosition;
    public Transform UIShardsPositionEND;

    public BallScrollView1 ballScrollView1;

    public GameObject IOS_Buttons;
    public GameObject Android_Buttons;

    public frame8.ScrollRectItemsAdapter.Buysong.ScrollerControllerNew scroller;

    public MyScrollerController MyScroller;

    public SongScrollerController SongScroller;
    public EndlessScrollerController EndlessScroller;

    public GameObject Hightest;
    public GameObject Move;
    public GameObject Unlock;

    /// <summary>
    /// When true, the next OpenBuySong refreshes the buy-song scroller (if it has initialised) and
    /// clears this flag.
    /// </summary>
    public bool UnlockEndlesssong;
    public bool showUIFirst = true;

    public GameObject BackMainPanel;

    /// <summary>
    /// Badge objects are shown or hidden by scale, and each has a label holding its new-item count.
    /// </summary>
    public GameObject NewSongs_IOS;
    public Text NewSongsText_IOS;
    public GameObject NewBalls_IOS;
    public Text NewBallsText_IOS;


    public GameObject NewSongs_Android;
    public Text NewSongsText_Android;
    public GameObject NewBalls_Android;
    public Text NewBallsText_Android;

    public CanvasGroup UICanvasGroup;

    public UILevelUpPanel UILevelUpPanel;
    public Text DiamondText;
    public Text ShardsText;
    /// <summary>
    /// Copies of the saved values; each change call rereads them from PlayerPrefs first.
    /// </summary>
    int Shards;
    public int Diamond;
    public UITopPanel UITopPanel;
    void Awake()
    {
        // Runs in Awake, so unlock flags are written before this object's Start.
        PreInitBall();
    }
    void Start()
    {
        // A zero delta only reads the saved shards into the label, without a pulse.
        OnShardsChange(0);
        // The Android button set is shown on every platform, and the iOS set is hidden.
        IOS_Buttons.SetActive(false);
        Android_Buttons.SetActive(true);
        // A nonzero config value selects the song toggle at launch, with the same platform choice
        // as SinglemodeBack.
        if (Singleton<Preboot>.Instance.GlobalConfigDict["start_app_show_UI"].intValue != 0)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Song_IOS.isOn = true;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                Song_Android.isOn = true;
            }
            else
            {
                Song_IOS.isOn = true;
            }
        }
    }
    public void DisplayShards()
    {
    }
    public void DisappareShards()
    {
    }
    public void PreInitBall()
    {
        // Walks the ball list. Type 2 unlocks when the saved HighestScore reaches var, and type 4
        // unlocks when PlayerLevel reaches var. An unlock writes 1 under the ball's prefab name.
        for (int i = 0; i < Singleton<DataManager>.Instance.BallAvatarSortList.Count; i++)
        {
            if (Singleton<DataManager>.Instance.BallAvatarSortList[i].type == 2)
            {
                int highestDistance = PlayerPrefs.GetInt("HighestScore", 0);

                // Only a flag still at 0 (or missing, since GetInt then returns 0) is written.
                // Example: var 500, HighestScore 620, flag 0 → the flag becomes 1.
                if (highestDistance >= Singleton<DataManager>.Instance.BallAvatarSortList[i].var && PlayerPrefs.GetInt(Singleton<DataManager>.Instance.BallAvatarSortList[i].prefabsBallName) == 0)
                {
                    PlayerPrefs.SetInt(Singleton<DataManager>.Instance.BallAvatarSortList[i].prefabsBallName, 1);
                }

            }
            if (Singleton<DataManager>.Instance.BallAvatarSortList[i].type == 4)
            {
                if (Singleton<PlayerManager>.Instance.PlayerLevel >= Singleton<DataManager>.Instance.BallAvatarSortList[i].var && PlayerPrefs.GetInt(Singleton<DataManager>.Instance.BallAvatarSortList[i].prefabsBallName) == 0)
                {
                    PlayerPrefs.SetInt(Singleton<DataManager>.Instance.BallAvatarSortList[i].prefabsBallName, 1);
                }
            }
        }
    }

    void Update()
    {

    }
    /// <summary>
    /// New song Count UI Anim
    /// </summary>
    public void NewSongCountAnim(int newsongscount)
    {


        // A zero count sets the label and grows the badge to full scale in 0.3s. Otherwise the
        // badge shrinks to 0.6 over 0.15s, the label changes at that point, and the badge springs
        // back to 1 in 0.08s.
        if (newsongscount == 0)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                NewSongsText_Android.text = newsongscount.ToString();
                NewSongs_Android.transform.DOScale(1, 0.3f);
            }
            else
            {
                NewSongsText_IOS.text = newsongscount.ToString();
                NewSongs_IOS.transform.DOScale(1, 0.3f);
            }

        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                NewSongs_Android.transform.DOScale(0.6f, 0.15f).OnComplete(() =>
                {
                    NewSongsText_Android.text = newsongscount.ToString();
                    NewSongs_Android.transform.DOScale(1, 0.08f).OnComplete(() =>
                    {
                    });
                });
            }
            else
            {
                NewSongs_IOS.transform.DOScale(0.6f, 0.15f).OnComplete(() =>
                {
                    NewSongsText_IOS.text = newsongscount.ToString();
                    NewSongs_IOS.transform.DOScale(1, 0.08f).OnComplete(() =>
                    {
                    });
                });
            }
        }


    }

    public void OpenBallBuy(int index)
    {
        // The same index as the open tab means nothing happens.
        if (_index != index)
        {

            UITopPanel.DisPlayMain();
            UITopPanel.LevelButton.interactable = true;
            Singleton<UILevelPanel>.Instance.DisapparedButton();
            SongScroller.LeftMySong();
            UIMain.SetActive(true);

            _index = index;
            UISong.SetActive(false);
            UIBall.SetActive(true);
            UIMySong.SetActive(false);
            UIBuySong.SetActive(false);

            Hightest.SetActive(false);
            // Ball movement stays off while a menu tab is open; CloseMainUI and SinglemodeStart
            // turn it back on.
            Move.GetComponent<Movemanager>().moveable = false;

            if (Application.platform == RuntimePlatform.Android)
            {
                if (PlayerPrefs.GetInt("NewBallsCount", 0) != 0)
                {
                    // Skipped while the badge transform is already tweening, so repeated opens
                    // don't stack shrinks. The saved count is cleared only when the 0.3s shrink
                    // finishes.
                    if (!DOTween.IsTweening(NewBalls_Android.transform))
                    {
                        NewBalls_Android.transform.DOScale(0, 0.3f).OnComplete(() =>
                        {
                            PlayerPrefs.SetInt("NewBallsCount", 0);
                        });
                    }
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("NewBallsCount", 0) != 0)
                {
                    if (!DOTween.IsTweening(NewBalls_IOS.transform))
                    {
                        NewBalls_IOS.transform.DOScale(0, 0.3f).OnComplete(() =>
                        {
                            PlayerPrefs.SetInt("NewBallsCount", 0);
                        });
                    }
                }
            }
        }
    }
    /// <summary>
    /// Unlike OpenBallBuy and OpenSongs, this leaves the top panel and its level button untouched.
    /// It leaves the ball view and fills the my-song list.
    /// </summary>
    public void OpenMySong(int index)
    {
        if (_index != index)
        {
            Singleton<UILevelPanel>.Instance.DisapparedButton();
            ballScrollView1.OnleftBuyBall();
            UIMain.SetActive(true);
            _index = index;
            UIBall.SetActive(false);
            UIMySong.SetActive(true);
            UIBuySong.SetActive(false);
            MyScroller.AddMySong();
            Hightest.SetActive(false);
            Move.GetComponent<Movemanager>().moveable = false;

            if (Application.platform == RuntimePlatform.Android)
            {

                if (PlayerPrefs.GetInt("NewSongsCount", 0) != 0)
                {
                    // The saved new-song count is cleared right away, before the 0.3s shrink
                    // starts.
                    if (!DOTween.IsTweening(NewSongs_Android))
                    {
                        PlayerPrefs.SetInt("NewSongsCount", 0);
                        NewSongs_Android.transform.DOScale(0, 0.3f);
                    }
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("NewSongsCount", 0) != 0)
                {
                    if (!DOTween.IsTweening(NewSongs_IOS))
                    {
                        PlayerPrefs.SetInt("NewSongsCount", 0);
                        NewSongs_IOS.transform.DOScale(0, 0.3f);
                    }
                }
            }

        }

    }
    /// <summary>
    /// Shows the song tab and hides the ball and buy-song panels; the my-song panel is not touched
    /// here.
    /// </summary>
    public void OpenSongs(int index)
    {
        if (_index != index)
        {

            UITopPanel.DisPlayMain();
            Singleton<UILevelPanel>.Instance.DisapparedButton();
            UITopPanel.LevelButton.interactable = true;
            UIMain.SetActive(true);
            _index = index;
            UIBall.SetActive(false);
            UISong.SetActive(true);
            UIBuySong.SetActive(false);
            Hightest.SetActive(false);
            Move.GetComponent<Movemanager>().moveable = false;

            if (Application.platform == RuntimePlatform.Android)
            {
                if (PlayerPrefs.GetInt("NewSongsCount", 0) != 0)
                {
                    if (!DOTween.IsTweening(NewSongs_Android))
                    {
                        PlayerPrefs.SetInt("NewSongsCount", 0);
                        NewSongs_Android.transform.DOScale(0, 0.3f);
                    }
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("NewSongsCount", 0) != 0)
                {
                    if (!DOTween.IsTweening(NewSongs_IOS))
                    {
                        PlayerPrefs.SetInt("NewSongsCount", 0);
                        NewSongs_IOS.transform.DOScale(0, 0.3f);
                    }
                }
            }
        }
    }
    public void RefreshBuySong()
    {
        // Asks the buy-song scroller to recount its items.
        scroller.OnItemCountChangeRequested();
    }
    public void OpenBuySong(int index)
    {
        if (_index != index)
        {
            Singleton<UILevelPanel>.Instance.DisapparedButton();
            ballScrollView1.OnleftBuyBall();
            MyScroller.LeftMySong();

            // Both branches show the same panels. The unlock branch also refreshes the scroller
            // (only once it has initialised) and resets the flag, so one unlock causes one
            // refresh.
            if (UnlockEndlesssong == false)
            {
                UIMain.SetActive(true);
                _index = index;
                UIBall.SetActive(false);
                UIMySong.SetActive(false);
                UIBuySong.SetActive(true);

                Hightest.SetActive(false);

                Move.GetComponent<Movemanager>().moveable = false;
            }
            else
            {
                if (scroller.isinit)
                {
                    scroller.OnItemCountChangeRequested();
                }
                UnlockEndlesssong = false;
                UIMain.SetActive(true);
                _index = index;
                UIBall.SetActive(false);
                UIMySong.SetActive(false);
                UIBuySong.SetActive(true);

                Hightest.SetActive(false);
                Move.GetComponent<Movemanager>().moveable = false;
            }

        }

    }
    public void OpenMainUI()
    {

    }
    /// <summary>
    /// Hides every tab panel and the main UI, shows Hightest, re-enables ball movement and calls
    /// DisPlayButton(false) on the level panel.
    /// </summary>
    public void CloseMainUI(int index)
    {
        if (_index != index)
        {
            ballScrollView1.OnleftBuyBall();
            _index = index;
            UIMySong.SetActive(false);
            UIBuySong.SetActive(false);
            UIBall.SetActive(false);
            UISong.SetActive(false);
            SongScroller.LeftMySong();
            UIMain.SetActive(false);

            Hightest.SetActive(true);

            Move.GetComponent<Movemanager>().moveable = true;

            Singleton<UILevelPanel>.Instance.DisPlayButton(false);

        }
    }
    /// <summary>
    /// Unlike CloseMainUI, this neither checks nor updates _index, and it leaves UIMain, UIBall and
    /// UIBuySong as they are.
    /// </summary>
    public void SinglemodeStart()
    {

        UIMySong.SetActive(false);
        UISong.SetActive(false);
        MyScroller.LeftMySong();
        Move.GetComponent<Movemanager>().moveable = true;
        Singleton<UILevelPanel>.Instance.DisPlayButton(false);
    }
    /// <summary>
    /// Same platform choice as Start: iPhone and any non-Android platform use the iOS toggle.
    /// </summary>
    public void SinglemodeBack()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Song_IOS.isOn = true;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            Song_Android.isOn = true;
        }
        else
        {
            Song_IOS.isOn = true;
        }
    }
    /// <summary>
    /// Switches on the close toggle for the platform, using the same platform rule.
    /// </summary>
    public void ResetToggle()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Close_IOS.isOn = true;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            Close_Android.isOn = true;
        }
        else
        {
            Close_IOS.isOn = true;
        }

    }
    /// <summary>
    /// Adds delta to the saved diamond count and saves it at once. The label only changes at the peak
    /// of the pulse, about 0.2s later. A zero delta changes nothing, not even the label.
    /// </summary>
    public void OnDiamondChange(int delta)
    {
        Diamond = PlayerPrefs.GetInt("Diamond");
        // Both branches start from the value just read, so the zero branch only reads it again.
        if (delta == 0)
        {
            Diamond = PlayerPrefs.GetInt("Diamond");
        }
        else
        {
            Diamond = Diamond + delta;
            PlayerPrefs.SetInt("Diamond", Diamond);
            // The font size grows to 85 over 0.2s, the label is updated at the peak, and then it
            // shrinks to 70 over 0.2s. Diamond is read inside the callback, so a second change
            // within that window makes the label show the later total.
            DOTween.To(() => DiamondText.fontSize, x => DiamondText.fontSize = x, 85, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                DiamondText.text = Diamond.ToString();
                DOTween.To(() => DiamondText.fontSize, x => DiamondText.fontSize = x, 70, 0.2f).SetEase(Ease.Linear);
            });
        }
    }
    /// <summary>
    /// Same pattern as OnDiamondChange, except that a zero delta also refreshes the label. Example:
    /// saved 12, delta 3 → stores 15, and the label reads 15 after the pulse.
    /// </summary>
    public void OnShardsChange(int delta)
    {

        Shards = PlayerPrefs.GetInt("Shards");
        if (delta == 0)
        {
            Shards = PlayerPrefs.GetInt("Shards");
            ShardsText.text = Shards.ToString();
        }
        else
        {
            // Reads the saved value again instead of using Shards; the result is the same.
            Shards = PlayerPrefs.GetInt("Shards") + delta;
            PlayerPrefs.SetInt("Shards", Shards);

            // Same 85 → 70 font-size pulse as the diamond label, with the text set at the peak.
            DOTween.To(() => ShardsText.fontSize, x => ShardsText.fontSize = x, 85, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                ShardsText.text = Shards.ToString();
                DOTween.To(() => ShardsText.fontSize, x => ShardsText.fontSize = x, 70, 0.2f).SetEase(Ease.Linear);
            });
        }
    }
    public void DisplayLeaderboard1()
    {

    }
}
