/*
 * Renders one song row in the scroller. SetData casts the data to SongRowData and chooses a locked
 * or unlocked layout from the ownership flag stored in PlayerPrefs under the song name. For locked
 * songs it shows a cost badge chosen by BuyType. Unlocked rows show the best score, a star or
 * crown rating through Displaylevel, and a BM icon through DisplayBM. A click passes the row data
 * and this cell's GameObject to cellButtonClicked.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using System.Text;
using UnityEngine.Events;

public class SongRowCellView : BaseCellView
{
    /// <summary>
    /// The same object as the inherited cellData, kept already cast to SongRowData.
    /// </summary>
    private SongRowData _data;
    [SerializeField]
    public GameObject LockPanel;
    [SerializeField]
    public GameObject UnLockPanel;
    [SerializeField]
    public Text NumberText;
    [SerializeField]
    public Text BuyText;
    [SerializeField]
    public Text SongTypeText;
    [SerializeField]
    public GameObject Button;
    [SerializeField]
    public Text SongNameText;
    [SerializeField]
    public Text songstage;
    [SerializeField]
    public Text SongNameMiddleText;
    [SerializeField]
    public Text songscore;
    [SerializeField]
    public GameObject TypePanel;
    [SerializeField]
    public GameObject DiamondPerfab;
    [SerializeField]
    public GameObject PlayPerfab;
    [SerializeField]
    public GameObject ADPerfab;
    [SerializeField]
    public GameObject shardsPerfab;
    [SerializeField]
    public GameObject levelPerfab;
    /// <summary>
    /// DisplayBM switches the BM icons under this panel: every child except the last is hidden
    /// before one icon is shown.
    /// </summary>
    [SerializeField]
    public GameObject BMPanel;
    [SerializeField]
    public GameObject BMerfab_di1;
    [SerializeField]
    public GameObject BMerfab_di2;
    [SerializeField]
    public GameObject BMerfab_di3;
    [SerializeField]
    public GameObject BMerfab_di4;
    [SerializeField]
    public GameObject BMerfab_di_Disable;
    [SerializeField]
    public GameObject StarGroup;
    [SerializeField]
    public GameObject CrownGroup;
    [SerializeField]
    public GameObject Star1;
    [SerializeField]
    public GameObject StarGray1;
    [SerializeField]
    public GameObject Star2;
    [SerializeField]
    public GameObject StarGray2;
    [SerializeField]
    public GameObject Star3;
    [SerializeField]
    public GameObject StarGray3;
    [SerializeField]
    public GameObject Crown1;
    [SerializeField]
    public GameObject CrownGray1;
    [SerializeField]
    public GameObject Crown2;
    [SerializeField]
    public GameObject CrownGray2;
    [SerializeField]
    public GameObject Crown3;
    [SerializeField]
    public GameObject CrownGray3;
    [SerializeField]
    public GameObject NewSong;
    private StringBuilder stringbuilder = new StringBuilder();

    public override void SetData(songbasedata data)
    {
        base.SetData(data);
 
        // Data that is not a SongRowData becomes null here, and the field accesses below then
        // throw.
        _data = data as SongRowData;

        // The badge starts on and is turned off when "<SongName>_IsNew" is 0 or missing. That key
        // is separate from the balls' lowercase "_isNew" keys, because PlayerPrefs keys are
        // case-sensitive.
        NewSong.SetActive(true);
        if (PlayerPrefs.GetInt(_data.SongName + "_IsNew")==0) {
            NewSong.SetActive(false);
        }
        NumberText.text = _data.Ord.ToString();

        // Only spaces are replaced, so "My Song" becomes the key "IDS_MY_SONG".
        string songKey = _data.SongName.ToUpper().Replace(" ", "_");
        string musicName = EvroLio.Localization.Get("IDS_" + songKey);

        // A flag of 0, or no key, means not owned. Cells can be reused for other rows, so every
        // badge is hidden first and each branch then turns on at most one.
        if (PlayerPrefs.GetInt(_data.SongName) == 0) //判断之前是否有买下
        {
            LockPanel.SetActive(true);
            UnLockPanel.SetActive(false);
            PlayPerfab.SetActive(false);
            DiamondPerfab.SetActive(false);
            ADPerfab.SetActive(false);
            shardsPerfab.SetActive(false);
            levelPerfab.SetActive(false);
            // A free-by-default song shows the play badge and unlock text, with its name in the
            // top slot.
            if (_data.BuyType == 4)
            { //默认免费关卡
                DisplayBM(_data.Bm, false);
                BuyText.text = string.Empty;
                PlayPerfab.SetActive(true);
                SongTypeText.gameObject.SetActive(true);
                SongTypeText.text = EvroLio.Localization.Get("IDS_MESSAGE_SONGS_UNLOCK");
                SongNameText.text = musicName;
                SongNameMiddleText.text = string.Empty;
            }
            else if (_data.BuyType == 1)
            {
                // Diamond cost: the price is VarInt, and the name moves to the middle slot.
                DisplayBM(_data.Bm, false);
                BuyText.text = _data.VarInt.ToString();
                DiamondPerfab.SetActive(true);
                SongTypeText.gameObject.SetActive(false);
                SongNameMiddleText.text = musicName;
                SongNameText.text = string.Empty;
            }
            else if (_data.BuyType == 2)
            {
                // Ad unlock shows ads watched over ads required from "<SongName>_ADcount". For
                // example, 2 of 5 shows "2/5".
                DisplayBM(_data.Bm, false);
                BuyText.text =
                    PlayerPrefs.GetInt(_data.SongName + "_ADcount", 0).ToString()
                        + "/" + _data.VarInt.ToString();
                ADPerfab.SetActive(true);
                SongTypeText.gameObject.SetActive(false);
                SongNameMiddleText.text = musicName;
                SongNameText.text = string.Empty;
            }
            else if (_data.BuyType == 3)
            {
                // Shard cost: the price is VarInt.
                DisplayBM(_data.Bm, false);
                BuyText.text = _data.VarInt.ToString();
                shardsPerfab.SetActive(true);
                SongTypeText.gameObject.SetActive(false);
                SongNameMiddleText.text = musicName;
                SongNameText.text = string.Empty;
            }
            else if (_data.BuyType == 5)//等级解锁
            {
                // The song stays locked with the level badge while VarInt is above the player's
                // level. For example, VarInt 10 at level 8 stays locked. At level 10 it is shown
                // as playable even though its ownership flag is still 0.
                if (_data.VarInt > PlayerManager.Instance.PlayerLevel)
                {
                    DisplayBM(_data.Bm, false);
                    BuyText.text = string.Empty;
                    levelPerfab.SetActive(true);
                    SongTypeText.gameObject.SetActive(false);
                    SongNameMiddleText.text = musicName;
                    SongNameText.text = string.Empty;
                }
                else
                {
                    // All badges were already hidden above, so only the unlocked layout becomes
                    // visible here.
                    DisplayBM(_data.Bm, true);
                    SongNameText.text = musicName;
                    LockPanel.SetActive(false);
                    UnLockPanel.SetActive(true);
                    string bestSt = EvroLio.Localization.Get("IDS_MESSAGE_GUEST_SIGN_BEST");
                    songscore.text = bestSt + _data.HighScore.ToString();
                    Displaylevel(_data.HighStage);
                }

            }
            else//免费解锁
            {
                // Any other BuyType shows no cost badge, with the name in the top slot.
                DisplayBM(_data.Bm, false);
                BuyText.text = string.Empty;
                SongTypeText.gameObject.SetActive(false);
                SongNameText.text = musicName;
                SongNameMiddleText.text = string.Empty;
            }
        }
        else //已经可以玩
        {
            // Owned songs show the best score and rating, whatever their BuyType.
            DisplayBM(_data.Bm, true);
            SongNameText.text = musicName;
            LockPanel.SetActive(false);
            UnLockPanel.SetActive(true);
            string bestSt = EvroLio.Localization.Get("IDS_MESSAGE_GUEST_SIGN_BEST");
            songscore.text = bestSt + _data.HighScore.ToString();

            Displaylevel(_data.HighStage);
        }
    }

    /// <summary>
    /// Hides every star and crown first. Levels 0–3 show the star group and levels 4–6 the crown
    /// group, each starting all gray. The first (level) stars, or the first (level−3) crowns, are
    /// then lit. For example, 5 lights crowns 1 and 2 and leaves crown 3 gray. Values outside 0–6
    /// leave both groups hidden.
    /// </summary>
    public void Displaylevel(int level)
    {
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

        //星星
        if (level == 0 || level == 1 || level == 2 || level == 3)
        {
            StarGroup.SetActive(true);
            StarGray1.SetActive(true);
            StarGray2.SetActive(true);
            StarGray3.SetActive(true);
        }
        else if (level == 4 || level == 5 || level == 6)
        {
            CrownGroup.SetActive(true);
            CrownGray1.SetActive(true);
            CrownGray2.SetActive(true);
            CrownGray3.SetActive(true);
        }
        if (level == 1)
        {
            Star1.SetActive(true);
            StarGray1.SetActive(false);
        }
        if (level == 2)
        {
            Star1.SetActive(true);
            StarGray1.SetActive(false);
            Star2.SetActive(true);
            StarGray2.SetActive(false);
        }
        if (level == 3)
        {
            Star1.SetActive(true);
            StarGray1.SetActive(false);
            Star2.SetActive(true);
            StarGray2.SetActive(false);
            Star3.SetActive(true);
            StarGray3.SetActive(false);
        }
        if (level == 4)
        {
            Crown1.SetActive(true);
            CrownGray1.SetActive(false);
        }
        if (level == 5)
        {
            Crown1.SetActive(true);
            CrownGray1.SetActive(false);
            Crown2.SetActive(true);
            CrownGray2.SetActive(false);
        }
        if (level == 6)
        {
            Crown1.SetActive(true);
            CrownGray1.SetActive(false);
            Crown2.SetActive(true);
            CrownGray2.SetActive(false);
            Crown3.SetActive(true);
            CrownGray3.SetActive(false);
        }


    }
    /// <summary>
    /// The loop stops before the last child, so the panel's final child is never changed here. For
    /// an owned song, "di1" to "di4" pick the matching icon and any other value falls back to di4.
    /// For a locked song, the disabled icon is shown whatever di is.
    /// </summary>
    public void DisplayBM(string di, bool IshaveSong)
    {
        if (IshaveSong)
        {
            int childs = BMPanel.transform.childCount;
            for (int i = 0; i < childs - 1; i++)
            {
                BMPanel.transform.GetChild(i).gameObject.SetActive(false);
            }
            if (di == "di1")
            {
                BMerfab_di1.SetActive(true);
            }
            else if (di == "di2")
            {
                BMerfab_di2.SetActive(true);
            }
            else if (di == "di3")
            {
                BMerfab_di3.SetActive(true);
            }
            else if (di == "di4")
            {
                BMerfab_di4.SetActive(true);
            }
            else
            {
                BMerfab_di4.SetActive(true);

            }
        }
        else
        {
            int childs = BMPanel.transform.childCount;
            for (int i = 0; i < childs - 1; i++)
            {
                BMPanel.transform.GetChild(i).gameObject.SetActive(false);
            }
            BMerfab_di_Disable.SetActive(true);

        }


    }

    /// <summary>
    /// The base method does nothing. The row data and this cell's GameObject are forwarded only
    /// when a delegate has been assigned, so an unassigned cell ignores clicks.
    /// </summary>
    public override void CellButton_OnClick()
    {
        base.CellButton_OnClick();
        if (cellButtonClicked != null)
        {
            cellButtonClicked(_data, this.gameObject);
        }

    }
}
