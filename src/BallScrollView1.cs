/*
 * Builds the ball-avatar picker once and re-syncs its selection, "new" badges and lock visuals
 * each time it is shown. Awake creates one BallCell per entry of DataManager's BallAvatarSortList,
 * in list order, under view. It fills each cell from its entry, puts every toggle in the shared
 * toggleGroup and indexes the cell by prefab name in BallCellDic. OnEnable and RefreshLock later
 * work only from that dictionary. Ownership lives in PlayerPrefs: an int of 1 stored under a
 * ball's prefab name means that ball is unlocked.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class BallScrollView1 : Singleton<BallScrollView1>
{
    [SerializeField] public GameObject Ballcell;
    [SerializeField] public Transform view;
    [SerializeField] public ToggleGroup toggleGroup;
    private bool ischeck = false;

    public List<BallCell> BallCellList = new List<BallCell>();

    /// <summary>
    /// Keyed by prefabsBallName. Dictionary.Add throws on a duplicate key, so prefab names in
    /// BallAvatarSortList must be unique or Awake stops partway through.
    /// </summary>
    public Dictionary<string, BallCell> BallCellDic = new Dictionary<string, BallCell>();

    private StringBuilder stringbuilder = new StringBuilder();

    private void Awake()
    {
        for (int i = 0; i < Singleton<DataManager>.Instance.BallAvatarSortList.Count; i++)
        {
            // Passing view as the parent places the new cell under the list container, so the
            // on-screen order follows BallAvatarSortList.
            GameObject cellObject = GameObject.Instantiate(Ballcell, view);
            BallCell cs = cellObject.GetComponent<BallCell>();
            BallCellDic.Add(Singleton<DataManager>.Instance.BallAvatarSortList[i].prefabsBallName, cs);
            // The loaded asset is cast with "as", so an asset that is missing or not a GameObject
            // gives null here, and the Instantiate on the next line then fails.
            GameObject icon = Singleton<DataManager>.Instance.LoadAsset_ballavatar(
                Singleton<DataManager>.Instance.BallAvatarSortList[i].iconBallName) as GameObject;
            GameObject.Instantiate(icon, cs.Ballimage);
            // Sharing one ToggleGroup keeps at most one ball toggled on, so turning one cell on
            // turns the others off.
            cs.toggle.group = toggleGroup;
            cs.BallID = Singleton<DataManager>.Instance.BallAvatarSortList[i].ballID;
            cs.BallName =
                Singleton<DataManager>.Instance.BallAvatarSortList[i].prefabsBallName;
            cs.BuyVar = Singleton<DataManager>.Instance.BallAvatarSortList[i].var;
            cs.IconBallName =
                Singleton<DataManager>.Instance.BallAvatarSortList[i].iconBallName;

            // Maps the type code to an unlock kind. 0 is a default ball that is never locked.
            // Codes 1 to 4 (diamond, score, AD, level) are unlocked only when PlayerPrefs holds 1
            // under the prefab name. Any other code leaves unlockBallType and the lock object as
            // the prefab has them.
            if (Singleton<DataManager>.Instance.BallAvatarSortList[i].type == 0)
            {
                cs.unlockBallType = BallCell.UnlockBallType.defaults;
                cs.BallLock.SetActive(false);
            }
            else if (Singleton<DataManager>.Instance.BallAvatarSortList[i].type == 1)
            {
                cs.unlockBallType = BallCell.UnlockBallType.dimond;
                if (PlayerPrefs.GetInt(Singleton<DataManager>.Instance.BallAvatarSortList[i].prefabsBallName
                    , 0) == 1)
                {
                    cs.BallLock.SetActive(false);
                }
                else
                {
                    cs.BallLock.SetActive(true);
                }
            }
            else if (Singleton<DataManager>.Instance.BallAvatarSortList[i].type == 2)
            {
                cs.unlockBallType = BallCell.UnlockBallType.Scroe;
                if (PlayerPrefs.GetInt(Singleton<DataManager>.Instance.BallAvatarSortList[i].prefabsBallName
                    , 0) == 1)
                {
                    cs.BallLock.SetActive(false);
                }
                else
                {
                    cs.BallLock.SetActive(true);
                }
            }
            else if (Singleton<DataManager>.Instance.BallAvatarSortList[i].type == 3)
            {
                cs.unlockBallType = BallCell.UnlockBallType.AD;
                if (PlayerPrefs.GetInt(Singleton<DataManager>.Instance.BallAvatarSortList[i].prefabsBallName
                    , 0) == 1)
                {
                    cs.BallLock.SetActive(false);
                }
                else
                {
                    cs.BallLock.SetActive(true);
                }
            }
            else if (Singleton<DataManager>.Instance.BallAvatarSortList[i].type == 4)
            {
                cs.unlockBallType = BallCell.UnlockBallType.Level;
                if (PlayerPrefs.GetInt(Singleton<DataManager>.Instance.BallAvatarSortList[i].prefabsBallName
                    , 0) == 1)
                {
                    cs.BallLock.SetActive(false);
                }
                else
                {
                    cs.BallLock.SetActive(true);
                }
            }

            // Falls back to the global config's "default_ball_id" when no ball has been picked
            // yet, so the default ball starts selected.
            int BallID = PlayerPrefs.GetInt("PlayerBallID", Singleton<Preboot>.Instance.GlobalConfigDict["default_ball_id"].intValue); //选中球ID
            if (BallID == Singleton<DataManager>.Instance.BallAvatarSortList[i].ballID)
            {
                cs.toggle.isOn = true;
            }
            else
            {
                cs.toggle.isOn = false;
            }
        }

    }

    /// <summary>
    /// Unity runs Awake before the first OnEnable, so BallCellDic is already filled here. This runs
    /// again every time the view is re-enabled, which picks up purchases or selections made while
    /// it was hidden.
    /// </summary>
    private void OnEnable()
    {
        foreach (KeyValuePair<string, BallCell> item in BallCellDic)
        {
            int BallID = PlayerPrefs.GetInt("PlayerBallID", Singleton<Preboot>.Instance.GlobalConfigDict["default_ball_id"].intValue); //选中球ID
            if (BallID == item.Value.BallID) //判断该球为选中球
            {
                item.Value.toggle.isOn = true;
            }
            else
            {
                item.Value.toggle.isOn = false;
            }

            // For an owned score-unlocked ball, a "<name>_isNew" value of 0 (or no key) means the
            // player has not yet seen it unlocked. The badge is shown once and the flag is set to
            // 1, so the next enable hides it.
            if (item.Value.unlockBallType == BallCell.UnlockBallType.Scroe &&
                PlayerPrefs.GetInt(item.Value.BallName) == 1)
            {
                if (PlayerPrefs.GetInt(item.Value.BallName + "_isNew") == 0)
                {
                    item.Value.NewPanel.SetActive(true);
                    PlayerPrefs.SetInt(item.Value.BallName + "_isNew", 1);
                }
                else
                {
                    item.Value.NewPanel.SetActive(false);
                }
            }

            // Same one-time "new" badge for level-unlocked balls, using the same "<name>_isNew"
            // key pattern.
            if (item.Value.unlockBallType == BallCell.UnlockBallType.Level &&
                PlayerPrefs.GetInt(item.Value.BallName) == 1)
            {
                if (PlayerPrefs.GetInt(item.Value.BallName + "_isNew") == 0)
                {
                    item.Value.NewPanel.SetActive(true);
                    PlayerPrefs.SetInt(item.Value.BallName + "_isNew", 1);
                }
                else
                {
                    item.Value.NewPanel.SetActive(false);
                }
            }
        }

        // Lock visuals are redrawn last, after selection and badges, so they reflect the current
        // ownership flags.
        RefreshLock();
        ischeck = true;
    }

    public void OnleftBuyBall()
    {
    }

    public void checkNewBallCount()
    {
    }

    /// <summary>
    /// Redraws every cell's lock state from PlayerPrefs. It is public, so it can be called again
    /// after an unlock to refresh the list without re-enabling it. An owned, non-default ball shows
    /// its shadow and hides the lock and buy panel. An unowned ball shows the lock and buy panel,
    /// plus one of four cost badges chosen by unlock kind.
    /// </summary>
    public void RefreshLock()
    {
        foreach (KeyValuePair<string, BallCell> item in BallCellDic)
        {
            if (item.Value.unlockBallType != BallCell.UnlockBallType.defaults)
            {
                if (PlayerPrefs.GetInt(item.Value.BallName, 0) == 1) //判断之前是否有买下
                {
                    item.Value.BallLock.SetActive(false);
                    item.Value.BallShadow.SetActive(true);
                    item.Value.BuyPanel.SetActive(false);
                    // Only levelType is hidden here. The other cost badges stay as they were, but
                    // the hidden BuyPanel covers them.
                    item.Value.levelType.SetActive(false);
                }
                else
                {
                    item.Value.BallLock.SetActive(true);
                    item.Value.BallShadow.SetActive(false);
                    item.Value.BuyPanel.SetActive(true);

                    if (item.Value.unlockBallType == BallCell.UnlockBallType.AD)
                    {
                        item.Value.ADType.SetActive(true);
                        item.Value.DiamondType.SetActive(false);
                        item.Value.ScoreType.SetActive(false);
                        item.Value.levelType.SetActive(false);
                        // AD-unlocked balls show a localized "free" label instead of BuyVar. The
                        // diamond, score and level kinds show BuyVar as a number, so 300 appears
                        // as "300".
                        item.Value.BuyVarText.text = EvroLio.Localization.Get("IDS_MESSAGE_GLOBAL_FREE");
                    }
                    else if (item.Value.unlockBallType == BallCell.UnlockBallType.dimond)
                    {
                        item.Value.ADType.SetActive(false);
                        item.Value.DiamondType.SetActive(true);
                        item.Value.ScoreType.SetActive(false);
                        item.Value.levelType.SetActive(false);
                        item.Value.BuyVarText.text = item.Value.BuyVar.ToString();
                    }
                    else if (item.Value.unlockBallType == BallCell.UnlockBallType.Scroe)
                    {
                        item.Value.ADType.SetActive(false);
                        item.Value.DiamondType.SetActive(false);
                        item.Value.ScoreType.SetActive(true);
                        item.Value.levelType.SetActive(false);
                        item.Value.BuyVarText.text = item.Value.BuyVar.ToString();
                    }
                    else if (item.Value.unlockBallType == BallCell.UnlockBallType.Level)
                    {
                        item.Value.ADType.SetActive(false);
                        item.Value.DiamondType.SetActive(false);
                        item.Value.ScoreType.SetActive(false);
                        item.Value.levelType.SetActive(true);
                        item.Value.BuyVarText.text = item.Value.BuyVar.ToString();
                    }

                }
            }
            else
            {
                // Default balls ignore PlayerPrefs and always appear unlocked.
                item.Value.BallLock.SetActive(false);
                item.Value.BallShadow.SetActive(true);
                item.Value.BuyPanel.SetActive(false);
            }
        }
    }
}
