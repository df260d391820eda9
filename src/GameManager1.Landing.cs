using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

// The landing, pickups, decorations and fail of a run (the hop's OnComplete and the spawners call these).
public partial class GameManager1 : Singleton<GameManager1>
{
    /// <summary>
    /// The end of a hop onto platform JumpID. The ball lands when its x lies within half the platform's width plus
    /// platform_fault_tolerance_var of the platform's x (within a fifth of the width it is perfect); otherwise it falls
    /// and the run fails. A landing plays the beat, takes what lies on the platform, raises its event, shows the hit
    /// text and starts the hop to the next platform.
    /// </summary>
    void CheckPanel()
    {
        Transform panel = Panel(JumpID);
        ThisJumpObj = panel.gameObject;
        PanelType type = PanelTypeList[JumpID];
        // The final platform of a song spans every lane.
        float half = type == PanelType.Final ? TransformOffset1 + PanelMinScale : panel.GetComponent<PanelColor>().PanelScale / 2f;
        float dx = Mathf.Abs(BallTransform.transform.position.x - panel.position.x);
        if (dx > half + platform_fault_tolerance_var)
        {
            deathType = death_Type.Fall;
            AnalyticsWrapper.Instance.LogEvent(deathType.ToString(), false);
            GameFail();
            BallTransform.transform.DOMoveY(panel.position.y - 12f, 0.6f).SetEase(Ease.InQuad);
            return;
        }
        bool perfect = dx <= half * 0.4f;
        PlaySound();
        if (type != PanelType.Final)
        {
            // The bubble bursts under the ball; RecyclePanel takes it back with the platform.
            (perfect ? PShei : PSbai).Spawn(panel.GetChild(1), Vector3.zero).GetComponent<PanelColor>().ChangePanelScaleX(half * 2f, 0f);
        }
        NotesParticles.Spawn(BallTransform.transform.position);
        if (type == PanelType.obstacle)
        {
            // The nail sits in the middle of the platform: touching it ends the run.
            ListenerManager.onObstacle.Invoke(Physics.OverlapSphereNonAlloc(SoccerTransform.transform.position, 0.3f, overlapResults) == 0);
        }
        else if (type >= PanelType.stage1)
        {
            new UnityEvent[] { ListenerManager.OnStage1, ListenerManager.OnStage2, ListenerManager.OnStage3, ListenerManager.OnStage4, ListenerManager.OnStage5, ListenerManager.OnStage6 }[type - PanelType.stage1].Invoke();
        }
        else
        {
            if (type == PanelType.diamond)
            {
                Checkcollider();
            }
            else if (type == PanelType.Treasure)
            {
                CheckTreaSurecollider();
                if (panel.childCount < 3)
                {
                    TreasureCount++;
                    TreasureBomb.Spawn(panel.position);
                }
            }
            else if (type == PanelType.Easteregg)
            {
                BouneBomb.Spawn(panel.GetChild(2).position);
                panel.GetChild(2).Recycle();
                ListenerManager.onAdd1Diamond.Invoke();
            }
            // A white point (bonus platform) missed resets the combo; a perfect landing raises it.
            ListenerManager.onWhitePoint.Invoke(perfect ? SuccessType.SUCCESS : type == PanelType.bonus ? SuccessType.FAIL : SuccessType.IDLE);
        }
        if (IsFail)
        {
            return;
        }
        ListenerManager.onTable.Invoke();
        DOTextMessage(perfect ? GetPerfectMessage() : "+" + TempScore, panel.position + Vector3.up);

        JumpID++;
        if (JumpID == LastMaxID && GamePlayMode == GameMode.Endless)
        {
            // The first platform of the next song: its notes, its banner, and the progress slider starts over for it.
            AudioManager.Instance.NextMusic();
            ListenerManager.onChangeMusic.Invoke();
            SongSlider.DOKill();
            SongSlider.value = 0f;
            SongSlider.DOValue(1, SongDuration).SetEase(Ease.Linear);
        }
        if (BeatDictionary[JumpID] >= SpeedUpLimit)
            SpeedUpPush.StartSpeedUp();
        else if (BeatDictionary[JumpID - 1] >= SpeedUpLimit)
            SpeedUpPush.SpeedDown();
        else
            SpeedUpPush.SpeedDownOver();

        Transform next = Panel(JumpID);
        float hop = NotesTimeDictionary[JumpID];
        NextY = next.position.y;
        BallTransform.transform.DOMoveY(Mathf.Max(panel.position.y, NextY) + 2.5f, hop / 2).SetEase(easeup);
        BallTransform.transform.DOMoveY(NextY, hop / 2).SetDelay(hop / 2).SetEase(easedown);
        BallTransform.transform.DOMoveZ(next.position.z, hop).SetEase(Ease.Linear)
            .OnUpdate(() =>
            {
                playerShadow.position = new Vector3(BallTransform.transform.position.x, NextY + 0.45f, BallTransform.transform.position.z);
                // Sky awards hang along the arc: they are looked for only high above both platforms and what lies on them.
                if (SkyRewardPool.childCount > 0 && BallTransform.transform.position.y > Mathf.Max(panel.position.y, NextY) + 1f)
                {
                    ListenerManager.onskyAward.Invoke();
                }
                SmoothCamera2D.instance.DOUpdate();
            }).OnComplete(CheckPanel);
        ShadowAnim(hop, 1f);

        RecyclePanel();
        RecycleSkyAward();
        if (TreasurePool.childCount > 0)
        {
            RecycleTreasrueBox();
        }
        CreatNewBG();
        CreatNewHalobios();
        CreateNewShip();
    }

    Transform Panel(int id)
    {
        return PanelPool.Find(id.ToString());
    }

    /// <summary>The shadow shrinks to half while the ball is up and is back to scale when it lands.</summary>
    void ShadowAnim(float duration, float scale)
    {
        playerShadow.DOScale(scale * 0.5f, duration / 2).SetEase(easeup);
        playerShadow.DOScale(scale, duration / 2).SetDelay(duration / 2).SetEase(easedown);
    }

    /// <summary>
    /// The run is over: swipes stop, the diamonds and the best score are saved ("HighestScore" in endless mode,
    /// "&lt;song&gt;_Score" for a single song) and the fail screen of the mode is shown.
    /// </summary>
    void GameFail()
    {
        IsFail = true;
        movement.GetComponent<Movemanager>().Fail();
        SpeedUpPush.SpeedDownOver();
        PlayerPrefs.SetInt("Diamond", diamond);
        string key = GamePlayMode == GameMode.Endless ? "HighestScore" : SingleSongName + "_Score";
        int best = Mathf.Max(PlayerPrefs.GetInt(key, 0), TempHighScore);
        PlayerPrefs.SetInt(key, best);
        if (GamePlayMode == GameMode.Endless)
        {
            FailPanel.GetComponent<GameFail>().ShowRestartUI(best, TempHighScore, Singleton<MopubADManager>.Instance.isShowRewardedVideo, EndlessDiamondContinue);
        }
        else if (SingleSpawnCount < SingleSpawnMaxCount)
        {
            Singleton<UISingleContinue>.Instance.DisplaySingleContinueUI(ThisStage, SingleSpawnMaxCount - SingleSpawnCount, best, TempHighScore);
        }
        else
        {
            FailPanel.GetComponent<GameFail>().SingleGameHasSpawnRestart(best, TempHighScore);
        }
    }

    // The things that lie on a platform are its third child (RecyclePanel recycles it with the platform).
    void CreatItem(GameObject prefab, int id, float scale)
    {
        prefab.Spawn(Panel(id), Vector3.up * 0.5f).transform.localScale = Vector3.one * scale;
    }

    void CreatBounes(int id) => CreatItem(Boune, id, 1f);
    void CreatBaidian(int id, float scale) => CreatItem(Baidian, id, scale);
    void CreatObstacle(int id, float scale) => CreatItem(Obstacle, id, scale);
    void CreatDiamond(int id, float scale) => CreatItem(Diamond, id, scale);
    void CreatTreatrueBox(int id) => CreatItem(TreasureBox, id, 1f);
    void CreatStage1(int id) => CreatItem(Stage1, id, 1f);
    void CreatStage2(int id) => CreatItem(Stage2, id, 1f);
    void CreatStage1PS(int id) => TakeItem(Stage1PS, id);
    void CreatStage2PS(int id) => TakeItem(Stage2PS, id);

    /// <summary>The stage ball on the platform bursts and goes back to the pool.</summary>
    void TakeItem(GameObject burst, int id)
    {
        Transform panel = Panel(id);
        if (panel.childCount == 3)
        {
            burst.Spawn(panel.GetChild(2).position);
            panel.GetChild(2).Recycle();
        }
    }

    void CreatBaidianBomb(int id)
    {
        baidianobj = Panel(id);
        BaidianBomb.Spawn(baidianobj.position + Vector3.up * 0.5f);
    }

    void CreatObstacleBomb(int id)
    {
        Obstacleobj = Panel(id);
        ObstacleBomb.Spawn(Obstacleobj.position + Vector3.up * 0.5f);
    }

    void DisappearBaidian(int id) => Disappear(id, PanelType.bonus);
    void DisappearObstacle(int id) => Disappear(id, PanelType.obstacle);

    void Disappear(int id, PanelType type)
    {
        Transform panel = Panel(id);
        if (PanelTypeList[id] == type && panel.childCount == 3)
        {
            panel.GetChild(2).Recycle();
        }
    }

    /// <summary>Box mode: a box that reaches its end point without a click ends the run.</summary>
    void CheckBox(GameObject box)
    {
        if (!box.GetComponent<BOXFallDown>().IsClick)
        {
            GameFail();
        }
        box.Recycle();
    }

    // The listeners are static: a reloaded scene must not leave this manager's behind.
    void OnDestroy()
    {
        DeSubscribe();
    }

    /// <summary>
    /// The continue of a failed run, by a rewarded video watched to its end or by revive_hc diamonds (a video not
    /// watched gives the run up). The revive counts against revive_count; the failed platform and the
    /// SpwanPlatformNumber after it are laid in the middle lane at its height without nails, with sky diamonds over
    /// them (CreatRestartSkyReward), and the ball waits above the failed platform: the next touch drops it on and
    /// the hops go on.
    /// </summary>
    public void GameContinue()
    {
        if (continueType == ContinueType.AD)
        {
            Singleton<MopubADManager>.Instance.ShowRewardedVideo(watched =>
            {
                if (watched)
                    Revive();
                else if (GamePlayMode == GameMode.Endless)
                    FailPanel.GetComponent<GameFail>().GameRestart();
                else
                    FailPanel.GetComponent<GameFail>().SingleGameHasSpawnRestart(PlayerPrefs.GetInt(SingleSongName + "_Score"), TempHighScore);
            });
            return;
        }
        diamond = PlayerPrefs.GetInt("Diamond") - SpwanCost;
        PlayerPrefs.SetInt("Diamond", diamond);
        DiamondText.text = diamond.ToString();
        Revive();

        void Revive()
        {
            SingleSpawnCount++;
            HasSpawn = true;
            Transform failed = Panel(JumpID);
            for (int id = JumpID; id <= JumpID + SpwanPlatformNumber && Panel(id) != null; id++)
            {
                Panel(id).DOKill();
                Panel(id).position = new Vector3(0f, failed.position.y, Panel(id).position.z);
                Disappear(id, PanelType.obstacle);
                if (PanelTypeList[id] == PanelType.obstacle)
                    PanelTypeList[id] = PanelType.normal;
            }
            CreatRestartSkyReward();
            Movemanager mm = movement.GetComponent<Movemanager>();
            mm.playerParent.position = mm.Lastposition.position = Vector3.zero;
            mm.guimove.Display();
            mm.RestartMove();
            FailPanel.GetComponent<GameFail>().DisapparedAllUI();
            IsFail = false;
            IsStart = false;
            Transform ball = BallTransform.transform;
            ball.DOKill();
            ball.position = new Vector3(ball.position.x, failed.position.y + 2.5f, failed.position.z);
            playerShadow.position = new Vector3(0f, failed.position.y + 0.45f, failed.position.z);
            ball.DOMoveY(failed.position.y, 0.3f).SetEase(easedown).OnComplete(CheckPanel);
            ball.DOPause();
        }
    }
    /// <summary>What follows the interstitial shown by GameRestart (or follows at once without one): the mode starts over.</summary>
    void InAdFinishCallback()
    {
        if (GamePlayMode == GameMode.Endless)
            EndlessModeFailReStart();
        else
            SingleModeReStart(SingleSongName);
    }
    /// <summary>
    /// After the experience of a run is saved without a level-up: the endless song pools are built again from the
    /// owned songs, and the after-run chain goes on as the level-up panel's close does with nothing pending (endless:
    /// the restart; single: the treasure boxes).
    /// </summary>
    public void GetSongs()
    {
        Singleton<AudioManager>.Instance.InitData();
        if (GamePlayMode == GameMode.Endless)
            Singleton<UIUnlockMusicPanel>.Instance.BtnClick();
        else
            Singleton<UIUnlockMusicPanel>.Instance.JumptoNewBall();
    }
}
