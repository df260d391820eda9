/*
 * Keeps the player's level, experience and diamonds, loaded from PlayerPrefs at start, and turns
 * each finished run into experience. AddExp adds the base gain and any high-score bonus, then
 * either just saves the total or, when a cumulative threshold is crossed, works out the new level.
 * On a level-up it unlocks the songs and ball skins of every level gained, sums their diamonds and
 * fills the level-up panel. The public reward fields and islevelup hold the result of the latest
 * AddExp call for the UI to read.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 玩家管理
/// </summary>
public class PlayerManager: Singleton<PlayerManager>
{
    public int PlayerLevel;  //玩家等级

    public int PlayerExp;  //玩家经验

    public int Diamond;  //玩家钻石数量

    public bool islevelup;  //玩家是否升级

    public int ShowBallID;  //升级展示的球的ID
    public int Diamondcount;  //反馈奖励的钻石数量
    public int songcount;  //反馈奖励的歌曲数量

    //以上是升级提示需要使用到的变量

    public Dictionary<int, BallAvatarData> NewBallDic = new Dictionary<int, BallAvatarData>();  //新解锁的球的字典
    /// <summary>
    /// maxexp is the experience span of the new level and offsetexp is how far into it the player
    /// is; both are set only when a level-up stops below the top level, otherwise they stay 0.
    /// </summary>
    public int maxexp;
    public int offsetexp;

    /// <summary>
    /// Reused buffer for PlayerPrefs keys and panel text; it is emptied with Remove before each
    /// use.
    /// </summary>
    private StringBuilder stringbuilder = new StringBuilder();  //字符串构建

    // Use this for initialization
    void Start()
    {
        // Missing keys give level 1 and zero experience and diamonds.
        PlayerLevel = PlayerPrefs.GetInt("PlayerLevel", 1);  //获取玩家等级
        PlayerExp = PlayerPrefs.GetInt("PlayerExp");  //获取玩家经验
        Diamond = PlayerPrefs.GetInt("Diamond");  //获取玩家钻石数量
    }


    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// 添加玩家经验
    /// </summary>
    public void AddExp()
    {
        // Base gain is the Preboot cheat amount plus cheat_exp_number from the config plus the
        // table value for this run's JumpID, all three added on every run.
        PlayerExp += (Singleton<Preboot>.Instance.cheatEXPnumber + Singleton<Preboot>.Instance.GlobalConfigDict["cheat_exp_number"].intValue + Singleton<DataManager>.Instance.PlayerGetList.GetExpFromJumpNumber(Singleton<GameManager1>.Instance.JumpID));  //添加经验
        if (Singleton<GameManager1>.Instance.GamePlayMode == GameManager1.GameMode.Endless)
        {
            // The bonus needs both the config minimum and at least the stored best score (default
            // 0), so tying the best still earns it.
            if (Singleton<GameManager1>.Instance.TempHighScore >= Singleton<Preboot>.Instance.GlobalConfigDict["endless_high_score_min"].intValue
                && Singleton<GameManager1>.Instance.TempHighScore >= PlayerPrefs.GetInt("HighestScore", 0))  //如果是持续游戏模式就多加经验
            {
                PlayerExp += Singleton<Preboot>.Instance.GlobalConfigDict["endless_high_score_addexp"].intValue;
            }
        }
        else if(Singleton<GameManager1>.Instance.GamePlayMode == GameManager1.GameMode.Single)
        {
            // Builds the per-song best-score key, e.g. a song named "Alpha" gives "Alpha_Score".
            stringbuilder.Remove(0, stringbuilder.Length);
            stringbuilder.Append(Singleton<GameManager1>.Instance.SingleSongName);
            stringbuilder.Append("_Score");
            if (Singleton<GameManager1>.Instance.TempHighScore >= Singleton<Preboot>.Instance.GlobalConfigDict["single_high_score_min"].intValue
                && Singleton<GameManager1>.Instance.TempHighScore >= PlayerPrefs.GetInt(stringbuilder.ToString()))  //如果是单曲游戏模式就多加经验
            {
                PlayerExp += Singleton<Preboot>.Instance.GlobalConfigDict["single_high_score_addexp"].intValue;
            }
        }

        // The dictionary count is taken as the top level, so levels are expected to be keyed
        // 1..Count; at the top level experience is only saved.
        if (PlayerLevel != Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict.Count)  //如果玩家当前等级小于最大等级
        {
            // totalExp is cumulative: the next level's totalExp is the total needed to reach it,
            // so 250 experience against a threshold of 300 means no level-up.
            if (Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[PlayerLevel + 1].totalExp > PlayerExp) //如果玩家经验值加上获得的经验值没有超过指定等级的升级经验
            {
                PlayerPrefs.SetInt("PlayerExp", PlayerExp);  //储存玩家经验
                Singleton<GameManager1>.Instance.GetSongs();  //刷新持续游戏模式可选歌曲
                islevelup = false;  //是否升级为否
            }
            else
            {
                islevelup = true;  //是否升级为是
                // These resets clear any earlier level-up result before this pass fills the fields
                // again.
                ShowBallID = 0;  //展示的球ID
                Diamondcount = 0;// 钻石数量
                songcount = 0;  //歌曲数量
                maxexp = 0;
                offsetexp = 0;
                NewBallDic.Clear();  //清空新的球字典
                // Scans up from the current level for the first level whose cumulative total
                // exceeds the experience, then settles one below it. Example with more than five
                // levels: thresholds L3=300, L4=600, L5=1000 and 650 experience from level 2 stop
                // at i=5, giving level 4, maxexp = L4's nextExp and offsetexp = 650 - 600 = 50.
                // Experience past the top level's total ends the scan there and leaves maxexp and
                // offsetexp at 0.
                for (int i = PlayerLevel; i <= Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict.Count; i++)
                {
                    if (Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[i].totalExp > PlayerExp)  //遍历每个玩家等级总经验，如果超过玩家当前经验
                    {
                        PlayerLevel = i-1;  //玩家等级归算
                        maxexp= Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[i - 1].nextExp;
                        offsetexp= PlayerExp - Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[i - 1].totalExp;
                        break;
                    }
                    if(i== Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict.Count)
                    {
                        PlayerLevel = i;
                        break;
                    }
                }
                // Rewards are granted for every level from the stored old level + 1 up to the new
                // one. This relies on PlayerLevel being saved only further down; saving it before
                // this loop would skip every reward.
                for (int i = PlayerPrefs.GetInt("PlayerLevel", 1) + 1; i <= PlayerLevel; i++)  //遍历玩家升级获得的奖励
                {
                    // An empty song name means the level has no song award; a stored 0 under the
                    // song name means the song is still locked.
                    if (Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[i].currentAwardSong != string.Empty && PlayerPrefs.GetInt(Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[i].currentAwardSong)==0)  //如果有曲目奖励并且玩家还未解锁
                    {
                        PlayerPrefs.SetInt(Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[i].currentAwardSong, 1);  //解锁指定曲目
                        Singleton<DataManager>.Instance.FinishEndlessSong(Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[i].currentAwardSong);  //遍历获得指定曲目
                        Singleton<UICanvas>.Instance.UnlockEndlesssong = true;  //解锁无尽模式
                        songcount++;
                    }

                    // Ball ID 0 means no ball award. Setting the _isNew flag before the Add makes
                    // this test fail for a repeated ID, so NewBallDic.Add never gets the same key
                    // twice in one pass.
                    int ballID = Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[i].currentAwardBallI;  //球奖励ID
                    if (ballID != 0 && PlayerPrefs.GetInt(Singleton<DataManager>.Instance.BallAvatarList.BallAvatarIDDict[ballID].prefabsBallName) == 0 && PlayerPrefs.GetInt(Singleton<DataManager>.Instance.BallAvatarList.BallAvatarIDDict[ballID].prefabsBallName + "_isNew") == 0)  //如果ID不为0，球未解锁，球IsNew标签为0
                    {
                        PlayerPrefs.SetInt(Singleton<DataManager>.Instance.BallAvatarList.BallAvatarIDDict[ballID].prefabsBallName + "_isNew", 1);  //将球的IsNew标签修改为1
                        NewBallDic.Add(ballID, Singleton<DataManager>.Instance.BallAvatarList.BallAvatarIDDict[ballID]);  //添加新球列表
                        // Only the first new ball found is shown on the panel.
                        if (ShowBallID == 0)
                        {
                            ShowBallID = ballID;  //展示ID修改
                        }
                    }
                     // Diamonds from every level gained are summed, e.g. two levels awarding 10
                     // and 15 show "x 25".
                     Diamondcount += Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[i].currentAwardHC;  //当前等级钻石总量增加
                }

                //升级界面通用部分显示逻辑进行处理

                Singleton<UICanvas>.Instance.UILevelUpPanel.BallPanel.SetActive(false);
                Singleton<UICanvas>.Instance.UILevelUpPanel.DiamondPanel.SetActive(false);
                Singleton<UICanvas>.Instance.UILevelUpPanel.SongPanel.SetActive(false);

                // Each reward panel, hidden just above, is turned back on only if this pass
                // produced that kind of reward.
                if (Diamondcount !=0)
                {
                    Singleton<UICanvas>.Instance.UILevelUpPanel.DiamondPanel.SetActive(true);
                    
                    stringbuilder.Remove(0, stringbuilder.Length);
                    stringbuilder.Append("x ");
                    stringbuilder.Append(Diamondcount.ToString());

                    Singleton<UICanvas>.Instance.UILevelUpPanel.diamondtext.text = stringbuilder.ToString();
                }
                if(songcount!=0)
                {
                    Singleton<UICanvas>.Instance.UILevelUpPanel.SongPanel.SetActive(true);
                }
                if(ShowBallID != 0)
                {
                    Singleton<UICanvas>.Instance.UILevelUpPanel.BallPanel.SetActive(true);
                    // Removes the previous icon; Destroy takes effect at the end of the frame, so
                    // childCount does not shrink and every index stays valid during the loop.
                    for (int i = 0; i < Singleton<UICanvas>.Instance.UILevelUpPanel.BallImage.childCount; i++)
                    {
                        Destroy(Singleton<UICanvas>.Instance.UILevelUpPanel.BallImage.GetChild(i).gameObject);
                    }
                    GameObject ballIconAsset = Singleton<DataManager>.Instance.LoadAsset_ballavatar(Singleton<DataManager>.Instance.BallAvatarList.BallAvatarIDDict[ShowBallID].iconBallName) as GameObject;
                    GameObject ballIcon = Instantiate(ballIconAsset, Singleton<UICanvas>.Instance.UILevelUpPanel.BallImage);
                    // A centred pivot, anchors stretched over the whole parent and a zero
                    // sizeDelta make the icon fill BallImage exactly.
                    ballIcon.GetComponent<RectTransform>().pivot = new Vector2(0.5f,0.5f);
                    ballIcon.GetComponent<RectTransform>().anchorMax = new Vector2(1f,1f);
                    ballIcon.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
                    ballIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, 0f);
                    ballIcon.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,0f,0f);
                }
                Singleton<UICanvas>.Instance.UILevelUpPanel.Leveltext.text = PlayerLevel.ToString();
                Singleton<UICanvas>.Instance.UILevelUpPanel.DisPlayLevelUP();  //升级界面通用部分显示逻辑

                // Experience and level are saved only after the reward loop has read the old
                // stored level.
                PlayerPrefs.SetInt("PlayerExp", PlayerExp);  //玩家经验储存
                PlayerPrefs.SetInt("PlayerLevel", PlayerLevel);  //玩家等级储存
                AnalyticsWrapper.Instance.SetPlayerLevel(PlayerLevel);  //玩家等级上传
            }
        }
        else
        {
            PlayerPrefs.SetInt("PlayerExp", PlayerExp);  //玩家经验储存
            Singleton<GameManager1>.Instance.GetSongs();  //刷新持续游戏模式可选歌曲
            islevelup = false;  //是否升级为否
        }
        

    }



}
