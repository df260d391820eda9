/*
 * Builds the run's layout and handles play callbacks for scoring, diamonds, obstacles and
 * decorative spawns. Start waits for the beat data to load, then fills SpeedDic,
 * NotesTimeDictionary and PanelTypeList in a fixed order before the panels are initialised. All
 * three are keyed by platform ID, where ID 0 is the start platform and beat i maps to ID i + 1.
 * ChangeMusic extends the same structures from LastMaxID up to MaxID instead of rebuilding them.
 * It relies on TempPanelTypeList and Lasteasteregg, which are left over from the previous layout
 * pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EvroLio;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public partial class GameManager1 : Singleton<GameManager1>
{
    #region public method

    /// <summary>
    /// TempScore works as a combo value that is added to TempHighScore on every call. With
    /// TempScore at 3, a SUCCESS raises it to 4 and adds 4. A FAIL resets it to 1 and still adds 1.
    /// IDLE adds the current value unchanged.
    /// </summary>
    public void OnWhitePoint(SuccessType type)
    {
        switch (type)
        {
            case SuccessType.SUCCESS:
                CreatBaidianBomb(JumpID);
                TempScore += 1;
                if (currentbeat < 2)
                {
                    // The angles are reset first because LocalAxisAdd adds 360 degrees to whatever
                    // the current rotation is. The OnComplete reset then leaves the ball square
                    // after each spin. The spin lasts 5 / speed seconds, so it is shorter on
                    // faster platforms.
                    SoccerTransform.transform.localEulerAngles = Vector3.zero;
                    SoccerTransform.transform.DOLocalRotate((Vector3.up) * 360, 5 / SpeedDic[JumpID], RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() => SoccerTransform.transform.localEulerAngles = Vector3.zero);
                }
                break;
            case SuccessType.IDLE:
                break;
            case SuccessType.FAIL:
                TempScore = 1;
                break;
        }

        // The white point for JumpID is removed whatever the outcome, including IDLE.
        DisappearBaidian(JumpID);
        TempHighScore += TempScore;
        ScoreText.text = TempHighScore.ToString();
    }

    public void OnObstacle(bool success)
    {
        // IsCheat turns a missed obstacle into a success, so the run is not ended.
        if (success || IsCheat)
        {
            CreatObstacleBomb(JumpID);
            DisappearObstacle(JumpID);
            TempScore += 1;
            SoccerTransform.transform.localEulerAngles = Vector3.zero;
            // This spins around the x axis rather than the y axis used by OnWhitePoint, with the
            // same 5 / speed duration and the same reset at the start and at the end.
            SoccerTransform.transform.DOLocalRotate(Vector3.right * 360, 5 / SpeedDic[JumpID], RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() => SoccerTransform.transform.localEulerAngles = Vector3.zero);
            TempHighScore += TempScore;
            ScoreText.text = TempHighScore.ToString();
        }
        else
        {
            // The death type is stored before GameFail runs and is logged under its enum name.
            deathType = death_Type.Obstacle;
            AnalyticsWrapper.Instance.LogEvent(deathType.ToString(),false);
            GameFail();
        }
    }

    public void OnTable()
    {
    }

    public void Add1Diamond()
    {
        // Once the run has failed, pickups no longer count.
        if (IsFail == false)
        {
            diamond++;
            DiamondText.text = diamond.ToString();
        }
    }

    #endregion

    #region unity method

    #region re 音乐相关


    /// <summary>
    /// Repeats Start's setup sequence without SetTreasureList and re-enables movement. SpeedDic,
    /// NotesTimeDictionary and BeatDictionary are filled with Dictionary.Add, which throws on an
    /// existing key, so they must be empty before this is called.
    /// </summary>
    public void StartOK()
    {
        movement.GetComponent<Movemanager>().moveable = true;
        SetRandomnotePos();
        SetSpeedList();
        SetNoteTime(MaxID);
        InitPanelTypeList(MaxID);
        StartPanelInit(RandomnotePoesDic[0]);
        PrePanelInit();
        SoccerFirstTween();
        SetHighScore();
    }
    #endregion
    /// <summary>
    /// Runs as a coroutine so it can wait frame by frame for the audio manager's beat data.
    /// SetSpeedList, SetNoteTime and the panel setup all index MusicBeatList and would fail before
    /// it exists.
    /// </summary>
    IEnumerator Start()
    {
        BG.GetComponent<Image>().DOFade(0.00f, 0.6f).SetDelay(0.2f);
        while (Singleton<AudioManager>.Instance.isPTaudioLoaded == false)
        {
            yield return null;
        }
        // SetTreasureList runs only here, before the panel types are built.
        SetTreasureList();
        SetRandomnotePos();
        SetSpeedList();
        SetNoteTime(MaxID);
        InitPanelTypeList(MaxID);
        StartPanelInit(RandomnotePoesDic[0]); 
        PrePanelInit();
        SoccerFirstTween();
        SetHighScore();
        // Forces a collection once the lists are built, before play begins.
        GC.Collect();
    }

    /// <summary>
    /// The shared StringBuilder is cleared with Remove before each use. In Endless mode the stored
    /// HighestScore is read through PlayerPrefs.GetInt, which gives 0 when the key is absent.
    /// </summary>
    public void SetHighScore()
    {
        if(GamePlayMode==GameMode.Endless)
        {
            HighScoreText.color = temptextcolor;
            stringbuilder.Remove(0, stringbuilder.Length);
            stringbuilder.Append(Localization.Get("IDS_BUTTON_GUEST_SIGN"));
            stringbuilder.Append("\n");
            stringbuilder.Append(PlayerPrefs.GetInt("HighestScore").ToString());
            HighScoreText.text = stringbuilder.ToString();
            
        }
        else if (GamePlayMode == GameMode.Single)
        {
            stringbuilder.Remove(0, stringbuilder.Length);
            // The localization key is formed from the song name. For example, "My Song" becomes
            // "IDS_MY_SONG".
            stringbuilder.Append("IDS_");
            stringbuilder.Append(SingleSongName.ToUpper().Replace(" ", "_"));
            string text = Localization.Get(stringbuilder.ToString());
            HighScoreText.color = temptextcolor;
            HighScoreText.text = text;
        }
    }

    public void SetScore()
    {
        // The progress slider tweens linearly to 1 over SongDuration, which SetNoteTime summed.
        // This happens only in Endless mode and only while HasSpawn is false.
        if (GamePlayMode == GameMode.Endless && HasSpawn == false)
        {
            SongSlider.DOValue(1, SongDuration).SetEase(Ease.Linear);
        }

        isCreatNew = false;
        ScoreText.color = temptextcolor;
        HighScoreText.color = temptextcolorfade;
    }

    /// <summary>
    /// Each Re- method works only on IDs from LastMaxID to MaxID. The caller must therefore have
    /// set MaxID to the new total and left LastMaxID at the old count.
    /// </summary>
    public void ChangeMusic()
    {
        ReSetRandomnotePos();
        ReSetSpeedList();
        ReSetNoteTime(MaxID);
        ReInitPanelTypeList(MaxID);
        PanelInit();
    }

    #region 初始化 专门用于播放

    /// <summary>
    /// Builds one panel type per beat. Starting at the panel FirstEggPanel - 1, each egg panel is
    /// followed by a generated segment, and then the next egg. When the chain runs past the end,
    /// Lasteasteregg keeps the position the next egg would have had. The last generated segment
    /// stays in TempPanelTypeList for ReInitPanelTypeList to use.
    /// </summary>
    public void InitPanelTypeList(int MaxID)
    {
        PanelTypeList.Clear();
        for (int i = 0; i < MaxID; i++)
        {
            PanelTypeList.Add(PanelType.normal);
        }
        // FirstEggPanel is used as a 1-based position, so it must lie between 1 and MaxID.
        PanelTypeList[FirstEggPanel - 1] = PanelType.Easteregg;
        for (int i = 0; i < PanelTypeList.Count; i++)
        {
            if (PanelTypeList[i] == PanelType.Easteregg)
            {
                int tempLastEgg = i;           
                // Random.Range with int arguments excludes the maximum. The segment length is
                // therefore 20 to 24, the bonus count 5 to 7 and the obstacle count
                // platform_create_nail_min to platform_create_nail_max - 1.
                int _easterRandomCount = Random.Range(20, 25);
                int _bonusCount = Random.Range(5, 8);
                int _obstacleConut = Random.Range(platform_create_nail_min, platform_create_nail_max);
                int _diamondCount = 4;
                TempPanelTypeList.Clear();
                // The base segment leaves room for the obstacles that are inserted later, so its
                // final length is _easterRandomCount - 1. For example, 22 panels with 3 obstacles
                // give 18 base slots: 6 bonus, 4 diamond and 8 normal. After the 3 insertions
                // there are 21 slots.
                int nowPanelCount = _easterRandomCount - 1 - _obstacleConut;
                for (int k = 0; k < (_easterRandomCount - 1 - _obstacleConut); k++)
                {
                    TempPanelTypeList.Add(PanelType.normal);
                    if (k < _bonusCount)
                    {
                        TempPanelTypeList[k] = PanelType.bonus;
                    }

                    if (k >= _bonusCount && k < _bonusCount + _diamondCount)
                    {
                        TempPanelTypeList[k] = PanelType.diamond;
                    }
                }

                // Each of the first bonus and diamond slots is swapped with a random slot, which
                // scatters the special panels through the segment. The swap assumes at least
                // _bonusCount + 4 base slots, so up to 11 are needed.
                for (int m = 0; m < _bonusCount + _diamondCount; m++)
                {
                    PanelType paneltype = PanelType.normal;
                    int swapIndex = Random.Range(0, _easterRandomCount - 1 - _obstacleConut);
                    paneltype = TempPanelTypeList[swapIndex];
                    TempPanelTypeList[swapIndex] = TempPanelTypeList[m];
                    TempPanelTypeList[m] = paneltype;
                }

                for (int j = 0; j < _obstacleConut; j++)
                {
                    if (j == 0)
                    {
                        // The first obstacle can go anywhere. nowPanelCount is raised after each
                        // insert, so it always equals the current list length.
                        TempPanelTypeList.Insert(Random.Range(0, nowPanelCount), PanelType.obstacle);
                        nowPanelCount++;
                    }
                    else
                    {
                        // Later obstacles need non-obstacle neighbours on both sides of the
                        // insertion point, so no two obstacles end up adjacent. The modulo wraps
                        // the index, so when it lands on 0 the last slot counts as the left
                        // neighbour.
                        int _randomIndex = Random.Range(1, nowPanelCount);
                        while (TempPanelTypeList[(_randomIndex - 1) % nowPanelCount] == PanelType.obstacle || TempPanelTypeList[(_randomIndex) % nowPanelCount] == PanelType.obstacle)
                        {
                            _randomIndex += Random.Range(1, 3);
                        }
                        TempPanelTypeList.Insert(_randomIndex % nowPanelCount, PanelType.obstacle);
                        nowPanelCount++;
                    }
                }

                for (int l = 0; l < TempPanelTypeList.Count; l++)
                {
                    // Panels past the end of the list are dropped, which truncates the last
                    // segment.
                    if (tempLastEgg + l + 1 >= PanelTypeList.Count)
                    {
                        break;
                    }

                    PanelTypeList[tempLastEgg + l + 1] = TempPanelTypeList[l];

                    // Panels at IDs 20 up to platform_create_nail_platform_count - 1 may not hold
                    // obstacles. Panels below ID 20 may hold neither obstacles nor diamonds. Those
                    // types fall back to normal.
                    if (tempLastEgg + l + 1 < platform_create_nail_platform_count && tempLastEgg + l + 1 >=20)
                    {
                        if (PanelTypeList[tempLastEgg + l + 1] == PanelType.obstacle)
                        {
                            PanelTypeList[tempLastEgg + l + 1] = PanelType.normal;
                        }
                    }
                    else if (tempLastEgg + l + 1 < 20)
                    {
                        if (PanelTypeList[tempLastEgg + l + 1] == PanelType.obstacle || PanelTypeList[tempLastEgg + l + 1] == PanelType.diamond)
                        {
                            PanelTypeList[tempLastEgg + l + 1] = PanelType.normal;
                        }
                    }
                }

                // The next egg sits right after the segment. For example, an egg at 9 with a count
                // of 22 fills panels 10 to 30 and puts the next egg at 31. In a fresh list that
                // slot is still normal, and the outer loop later reaches it and builds its
                // segment.
                tempLastEgg = tempLastEgg+_easterRandomCount ;
                if (tempLastEgg >= PanelTypeList.Count)
                {
                    Lasteasteregg = tempLastEgg;
                    break;
                }
                
                if (PanelTypeList[tempLastEgg] == PanelType.normal)
                {
                    PanelTypeList[tempLastEgg] = PanelType.Easteregg;
                }

            }
        }

        if(GamePlayMode==GameMode.Single)
        {
            // Each stage marker is placed at the song's configured platform index, one slot
            // earlier when that slot is an egg.
            SetStagePanelType(Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].platformNeed1, PanelType.stage1);
            SetStagePanelType(Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].platformNeed2, PanelType.stage2);
            SetStagePanelType(Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].platformNeed3, PanelType.stage3);
            SetStagePanelType(Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].platformNeed4, PanelType.stage4);
            SetStagePanelType(Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].platformNeed5, PanelType.stage5);
            SetStagePanelType(Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].platformNeed6, PanelType.stage6);
        }
        if (GamePlayMode == GameMode.Endless)
        {
            // In Endless mode the last panel always becomes Final. An egg sitting there moves one
            // slot back so it is not lost.
            if (PanelTypeList[PanelTypeList.Count - 1] == PanelType.Easteregg)
            {
                PanelTypeList[PanelTypeList.Count - 2] = PanelType.Easteregg;
                PanelTypeList[PanelTypeList.Count - 1] = PanelType.Final;
            }
            else
            {
                PanelTypeList[PanelTypeList.Count - 1] = PanelType.Final;
            }
        }
    }

    /// <summary>
    /// Treasure is placed only in Single mode. Each box range yields one candidate ID in [StartID,
    /// EndID). The candidate is kept with the probability that BoxDic gives for the player's saved
    /// stage of this song, which defaults to 0.
    /// </summary>
    public void SetTreasureList()
    {
        if (GamePlayMode == GameMode.Single)
        {
            stringbuilder.Remove(0, stringbuilder.Length);
            stringbuilder.Append(SingleSongName);
            stringbuilder.Append("_Stage");
            int stage = PlayerPrefs.GetInt(stringbuilder.ToString(), 0);
            for (int i=0;i< Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].boxPlatform.Count;i++)
            {
                int tempID = Random.Range(Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].boxPlatform[i].StartID, Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].boxPlatform[i].EndID);
                if (i < Singleton<DataManager>.Instance.BoxDic[stage].Length)
                {
                    float percent = Singleton<DataManager>.Instance.BoxDic[stage][i];
                    // With a percent of 0.3, the ID is kept when the draw in 0 to 1 is at most
                    // 0.3. The count check is made before adding, so the list can reach
                    // MaxTreasureCount + 1 entries.
                    if (percent >= Random.Range(0f, 1f) && TreasureList.Count <= MaxTreasureCount)
                    {
                        TreasureList.Add(tempID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks treasure panels starting at TreasureIndex, moving one slot back from an egg. It stops
    /// at the first ID the current list cannot hold and records it in TreasureIndex, so a call
    /// after the list grows resumes there. When every ID fits, TreasureIndex is left unchanged.
    /// </summary>
    public void SetTreasurePanelType()
    {
        for (int i = TreasureIndex; i < TreasureList.Count; i++)
        {
            if (PanelTypeList.Count > TreasureList[i])
            {
                if (PanelTypeList[TreasureList[i]] != PanelType.Easteregg)
                {
                    PanelTypeList[TreasureList[i]] = PanelType.Treasure;
                    Debug.LogError("TYPE" + TreasureList[i]);
                }
                else
                {
                    Debug.LogError("TYPE" + (TreasureList[i] - 1));
                    PanelTypeList[TreasureList[i] - 1] = PanelType.Treasure;
                }
            }
            else
            {
                TreasureIndex = i;
                break;
            }
        }

    }
    /// <summary>
    /// Indices at or beyond the list length are ignored. An egg at the target slot is kept, and the
    /// marker goes into the slot before it.
    /// </summary>
    public void SetStagePanelType(int need, PanelType paneltype)
    {
        if (PanelTypeList.Count > need)
        {
            if (PanelTypeList[need] != PanelType.Easteregg)
            {
                PanelTypeList[need] = paneltype;
            }
            else
            {
                 PanelTypeList[need-1] = paneltype;
            }
        }
    }

    #endregion
    #region 改变配色 换歌 专门用于换歌

    /// <summary>
    /// Grows PanelTypeList to MaxID and continues the egg chain. Lasteasteregg, the next-egg
    /// position recorded by the previous pass, must now fall inside the list.
    /// </summary>
    public void ReInitPanelTypeList(int MaxID)
    {
        int addedCount = MaxID - LastMaxID;

        for (int i = 0; i < addedCount; i++)
        {
            PanelTypeList.Add(PanelType.normal);
        }

        PanelTypeList[Lasteasteregg] = PanelType.Easteregg;

        // Rewrites the previous segment in full, aligned so its last entry sits just before the
        // new egg. With Lasteasteregg at 250 and 21 entries, slots 229 to 249 are written. This
        // restores entries the previous pass truncated at the old end. Final and Treasure slots
        // keep their types.
        for (int i = 0; i < TempPanelTypeList.Count; i++)
        {
            if (PanelTypeList[Lasteasteregg - i - 1] != PanelType.Final && PanelTypeList[Lasteasteregg - i - 1] != PanelType.Treasure)
            {
                PanelTypeList[Lasteasteregg - i - 1] = TempPanelTypeList[TempPanelTypeList.Count - i - 1];
            }
        }

        // Same generation as InitPanelTypeList, but starting at the carried-over egg. Slots
        // already holding Final or Treasure are never overwritten.
        for (int i = Lasteasteregg; i < PanelTypeList.Count; i++)
        {
            if (PanelTypeList[i] == PanelType.Easteregg)
            {
                int tempLastEgg = i;
                int _easterRandomCount = Random.Range(20, 25);
                int _bonusCount = Random.Range(5, 8);
                int _obstacleConut = Random.Range(platform_create_nail_min, platform_create_nail_max);
                int _diamondCount = 4;
                TempPanelTypeList.Clear();
                int nowPanelCount = _easterRandomCount - 1 - _obstacleConut;
                for (int k = 0; k < (_easterRandomCount - 1 - _obstacleConut); k++)
                {
                    TempPanelTypeList.Add(PanelType.normal);
                    if (k < _bonusCount)
                    {
                        TempPanelTypeList[k] = PanelType.bonus;
                    }

                    if (k >= _bonusCount && k < _bonusCount + _diamondCount)
                    {
                        TempPanelTypeList[k] = PanelType.diamond;
                    }
                }

                for (int k = 0; k < (_bonusCount + _diamondCount); k++)
                {
                    PanelType paneltype = PanelType.normal;
                    int swapIndex = Random.Range(0, _easterRandomCount - 1 - _obstacleConut);
                    paneltype = TempPanelTypeList[swapIndex];
                    TempPanelTypeList[swapIndex] = TempPanelTypeList[k];
                    TempPanelTypeList[k] = paneltype;
                }

                for (int j = 0; j < _obstacleConut; j++)
                {
                    if (j == 0)
                    {
                        TempPanelTypeList.Insert(Random.Range(0, nowPanelCount), PanelType.obstacle);
                        nowPanelCount++;
                    }
                    else
                    {
                        int _randomIndex = Random.Range(1, nowPanelCount);
                        while (TempPanelTypeList[(_randomIndex - 1) % nowPanelCount] == PanelType.obstacle || TempPanelTypeList[(_randomIndex) % nowPanelCount] == PanelType.obstacle)
                        {
                            _randomIndex += Random.Range(1, 3);
                        }
                        TempPanelTypeList.Insert(_randomIndex % nowPanelCount, PanelType.obstacle);
                        nowPanelCount++;
                    }
                }

                for (int l = 0; l < TempPanelTypeList.Count; l++)
                {
                    if (tempLastEgg + l + 1 >= PanelTypeList.Count)
                    {
                        break;
                    }

                    if(PanelTypeList[tempLastEgg + l + 1] != PanelType.Final && PanelTypeList[tempLastEgg + l + 1] != PanelType.Treasure)
                    PanelTypeList[tempLastEgg + l + 1] = TempPanelTypeList[l];

                    if (tempLastEgg + l + 1 < platform_create_nail_platform_count && tempLastEgg + l + 1 >= 20 && PanelTypeList[tempLastEgg + l + 1] != PanelType.Treasure)
                    {
                        if (PanelTypeList[tempLastEgg + l + 1] == PanelType.obstacle)
                        {
                            PanelTypeList[tempLastEgg + l + 1] = PanelType.normal;
                        }
                    }
                    else if (tempLastEgg + l + 1 < 20)
                    {
                        if (PanelTypeList[tempLastEgg + l + 1] == PanelType.obstacle || PanelTypeList[tempLastEgg + l + 1] == PanelType.diamond)
                        {
                            PanelTypeList[tempLastEgg + l + 1] = PanelType.normal;
                        }
                    }
                }

                tempLastEgg = tempLastEgg + _easterRandomCount;
                if (tempLastEgg >= PanelTypeList.Count)
                {
                    Lasteasteregg = tempLastEgg;
                    break;
                }
                // If the target slot is not normal, for example Treasure, no egg is placed and the
                // chain stops there without updating Lasteasteregg.
                if (PanelTypeList[tempLastEgg] == PanelType.normal)
                {
                    PanelTypeList[tempLastEgg] = PanelType.Easteregg;
                }
            }
        }

        if (GamePlayMode == GameMode.Single)
        {
            SetStagePanelType(Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].platformNeed1, PanelType.stage1);
            SetStagePanelType(Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].platformNeed2, PanelType.stage2);
            SetStagePanelType(Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].platformNeed3, PanelType.stage3);
            SetStagePanelType(Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].platformNeed4, PanelType.stage4);
            SetStagePanelType(Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].platformNeed5, PanelType.stage5);
            SetStagePanelType(Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].platformNeed6, PanelType.stage6);
        }

        // A Final left at the old end is protected above, so extending an Endless run adds a
        // second Final at the new end.
        if (GamePlayMode == GameMode.Endless)
        {
            if (PanelTypeList[PanelTypeList.Count - 1] == PanelType.Easteregg)
            {
                PanelTypeList[PanelTypeList.Count - 2] = PanelType.Easteregg;
                PanelTypeList[PanelTypeList.Count - 1] = PanelType.Final;
            }
            else
            {
                PanelTypeList[PanelTypeList.Count - 1] = PanelType.Final;
            }
        }
    }
    #endregion

    /// <summary>
    /// Loads five variants of a sound: the name itself and the name with 1 to 4 appended, so "C4"
    /// also loads "C41" to "C44". Dictionary.Add throws if any of these names was already loaded.
    /// </summary>
    public void AudioCenterLoad(string noteindex)
    {
        int audioID = AudioCenter.loadSound(noteindex);
        AudioCenterDictionary.Add(noteindex, audioID);
        for (int i = 1; i < 5; i++)
        {
            int tempaudioID = AudioCenter.loadSound(noteindex+i);
            AudioCenterDictionary.Add(noteindex +i, tempaudioID);
        }
    }

    
    void Update()
    {
    }

    void FixedUpdate()
    {
        // startTime advances only in Endless mode, while a run is started and has not failed.
        if (IsStart && GamePlayMode == GameMode.Endless && IsFail == false)
        {
            startTime += Time.fixedDeltaTime;
        }

        // At most one panel is created per physics step: the next one whose Z position is known.
        if (PanelZDictionary.ContainsKey(SpawnID))
        {
            CreatNewPanel();
        }
    }

    void RecycleSkyAward()
    {
        // Recycling waits until at least five rewards exist. It then removes them from the front
        // while they are more than DisappearZ behind the ball. The loop ends only if Recycle takes
        // each child out of SkyRewardPool.
        if (SkyRewardPool.childCount >= 5)
        {
            while (SkyRewardPool.childCount > 0 && SkyRewardPool.GetChild(0).transform.position.z < BallTransform.transform.position.z + DisappearZ)
            {
                SkyRewardPool.GetChild(0).Recycle();
            }
        }
    }

    void RecycleTreasrueBox()
    {
        // Checks only the first box, so at most one is recycled per call, and TreasurePool must
        // have at least one child.
        if (TreasurePool.GetChild(0).transform.position.z < BallTransform.transform.position.z + DisappearZ)
        {
            TreasurePool.GetChild(0).Recycle();
        }
    }
        

    void CreatNewHalobios()
    {
        
        if (!isold)
        {
            // A fish is spawned once the ball comes within 500 units of the next fish position. It
            // crosses from x = fishX to x = -fishX over 150 / speed seconds, so it moves faster on
            // faster platforms. The next fish lies 400-600 units further on.
            if (BallTransform.transform.position.z + 500 > JingyuPosition)
            {
                // The float draw is truncated, giving x from 80 to 99.
                int fishX = (int) Random.Range(80f, 100f);
                GameObject fish = Halobios_jingyu.Spawn(FishPool, new Vector3(fishX, -18.2f, JingyuPosition));
                fish.GetComponent<jiongyuanimation>().Playanim(SpeedDic[JumpID]);
                fish.transform.DOMoveX(-fishX,150f/SpeedDic[JumpID]).SetEase(Ease.Linear).OnComplete(()=> {
                    fish.Recycle();
                });
                DOVirtual.DelayedCall(150f / SpeedDic[JumpID]*0.436f, () =>
                {
                    Vector3 temppos = fish.transform.position;
                    temppos.y = -14;
                    temppos.x -= 26;
                    temppos.z -= 3;


                }, true);
                DOVirtual.DelayedCall(150f / SpeedDic[JumpID]*0.38f, () =>
                {
                    Vector3 temppos = fish.transform.position;
                    temppos.y = -14;
                    temppos.x -= 19;
                    temppos.z -= 3;


                }, true);
                JingyuPosition += Random.Range(400f, 600f);
            }
        }
        else
        {
        }
    }

    void CreateNewShip()
    {
        // A ship is spawned once the ball is within 300 units of the next ship position. The next
        // ship is placed 100 to 300 units further on.
        if(BallTransform.transform.position.z + 300 > _shipPosition)
        {
            GameObject newShip = ship.Spawn(ShipPool, new Vector3(-15, -13, _shipPosition));
            newShip.transform.rotation = Quaternion.Euler(-90,0,0);
            _shipPosition += Random.Range(100f, 300f);
        }
    }
    /// <summary>
    /// Fills SpeedDic so that key i + 1 holds the speed of beat i, and key 0 holds the first band's
    /// speed. When a beat's value reaches SpeedUpLimit, the band speed is multiplied by SpeedUp.
    /// SpeedDic must be empty on entry, since Add throws on duplicate keys.
    /// </summary>
    private void SetSpeedList()
    {
        if(GamePlayMode==GameMode.Endless)
        {
                SpeedDic.Add(0, Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[0].speed);
                speedindex = 0;
            
            for (int i = 0; i < MaxID; i++)
            {
                // Endless bands are inclusive ranges, searched from the last matched band, so they
                // must be in ascending order. A beat that matches no band keeps the previous
                // band's speed.
                for (int j = speedindex; j < Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict.Count; j++)
                {
                    if (i >= Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[j].platformMin && i <= Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[j].platformMax)
                    {
                        speedindex = j;
                        break;
                    }
                }

                if (Singleton<AudioManager>.Instance.MusicBeatList[i] >= SpeedUpLimit)
                {
                    SpeedDic.Add(i + 1, Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[speedindex].speed * SpeedUp);
                }
                else
                {
                    SpeedDic.Add(i + 1, Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[speedindex].speed);
                }
            }
        }
        else if (GamePlayMode==GameMode.Single)
        {
            SpeedDic.Add(0, Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[0].Speed);
            float tempspeed = 0;
            for (int i = 0; i < MaxID; i++)
            {
                // Single-mode bands are half-open ranges [StartID, EndID), searched from the first
                // band each time. A beat outside every band keeps the last speed, which is 0
                // before any match.
                for (int j = 0; j < Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed.Count; j++)
                {
                    if (i < Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[j].EndID && i >= Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[j].StartID)
                    {
                        tempspeed = Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[j].Speed;
                        break; ;
                    }
                }

                if (Singleton<AudioManager>.Instance.MusicBeatList[i] >= SpeedUpLimit)
                {
                    SpeedDic.Add(i + 1, tempspeed * SpeedUp);
                }
                else
                {
                    SpeedDic.Add(i + 1, tempspeed);
                }
            }
        }
    }

    /// <summary>
    /// Appends speeds for IDs LastMaxID + 1 to MaxID. MusicBeatList is read from index 0 at i -
    /// LastMaxID, so it must hold only the new song's beats. The Endless band search continues from
    /// the last speedindex.
    /// </summary>
    private void ReSetSpeedList()
    {
        if(GamePlayMode==GameMode.Endless)
        {
            for (int i = LastMaxID; i < MaxID; i++)
            {
                for (int j = speedindex; j < Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict.Count; j++)
                {
                    if (i >= Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[j].platformMin && i <= Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[j].platformMax)
                    {
                        speedindex = j;
                        break;
                    }
                }
                if (Singleton<AudioManager>.Instance.MusicBeatList[i - LastMaxID] >= SpeedUpLimit)
                {
                    SpeedDic.Add(i + 1, Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[speedindex].speed * SpeedUp);
                }
                else
                {
                    SpeedDic.Add(i + 1, Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[speedindex].speed);
                }
            }
        }
        else if(GamePlayMode==GameMode.Single)
        {
            float tempspeed = 0;
            for (int i = LastMaxID; i < MaxID; i++)
            {
                for (int j = 0; j < Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed.Count; j++)
                {
                    if (i < Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[j].EndID && i >= Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[j].StartID)
                    {
                        tempspeed = Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[j].Speed;
                        break; ;
                    }
                }

                if (Singleton<AudioManager>.Instance.MusicBeatList[i - LastMaxID] >= SpeedUpLimit)
                {
                    SpeedDic.Add(i + 1, tempspeed * SpeedUp);
                }
                else
                {
                    SpeedDic.Add(i + 1, tempspeed);
                }
            }
        }
    }

    /// <summary>
    /// Gives the Endless band speed for a platform ID without the SpeedUp factor. ID 0 maps to the
    /// first band, and ID n maps to beat n - 1. When no band matches, the result is 0.
    /// </summary>
    private float GetSpeed(int ID)
    {
        float rangeSpeed = 0;
        if (ID == 0)
        {
            return Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[0].speed;
        }
        else
        {
            ID--;
            for (int j = 0; j < Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict.Count; j++)
            {
                if (ID >= Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[j].platformMin && ID <= Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[j].platformMax)
                {
                    rangeSpeed = Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[j].speed;
                    break;
                }
            }
        }
        return rangeSpeed;
    }


    /// <summary>
    /// Each platform's time is distance / speed × beat value. For example, distance 20, speed 40
    /// and beat 2 give 1.0. NotesTimeDictionary and BeatDictionary use the same i + 1 keys as
    /// SpeedDic, and the SpeedUp factor is not applied to these times.
    /// </summary>
    public void SetNoteTime(int MaxID)
    {
        if(GamePlayMode==GameMode.Endless)
        {
            NotesTimeDictionary.Add(0, Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[0].distance / Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[0].speed * Singleton<AudioManager>.Instance.MusicBeatList[0]);
            BeatDictionary.Add(0, Singleton<AudioManager>.Instance.MusicBeatList[0]);
            notetimeindex = 0;
            // In Endless mode the same times are summed into SongDuration, counting the start
            // platform once. SetScore uses that sum for the slider, and it is also kept in
            // LastSongDuration.
            SongDuration = Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[0].distance / Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[0].speed * Singleton<AudioManager>.Instance.MusicBeatList[0];
            for (int i = 0; i < MaxID; i++)
            {
                for (int j = notetimeindex; j < Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict.Count; j++)
                {
                    if (i >= Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[j].platformMin && i <= Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[j].platformMax)
                    {
                        notetimeindex = j;
                        break;
                    }
                }
                NotesTimeDictionary.Add(i + 1, Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[notetimeindex].distance / Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[notetimeindex].speed * Singleton<AudioManager>.Instance.MusicBeatList[i]);
                BeatDictionary.Add(i + 1, Singleton<AudioManager>.Instance.MusicBeatList[i]);
                SongDuration += Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[notetimeindex].distance / Singleton<DataManager>.Instance.PlatformspeedList.PlatformspeedDict[notetimeindex].speed * Singleton<AudioManager>.Instance.MusicBeatList[i];
            }
            LastSongDuration = SongDuration;
        }
        else if(GamePlayMode==GameMode.Single)
        {
            NotesTimeDictionary.Add(0, Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[0].Distance/Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[0].Speed * Singleton<AudioManager>.Instance.MusicBeatList[0]);
            BeatDictionary.Add(0, Singleton<AudioManager>.Instance.MusicBeatList[0]);
            float noteTime = 0;
            for (int i = 0; i < MaxID; i++)
            {
                for (int j = 0; j < Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed.Count; j++)
                {
                    if (i < Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[j].EndID && i >= Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[j].StartID)
                    {
                        // A beat outside every band reuses the previous beat's time, which is 0
                        // before any match. SongDuration is not computed in Single mode.
                        noteTime = Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[j].Distance / Singleton<DataManager>.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[j].Speed * Singleton<AudioManager>.Instance.MusicBeatList[i];
                        break; ;
                    }
                }   
                NotesTimeDictionary.Add(i + 1, noteTime);
                BeatDictionary.Add(i + 1, Singleton<AudioManager>.Instance.MusicBeatList[i]);
            }
        }
    }
    #endregion
}
