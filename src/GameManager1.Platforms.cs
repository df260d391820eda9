/*
 * Lays out and streams the platforms the ball bounces along in time with the music. Gap times for
 * each beat come from the current song's beat lengths and the speed tables, and are keyed by
 * platform ID in NotesTimeDictionary and BeatDictionary. Platform Z positions are chained from
 * those gaps. Platforms are spawned from pools as the ball comes within StartZ of them, given
 * items and sometimes a sideways animation, and airborne rewards are placed over long gaps. Passed
 * platforms are recycled and their entries dropped. The IDs in use run from LastMaxID to MaxID,
 * and appending a song moves that window forward; times must exist before Z is chained, and Z must
 * exist before spawning.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public partial class GameManager1 : Singleton<GameManager1>
{
    #region 方法

    //初始化dic中音乐节拍和平台速度等信息的函数
    public void ReSetNoteTime(int MaxID)
    {
        
        // Fills NotesTimeDictionary and BeatDictionary for beat IDs LastMaxID to MaxID - 1,
        // storing each under ID + 1 so that key k holds the gap that ends at platform k. The MaxID
        // parameter hides the field of the same name, so the range is whatever the caller passes.
        // Dictionary.Add throws on an existing key, so a range can be filled only once until its
        // keys are removed.
        if (GamePlayMode == GameMode.Endless)
        {
            
            
            // SongDuration restarts at zero, so it ends up as the summed seconds of this batch
            // only, not of every song so far.
            SongDuration = 0f;
            // MusicBeatList holds only the new song's beats, hence the j - LastMaxID offset: with
            // LastMaxID 120, beat ID 120 reads list entry 0.
            for (int j = LastMaxID; j < MaxID; j++)
            {   
                //判断从上一个音乐的最后一个节拍到这次初始化的最后一个节拍，每一个节拍都属于哪个速度对应的节拍
                for (int i = notetimeindex; i < DataManager.Instance.PlatformspeedList.PlatformspeedDict.Count; i++)
                {
                    // notetimeindex persists between calls and the search starts from it, so the
                    // speed tier never moves backwards. Ranges are inclusive at both ends; when no
                    // tier contains j, the previous tier stays in use.
                    if (j >= DataManager.Instance.PlatformspeedList.PlatformspeedDict[i].platformMin &&
                        j <= DataManager.Instance.PlatformspeedList.PlatformspeedDict[i].platformMax)
                    {
                        // Gap time is distance / speed times the beat length: distance 10 and
                        // speed 5 with a beat of 2 give 4 seconds. That time is stored as
                        // NotesTimeDictionary[j + 1] and added to SongDuration, while the raw beat
                        // length goes to BeatDictionary[j + 1].
                        notetimeindex = i;
                        break;
                    }
                }
                //计算每一个节拍点的时间
                NotesTimeDictionary.Add(j + 1, (DataManager.Instance.PlatformspeedList
                                               .PlatformspeedDict[notetimeindex].distance /
                                               DataManager.Instance.PlatformspeedList.PlatformspeedDict[notetimeindex]
                                                   .speed) *
                                              AudioManager.Instance.MusicBeatList[j - LastMaxID]);

                //音乐总时长
                SongDuration = SongDuration + (DataManager.Instance.PlatformspeedList
                                                   .PlatformspeedDict[notetimeindex].distance /
                                               DataManager.Instance.PlatformspeedList.PlatformspeedDict[notetimeindex]
                                                   .speed) * AudioManager.Instance.MusicBeatList[j - LastMaxID];
                //每个节拍的长短
                BeatDictionary.Add(j + 1, AudioManager.Instance.MusicBeatList[j - LastMaxID]);
            }
        }
        else if (GamePlayMode == GameMode.Single)
        {
            
            // noteTime lives outside the loop, so a beat ID that no speed segment covers reuses
            // the previous beat's time, or 0 for the first beat of the call.
            float noteTime = 0;
            for (int i = LastMaxID; i < MaxID; i++)
            {
                for (int j = 0; j < DataManager.Instance.SongSingleList.SongSingleDict[SingleSongName].speed.Count;
                    j++)
                {
                    // Segments are half-open, with StartID inclusive and EndID exclusive, unlike
                    // the inclusive ranges of the endless table; the first match wins.
                    if (i < DataManager.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[j].EndID &&
                        i >= DataManager.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[j].StartID)
                    {
                        // Example: Distance 12, Speed 6 and a beat of 1.5 give 3 seconds.
                        noteTime = (DataManager.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[j].Distance /
                                 DataManager.Instance.SongSingleList.SongSingleDict[SingleSongName].speed[j].Speed) *
                                AudioManager.Instance.MusicBeatList[i - LastMaxID];
                        break;
                    }
                }

                // Uses the same one-based keys as the endless branch, so key i + 1 is the gap
                // arriving at platform i + 1.
                NotesTimeDictionary.Add(i + 1, noteTime);

                BeatDictionary.Add(i + 1, AudioManager.Instance.MusicBeatList[i - LastMaxID]);
            }
        }
    }

    //给当前音乐绑定一个总分
    public void setsorce(int index, string note, string type)
    {
        // Records the note and type under index; Add throws if that index already has a score.
        Score score = new Score();
        score.Note = note;
        score.Type = type;
        MusicScoreDictionary.Add(index,score);
    }

    /// <summary>
    /// Starts the first song. NextMusicBeat, given the first speed tier's speed, must run before
    /// MusicBeatList is read, because MaxID is taken from its count.
    /// </summary>
    public void SetRandomnotePos()
    {
        //选择谱面
        AudioManager.Instance.NextMusicBeat(DataManager.Instance.PlatformspeedList.PlatformspeedDict[0].speed);
        AudioManager.Instance.NextMusic();
        // IDs start at zero here, so platforms 0 to MaxID - 1 cover exactly this song's beats;
        // ReSetRandomnotePos later appends further songs after this range.
        MaxID = AudioManager.Instance.MusicBeatList.Count;
        Musiclist.Add(0);
        for (int i = 0; i < AudioManager.Instance.MusicBeatList.Count; i++)
        {
        }

        // The newest entry of MusicList is taken as the current song, and its bpm value is looked
        // up by that name in SongStoreDict, which throws if the name is absent.
        TempSongName = AudioManager.Instance.MusicList[AudioManager.Instance.MusicList.Count - 1];
        TempBpm = DataManager.Instance.SongStoreList.SongStoreDict[TempSongName].bpmVar;

        if (GamePlayMode == GameMode.Endless)
        {
            // Endless mode restarts the progress slider for the new song; running slider tweens
            // are killed before the value is reset so they cannot move it again.
            SongSlider.DOKill();
            SongSlider.value = 0;
            SongDuration = 0f;

            SongMaxCount = AudioManager.Instance.MusicBeatList.Count;
        }


        // RandomnotePos gets one slot per platform ID before Randomnotinit runs.
        RandomnotePos = new int[MaxID];
        Randomnotinit();
    }

    public void ReSetRandomnotePos()
    {
        // Appends the next song to the track, generating its beat list with the speed of the
        // platform the ball jumped from, SpeedDic[JumpID].
        AudioManager.Instance.NextMusicBeat(SpeedDic[JumpID]);

        // The ID window slides forward: with MaxID 120 and a new song of 80 beats, LastMaxID
        // becomes 120 and MaxID 200. ReSetNoteTime, PanelInit and ReSkyAwardInit can then work on
        // IDs 120 to 199 alone.
        LastMaxID = MaxID;
        MaxID = MaxID + AudioManager.Instance.MusicBeatList.Count;

        for (int i = 0; i < AudioManager.Instance.MusicList.Count; i++)
        {
        }

        // Logs the name of the newest song through Debug.LogError, so it shows as an error in the
        // console.
        Debug.LogError("name : " + AudioManager.Instance.MusicList[AudioManager.Instance.MusicList.Count - 1]);

        ReRandomnotinit();
    }

    //回收板子
    void RecyclePanel()
    {
        // Only the oldest platform, PanelPool's first child, is handled per call; its name is its
        // platform ID, as set when it was spawned.
        if (PanelPool.childCount > 0)
        {
            int oldestID = int.Parse(PanelPool.GetChild(0).name);

            // Platform 0 has no data keyed by oldestID - 1, so nothing is removed for it.
            if (oldestID != 0)
            {
                
                // Entries keyed oldestID and oldestID - 1 are dropped. Beat and speed data use one-based
                // keys, while the time, lane and Z data for the gap before this platform use oldestID
                // - 1.
                SpeedDic.Remove(int.Parse(PanelPool.GetChild(0).name));
                BeatDictionary.Remove(oldestID);
                RandomnotePoesDic.Remove(oldestID - 1);
                NotesTimeDictionary.Remove(oldestID - 1);
                PanelZDictionary.Remove(oldestID - 1);

            }
            // The data removal above runs on every call, even when the distance test keeps the
            // platform; Remove on an absent key just returns false. Final platforms are recycled
            // at once without the distance test.
            if (PanelTypeList[int.Parse(PanelPool.GetChild(0).name)] != PanelType.Final)
            {
                // Non-final platforms go back to the pool once the ball is more than EndZ -
                // DisappearZ past them along Z.
                if (BallTransform.transform.position.z - PanelPool.GetChild(0).transform.position.z >
                    EndZ - DisappearZ)
                {
                    // A third child is an extra object on top of the platform and is recycled on
                    // its own before the platform.
                    if (PanelPool.GetChild(0).childCount == 3)
                    {
                        PanelPool.GetChild(0).GetChild(PanelPool.GetChild(0).childCount - 1).Recycle();
                    }
                
                    // A single child under child 1 has its PanelColor state reset before
                    // recycling, so a later spawn of it starts from the reset state.
                    if (PanelPool.GetChild(0).GetChild(1).childCount == 1)
                    {
                        PanelPool.GetChild(0).GetChild(1).GetChild(0).GetComponent<PanelColor>().ChangePanelReset();
                        PanelPool.GetChild(0).GetChild(1).GetChild(0).Recycle();
                    }

                    PanelPool.GetChild(0).Recycle();
                    
                }
            }
            else
            {
                PanelPool.GetChild(0).Recycle();
            }
        }
    }

    /// <summary>
    /// Builds the opening stretch. It works out how many platforms fit between FirstZ and StartZ
    /// and spawns them at once. It then computes Z for the rest of the song without spawning,
    /// leaving SpawnID for CreatNewPanel to continue from.
    /// </summary>
    void PrePanelInit()
    {
        // Each gap's length is its time times its speed. Example: a span of 30 and gaps of 10, 12
        // and 15 give running sums of 10 and 22; at i = 2 the sum of 37 exceeds 30, so ID becomes
        // 3 and platforms 0 to 2 are spawned. If no sum exceeds the span, ID keeps its previous
        // value.
        float spawnSpan = StartZ - FirstZ;
        float distance = 0f;
        // The loop starts at key 0, so NotesTimeDictionary and SpeedDic must already hold key 0
        // and every key up to the first gap that crosses the span.
        for (int i = 0; i < NotesTimeDictionary.Count; i++)
        {
            if (distance + NotesTimeDictionary[i] * SpeedDic[i] > spawnSpan)
            {
                ID = i + 1;
                break;
            }

            distance += NotesTimeDictionary[i] * SpeedDic[i];
        }

        int CreatIDMax = ID;
        SpawnID = ID;
        float tempX = 0f;
        float tempZ = 0f;
        for (int i = 0; i < CreatIDMax; i++)
        {
            //计算每一片板子Z轴的距离
            if (i > 0)
            {
                // Z accumulates gap by gap from FirstZ, so platform i sits at FirstZ plus gaps 1
                // to i.
                tempZ = tempZ + NotesTimeDictionary[i] * SpeedDic[i];
            }
            else
            {
                tempZ = FirstZ;
            }

            // RandomnotePoesDic holds a one-based lane number; subtracting 1 indexes
            // StartTransformList, whose X becomes the platform's X.
            tempX = StartTransformList[RandomnotePoesDic[i] - 1].transform.position.x;


            //记录每一片板子Z轴的坐标
            PanelZDictionary.Add(i, tempZ);

            // positionY is running state shared with CreatNewPanel: each platform's height is the
            // previous height plus GetPositionYMove, and the heights are queued in spawn order.
            positionY += GetPositionYMove(i,positionY);
            listPlatformY.Enqueue(positionY);
            if (GamePlayMode == GameMode.Single)
            {
                // In Single mode, TreasureList holds target IDs that are consumed in order through
                // TreasureIndex. A normal platform at the target becomes a Treasure; any other
                // type pushes the target to the next ID, so the treasure lands on the first normal
                // platform at or after the target. Example: a target of 40 that falls on a diamond
                // moves to 41.
                if (TreasureList.Count > TreasureIndex)
                {
                    if (TreasureList[TreasureIndex] == i)
                    {
                        if (PanelTypeList[i] == PanelType.normal)
                        {
                            PanelTypeList[i] = PanelType.Treasure;
                            TreasureIndex = TreasureIndex + 1;
                        }
                        else
                        {
                            TreasureList[TreasureIndex] = TreasureList[TreasureIndex] + 1;
                        }
                    }
                }
            }
            GameObject p;

            // Bonus platforms use BallPanel1, Final uses FinalPlatform centred at X 0, and every
            // other type uses BallPanel; all are parented under PanelPool.
            if (PanelTypeList[i] == PanelType.bonus)
            {
                p = BallPanel1.Spawn(PanelPool, new Vector3(tempX, positionY, tempZ));
            }
            else if (PanelTypeList[i] == PanelType.Final)
            {
                p = FinalPlatform.Spawn(PanelPool, new Vector3(0f, positionY, tempZ));
            }
            else
            {
                p = BallPanel.Spawn(PanelPool, new Vector3(tempX, positionY, tempZ));
            }

            // Given the one-based keys, BeatDictionary[i + 1] is the beat length of the gap
            // leaving platform i.
            p.GetComponent<Platform>().Beat = BeatDictionary[i + 1];

            //板子渐变缩小
            PanelMinScale = 1.5f;
            // Scale shrinks linearly with ID and is floored at 1.5. With PanelMaxScale 2.4 and a
            // step of 0.01, platform 50 gets 1.9, and platform 100 would get 1.4, clamped to 1.5.
            // PanelScale keeps the last value so CreatNewPanel can keep shrinking from it.
            float s = Mathf.Max(PanelMaxScale - i * PerPanelChangeScale, PanelMinScale);
            PanelScale = s;
            if (PanelTypeList[i] != PanelType.Final)
            {
                p.GetComponent<PanelColor>().SetPanelScale(s, LevelType.levalOcean2);
            }

            // The ID used as the name is what RecyclePanel, CreatRestartSkyReward and
            // GameObject.Find(JumpID) use to identify platforms.
            p.name = i.ToString();

            // Each type adds its own item; here bonus and obstacle items get 1.8 times the
            // platform scale, and diamonds get 0.7.
            if (PanelTypeList[i] == PanelType.Easteregg)
            {
                CreatBounes(i);
            }

            if (PanelTypeList[i] == PanelType.bonus)
            {
                CreatBaidian(i, s * 1.8f);
            }

            if (PanelTypeList[i] == PanelType.obstacle)
            {
                CreatObstacle(i, s * 1.8f);
            }

            if (PanelTypeList[i] == PanelType.diamond)
            {
                CreatDiamond(i, s * 0.7f);
            }

            if (PanelTypeList[i] == PanelType.Treasure)
            {
                CreatTreatrueBox(i);
            }

            // stage1 to stage3 share CreatStage1, and stage4 to stage6 share CreatStage2.
            if (PanelTypeList[i] == PanelType.stage1 || PanelTypeList[i] == PanelType.stage2 ||
                PanelTypeList[i] == PanelType.stage3)
            {
                CreatStage1(i);
            }

            if (PanelTypeList[i] == PanelType.stage4 || PanelTypeList[i] == PanelType.stage5 ||
                PanelTypeList[i] == PanelType.stage6)
            {
                CreatStage2(i);
            }


            bool RandomIsMove = false;
            // && binds tighter than ||, so this reads as a normal platform beyond ID 20 or a
            // diamond beyond ID 100, each only when the gap arriving at the platform is exactly
            // one beat.
            if (PanelTypeList[i] == PanelType.normal && i > 20 && BeatDictionary[i] == 1 ||
                PanelTypeList[i] == PanelType.diamond && i > 100 && BeatDictionary[i] == 1)
            {
                // Range(1, 100) on ints returns 1 to 99. RandomMoveCount is a pity counter: each
                // miss adds 5 and a hit resets it to 0, so the next eligible platform after a move
                // cannot move. The odds then rise by about 5 in 99 per miss, and a count of 99 or
                // more makes the move certain.
                int RandomValue = UnityEngine.Random.Range(1, 100);
                if (RandomValue <= RandomMoveCount)
                {
                    float TargetX = 0f;
                    float RandomVerticalSpeed = 0f;
                    float VerticalMiddleUpTime = 0f;
                    float VerticalMiddleDownTime = 0f;
                    // The ID tier sets the vertical speed and the up and down phase times. Within
                    // a tier the lane decides the target X, and the middle lane picks -3.4 or 3.4
                    // at random.
                    if (i <= 150)
                    {
                        RandomVerticalSpeed = 1.5f; //纵向速度
                        VerticalMiddleUpTime = 0.3f;
                        VerticalMiddleDownTime = 0.5f;
                        // Lane indexes 0 to 4 map to targets 0, 1.7, ±3.4, -1.7 and 0 up to ID
                        // 300; tiers above 300 use 1.7, 3.4, ±3.4, -3.4 and -1.7.
                        if (RandomnotePoesDic[i] - 1 == 0)
                        {
                            TargetX = 0f;
                        }
                        else if (RandomnotePoesDic[i] - 1 == 1)
                        {
                            TargetX = 1.7f;
                        }
                        else if (RandomnotePoesDic[i] - 1 == 2)
                        {
                            if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                            {
                                TargetX = -3.4f;
                            }
                            else
                            {
                                TargetX = 3.4f;
                            }
                        }
                        else if (RandomnotePoesDic[i] - 1 == 3)
                        {
                            TargetX = -1.7f;
                        }
                        else if (RandomnotePoesDic[i] - 1 == 4)
                        {
                            TargetX = 0;
                        }
                    }
                    else if (i > 150 && i <= 300)
                    {
                        RandomVerticalSpeed = 1.2f; //纵向速度
                        VerticalMiddleUpTime = 0.2f;
                        VerticalMiddleDownTime = 0.4f;
                        if (RandomnotePoesDic[i] - 1 == 0)
                        {
                            TargetX = 0f;
                        }
                        else if (RandomnotePoesDic[i] - 1 == 1)
                        {
                            TargetX = 1.7f;
                        }
                        else if (RandomnotePoesDic[i] - 1 == 2)
                        {
                            if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                            {
                                TargetX = -3.4f;
                            }
                            else
                            {
                                TargetX = 3.4f;
                            }
                        }
                        else if (RandomnotePoesDic[i] - 1 == 3)
                        {
                            TargetX = -1.7f;
                        }
                        else if (RandomnotePoesDic[i] - 1 == 4)
                        {
                            TargetX = 0;
                        }
                    }
                    else if (i > 300 && i <= 500)
                    {
                        RandomVerticalSpeed = 1.5f; //纵向速度
                        VerticalMiddleUpTime = 0.1f;
                        VerticalMiddleDownTime = 0.3f;
                        if (RandomnotePoesDic[i] - 1 == 0)
                        {
                            TargetX = 1.7f;
                        }
                        else if (RandomnotePoesDic[i] - 1 == 1)
                        {
                            TargetX = 3.4f;
                        }
                        else if (RandomnotePoesDic[i] - 1 == 2)
                        {
                            if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                            {
                                TargetX = -3.4f;
                            }
                            else
                            {
                                TargetX = 3.4f;
                            }
                        }
                        else if (RandomnotePoesDic[i] - 1 == 3)
                        {
                            TargetX = -3.4f;
                        }
                        else if (RandomnotePoesDic[i] - 1 == 4)
                        {
                            TargetX = -1.7f;
                        }
                    }
                    else
                    {
                        RandomVerticalSpeed = 1.5f; //纵向速度
                        VerticalMiddleUpTime = 0.1f;
                        VerticalMiddleDownTime = 0.3f;
                        if (RandomnotePoesDic[i] - 1 == 0)
                        {
                            TargetX = 1.7f;
                        }
                        else if (RandomnotePoesDic[i] - 1 == 1)
                        {
                            TargetX = 3.4f;
                        }
                        else if (RandomnotePoesDic[i] - 1 == 2)
                        {
                            if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                            {
                                TargetX = -3.4f;
                            }
                            else
                            {
                                TargetX = 3.4f;
                            }
                        }
                        else if (RandomnotePoesDic[i] - 1 == 3)
                        {
                            TargetX = -3.4f;
                        }
                        else if (RandomnotePoesDic[i] - 1 == 4)
                        {
                            TargetX = -1.7f;
                        }
                    }


                    // The animation runs from the platform's X to TargetX with the tier's vertical
                    // speed and phase times.
                    p.GetComponent<PanelColor>().SetPanelAnim(tempX, TargetX, RandomVerticalSpeed, VerticalMiddleUpTime,
                        VerticalMiddleDownTime);
                    RandomMoveCount = 0;
                    RandomIsMove = true;
                }
                else
                {
                    RandomIsMove = false;
                    RandomMoveCount = RandomMoveCount + 5;
                }
            }
        }

        // Z for platforms not yet spawned continues the chain from the last spawned one, so
        // CreatNewPanel only has to look the values up.
        for (int i = ID; i < MaxID; i++)
        {
            PanelZDictionary.Add(i, PanelZDictionary[i - 1] + NotesTimeDictionary[i] * SpeedDic[i]);
        }

        // The finish marker sits halfway through the gap after the last platform, since only the
        // product is halved. Example: a last Z of 500 with a next gap time of 2 and speed of 10
        // gives 510. This needs key MaxID, one past the last platform, in both NotesTimeDictionary
        // and SpeedDic.
        FinishList.Enqueue(PanelZDictionary[MaxID - 1] + NotesTimeDictionary[MaxID] * SpeedDic[MaxID] / 2);
    }

    //计算板子Z轴坐标
    void PanelInit()
    {
        // For a newly appended song, Z continues from platform LastMaxID - 1, which must still be
        // in PanelZDictionary. A finish marker is queued for the new end the same way as in
        // PrePanelInit.
        for (int i = LastMaxID; i < MaxID; i++)
        {
            PanelZDictionary.Add(i, PanelZDictionary[i - 1] + NotesTimeDictionary[i] * SpeedDic[i]);
        }

        FinishList.Enqueue(PanelZDictionary[MaxID - 1] + NotesTimeDictionary[MaxID] * SpeedDic[MaxID] / 2);
    }

    //刚开始创建小球穿梭奖励
    void SkyAwardInit()
    {
        // Gaps of two beats or more get airborne rewards at each whole beat inside the gap.
        // Example: a beat of 3 gives fractions 1/3 and 2/3, and a beat of 2.5 rounds up to 3 and
        // gives 0.4 and 0.8. Because j starts at 1 and stays below the beat, no point falls on a
        // platform. Gap i runs from platform i - 1 to i, and only gaps ending at platforms 1 to
        // MaxID - 2 are covered.
        for (int i = 1; i < MaxID - 1; i++)
        {
            if (BeatDictionary[i] >= 2)
            {
                for (int j = 1; j < Mathf.CeilToInt(BeatDictionary[i]); j++)
                {
                    float time = j / BeatDictionary[i];
                    float tempX = 0;
                    // X slides between the two platforms' lane X values in proportion to the
                    // fraction.
                    tempX = Mathf.Lerp(StartTransformList[RandomnotePoesDic[i - 1] - 1].transform.position.x,
                        StartTransformList[RandomnotePoesDic[i] - 1].transform.position.x, time);

                    float tempY = 0;
                    // Y traces an arc that peaks at 2.5 at the midpoint: OutCubic up over the
                    // first half and InCubic down over the second. A fraction of 1/3, for example,
                    // is two thirds of the way through the rising half.
                    if (time == 0.5f)
                    {
                        tempY = 2.5f;
                    }
                    else if (time < 0.5 && time > 0)
                    {
                        tempY = DOVirtual.EasedValue(0, 2.5f, time / 0.5f, Ease.OutCubic);
                    }
                    else if (time < 1 && time > 0.5)
                    {
                        tempY = DOVirtual.EasedValue(2.5f, 0, (time - 0.5f) / 0.5f, Ease.InCubic);
                    }


                    float tempZ = 0;
                    // Z is interpolated linearly between the two platforms' Z values.
                    tempZ = ((PanelZDictionary[i - 1] +
                              (PanelZDictionary[i] - PanelZDictionary[i - 1]) * time));
                    SkyAwardList.Add(new Vector3(tempX, tempY, tempZ));
                }
            }
        }
    }

    void ReSkyAwardInit()
    {
        // Places rewards the same way for an appended song, starting at gap LastMaxID, which needs
        // platform LastMaxID - 1's lane and Z to still be present.
        for (int i = LastMaxID; i < MaxID - 1; i++)
        {
            if (BeatDictionary[i] >= 2)
            {
                for (int j = 1; j < Mathf.CeilToInt(BeatDictionary[i]); j++)
                {
                    float time = j / BeatDictionary[i];
                    float tempX = 0;
                    tempX = Mathf.Lerp(StartTransformList[RandomnotePoesDic[i - 1] - 1].transform.position.x,
                        StartTransformList[RandomnotePoesDic[i] - 1].transform.position.x, time);

                    float tempY = 0;
                    if (time == 0.5f)
                    {
                        tempY = 2.5f;
                    }
                    else if (time < 0.5 && time > 0)
                    {
                        tempY = DOVirtual.EasedValue(0, 2.5f, time / 0.5f, Ease.OutCubic);
                    }
                    else if (time < 1 && time > 0.5)
                    {
                        tempY = DOVirtual.EasedValue(2.5f, 0, (time - 0.5f) / 0.5f, Ease.InCubic);
                    }

                    float tempZ =
                        ((PanelZDictionary[i - 1] +
                          (PanelZDictionary[i] - PanelZDictionary[i - 1]) * time));
                    SkyAwardList.Add(new Vector3(tempX, tempY, tempZ));
                }
            }
        }
    }

    /// <summary>
    /// Sets up, paused, the first flight from EndZ to FirstZ at the first gap's speed. Example:
    /// FirstZ - EndZ of 20 at speed 10 gives 2 seconds, rising to Y 2.5 in 1 second and falling to
    /// 0 in the next.
    /// </summary>
    public void SoccerFirstTween()
    {
        //小球第一段移动
        float SoccerFirstDuration = (FirstZ - EndZ) / SpeedDic[0]; //记录下第一段移动的时间
        BallTransform.transform.DOMoveY(2.5f, SoccerFirstDuration / 2).SetEase(easeup);
        BallTransform.transform.DOMoveY(0, SoccerFirstDuration / 2).SetDelay(SoccerFirstDuration / 2).SetEase(easedown);
        // DOPause on a transform pauses every tween targeting it, so the two Y tweens are paused
        // here and the Z tween by the second call below; playing them is left to the caller.
        BallTransform.transform.DOPause();
        BallTransform.transform.DOMoveZ(FirstZ, (FirstZ - EndZ) / SpeedDic[0]).SetEase(Ease.Linear)
            .OnUpdate(() =>
            {
                // The shadow follows the ball on X and Z at a fixed height, and the camera is
                // advanced on the same update.
                playerShadow.position = new Vector3(BallTransform.transform.position.x, 0.45f,
                    BallTransform.transform.position.z);
            
                SmoothCamera2D.instance.DOUpdate();
            }).OnComplete(() => { CheckPanel(); })
            .OnStart(() =>
            {
                // OnStart fires when the paused tween first plays. The diamond count is reloaded
                // from PlayerPrefs, keeping the current value as the default when no key exists.
                diamond = PlayerPrefs.GetInt("Diamond", diamond);
                ShadowAnim(SoccerFirstDuration, 1f);
                   if (LastBaseBeat != AudioManager.Instance.GetBaseBeats())
                {
                    LastBaseBeat = AudioManager.Instance.GetBaseBeats();
              
                }
                // Endless mode raises onChangeMusic as the first flight starts.
                if (GamePlayMode == GameMode.Endless)
                {
                    ListenerManager.onChangeMusic.Invoke();
                }
            });
        BallTransform.transform.DOPause();
    }

    /// <summary>
    /// 开始游戏执行
    /// </summary>
    public void StartMusic()
    {
        // Starts the IEnumerator overload below as a coroutine, which waits OffsetLength seconds.
        StartCoroutine(StartMusic(OffsetLength));
    }

    public void SetStartPanelDisable()
    {
    }

    void StartPanelInit(int index)
    {
        // The start panel is placed under EndTransformList[2] and the ball is moved to that X. The
        // panel gets the maximum scale of 2.4, the same PanelMaxScale that PrePanelInit shrinks
        // from.
        PanelMaxScale = 2.4f;
        index = 3;
        _startPanel = StartPanel.Spawn(EndTransformList[index - 1]);
        _startPanel.name = "StartPanel";
        BallTransform.transform.position = new Vector3(EndTransformList[index - 1].transform.position.x,
            BallTransform.transform.position.y,
            BallTransform.transform.position.z);
        _startPanel.GetComponent<PanelColor>().SetPanelScale(PanelMaxScale, LevelType.levalOcean2);
    }

    IEnumerator StartGamePanel(float waitTime)
    {
        // Enables the game panel after waitTime seconds.
        yield return new WaitForSeconds(waitTime);
        GamePanel.GetComponent<GamePanel>().GametoEnable();
    }

    IEnumerator StartMusic(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }


    IEnumerator CreatNewBox(float waitTime)
    {
        // CreatBox runs at once; the wait comes after it and delays nothing before it.
        CreatBox();
        yield return new WaitForSeconds(waitTime);
    }


    void CreatNewFinishPoint()
    {
        // Spawns at most one finish marker per call, once the next queued Z is within StartZ + 100
        // ahead of the ball. The previous marker, if any, is recycled first, so only FinishiPool's
        // first child is replaced.
        if (FinishList.Count > 0)
        {
            if (FinishList.Peek() < BallTransform.transform.position.z + StartZ + 100f)
            {
                if (FinishiPool.childCount > 0)
                {
                    FinishiPool.GetChild(0).Recycle();
                }

                FinishPoint.Spawn(FinishiPool,
                    new Vector3(0f, 0f, FinishList.Dequeue()));

                ++SpawnFinishID;
            }
        }
    }

    void CreatNewSkyReward()
    {
    }

    void CreatRestartSkyReward()
    {
        // Rebuilds airborne rewards over gaps of two beats or more, using the platforms still in
        // PanelPool from JumpID on. Adjacent children are treated as consecutive platforms, which
        // relies on sibling order matching spawn order. The last child is skipped because each gap
        // needs child j + 1.
        int index = 0;
        // GameObject.Find looks up the platform by its name, which is the ID set when it was
        // spawned.
        float jumpPanelY = GameObject.Find(JumpID.ToString()).transform.position.y;
        for (int j = 0; j < PanelPool.childCount - 1; j++)
        {
            if (JumpID <= int.Parse(PanelPool.GetChild(j).name))
            {
                index++;
                float beat = PanelPool.GetChild(j).GetComponent<Platform>().Beat;
                if (beat >= 2)
                {
                    {
                        // SpawnAwardID ends up as the ID of the last platform that received
                        // rewards.
                        SpawnAwardID = int.Parse(PanelPool.GetChild(j).name);

                        for (int k = 1; k < Mathf.CeilToInt(beat); k++)
                        {
                            float time = k / beat;
                            float tempX = 0f;
                            float tempY = 0f;
                            float tempZ = 0f;
                            // The first SpwanPlatformNumber platforms from JumpID get an arc at X
                            // 0 based on the jump platform's height. Because pY and aY both equal
                            // that height, the peak is that height plus 2.5.
                            if (index <= SpwanPlatformNumber)
                            {
                                tempX = 0;
                                float pY = jumpPanelY;
                                float aY = jumpPanelY;
                                float middle = 2.5f + pY;
                                if (2.5f + pY < aY)
                                {
                                    middle = aY + 2.5f;
                                }

                                if (time == 0.5f)
                                {
                                    tempY = middle;
                                }
                                else if (time < 0.5 && time > 0)
                                {
                                    tempY = DOVirtual.EasedValue(aY, middle, time / 0.5f, Ease.OutCubic);
                                }
                                else if (time < 1 && time > 0.5)
                                {
                                    tempY = DOVirtual.EasedValue(middle, pY, (time - 0.5f) / 0.5f, Ease.InCubic);
                                }
                            }
                            else
                            {
                                // Further on, X follows the two platforms, and the peak sits 2.5
                                // above the higher of their two heights. Example: heights of 1 and
                                // 3 give a peak of 5.
                                tempX = Mathf.Lerp(PanelPool.GetChild(j).position.x,
                                    PanelPool.GetChild(j + 1).position.x, time);
                                float pY = PanelPool.GetChild(j + 1).position.y;
                                float aY = PanelPool.GetChild(j).position.y;

                                float middle = 2.5f + pY;
                                if (pY < aY)
                                {
                                    middle = aY + 2.5f;
                                }

                                if (time == 0.5f)
                                {
                                    tempY = middle;
                                }
                                else if (time < 0.5 && time > 0)
                                {
                                    tempY = DOVirtual.EasedValue(aY, middle, time / 0.5f, Ease.OutCubic);
                                }
                                else if (time < 1 && time > 0.5)
                                {
                                    tempY = DOVirtual.EasedValue(middle, pY, (time - 0.5f) / 0.5f, Ease.InCubic);
                                }
                            }

                            // In both cases Z interpolates between the positions of children j and
                            // j + 1.
                            tempZ = (PanelPool.GetChild(j).position.z +
                                     (PanelPool.GetChild(j + 1).position.z - PanelPool.GetChild(j).position.z) *
                                     time);

                            SkyDiamon.Spawn(SkyRewardPool, new Vector3(tempX,
                                tempY,
                                tempZ));
                        }
                    }
                }
            }
        }
    }

    //创建板子
    void CreatNewPanel()
    {
        // isCreatNew blocks re-entry while spawning is in progress and is cleared at the end.
        if (isCreatNew == false)
        {
            isCreatNew = true;

            if (SpawnID < MaxID)
            {
                // Spawns, in ID order, every platform whose Z is within StartZ ahead of the ball.
                // The dictionary lookup comes before the SpawnID check in the condition, so the
                // explicit break at MaxID keeps PanelZDictionary from being read one past the last
                // key.
                while (PanelZDictionary[SpawnID] < BallTransform.transform.position.z + StartZ && SpawnID < MaxID)
                {


                    float tempX = StartTransformList[RandomnotePoesDic[SpawnID] - 1].transform.position.x;
                    float tempZ = PanelZDictionary[SpawnID];
                    
                    // Height, treasure and prefab choices follow PrePanelInit and share positionY,
                    // TreasureIndex and RandomMoveCount with it.
                    positionY += GetPositionYMove(SpawnID, positionY);
                    listPlatformY.Enqueue(positionY);
                    if (GamePlayMode == GameMode.Single)
                    {
                        if (TreasureList.Count > TreasureIndex)
                        {
                            if (TreasureList[TreasureIndex] == SpawnID)
                            {
                                if (PanelTypeList[SpawnID] == PanelType.normal)
                                {
                                    PanelTypeList[SpawnID] = PanelType.Treasure;
                                    TreasureIndex = TreasureIndex + 1;
                                }
                                else
                                {
                                    TreasureList[TreasureIndex] = TreasureList[TreasureIndex] + 1;
                                }
                            }
                        }
                    }

                    GameObject p;
                    if (PanelTypeList[SpawnID] == PanelType.bonus)
                    {
                        p = BallPanel1.Spawn(PanelPool, new Vector3(tempX, positionY, tempZ));
                    }
                    else if (PanelTypeList[SpawnID] == PanelType.Final)
                    {
                        p = FinalPlatform.Spawn(PanelPool, new Vector3(0f, positionY, tempZ));
                    }
                    else
                    {
                        p = BallPanel.Spawn(PanelPool, new Vector3(tempX, positionY, tempZ));
                    }

                    p.GetComponent<Platform>().Beat = BeatDictionary[SpawnID + 1];

                    //板子渐变缩小
                    float nextScale = PanelScale - PerPanelChangeScale;
                    // Scale continues from the last spawned platform minus one step, floored at
                    // PanelMinScale.
                    if (nextScale <= PanelMinScale)
                    {
                        nextScale = PanelMinScale;
                    }

                    float s = Mathf.Max(nextScale, PanelMinScale);
                    PanelScale = s;
                    if (PanelTypeList[SpawnID] != PanelType.Final)
                    {
                        p.GetComponent<PanelColor>().SetPanelScale(PanelScale, LevelType.levalOcean2);
                    }

                    p.name = SpawnID.ToString();

                    if (PanelTypeList[SpawnID] == PanelType.Easteregg)
                    {
                        CreatBounes(SpawnID);
                    }

                    if (PanelTypeList[SpawnID] == PanelType.Treasure)
                    {
                        CreatTreatrueBox(SpawnID);
                    }

                    if (PanelTypeList[SpawnID] == PanelType.bonus)
                    {
                        // The item scale multipliers here are 0.7 for bonus items, 0.5 for
                        // obstacles and 0.7 for diamonds.
                        CreatBaidian(SpawnID, s * 0.7f);
                    }

                    if (PanelTypeList[SpawnID] == PanelType.obstacle)
                    {
                        CreatObstacle(SpawnID, s * 0.5f);
                    }

                    if (PanelTypeList[SpawnID] == PanelType.diamond)
                    {
                        CreatDiamond(SpawnID, s * 0.7f);
                    }

                    if (PanelTypeList[SpawnID] == PanelType.stage1 || PanelTypeList[SpawnID] == PanelType.stage2 ||
                        PanelTypeList[SpawnID] == PanelType.stage3)
                    {
                        CreatStage1(SpawnID);
                    }

                    if (PanelTypeList[SpawnID] == PanelType.stage4 || PanelTypeList[SpawnID] == PanelType.stage5 ||
                        PanelTypeList[SpawnID] == PanelType.stage6)
                    {
                        CreatStage2(SpawnID);
                    }


                    bool RandomIsMove = false;
                    // Uses the same eligibility rule and pity counter as PrePanelInit, with
                    // lane-to-target tables by SpawnID tier.
                    if (PanelTypeList[SpawnID] == PanelType.normal && SpawnID > 20 && BeatDictionary[SpawnID] == 1 ||
                        PanelTypeList[SpawnID] == PanelType.diamond && SpawnID > 100 && BeatDictionary[SpawnID] == 1)
                    {
                        int RandomValue = UnityEngine.Random.Range(1, 100);
                        if (RandomValue <= RandomMoveCount)
                        {
                            float TargetX = 0f;
                            float RandomVerticalSpeed = 0f;
                            float VerticalMiddleUpTime = 0f;
                            float VerticalMiddleDownTime = 0f;
                            if (SpawnID <= 150)
                            {
                                RandomVerticalSpeed = 1.5f; //纵向速度
                                VerticalMiddleUpTime = 0.3f;
                                VerticalMiddleDownTime = 0.5f;
                                if (RandomnotePoesDic[SpawnID] - 1 == 0)
                                {
                                    TargetX = 0f;
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 1)
                                {
                                    TargetX = 1.7f;
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 2)
                                {
                                    if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                                    {
                                        TargetX = -3.4f;
                                    }
                                    else
                                    {
                                        TargetX = 3.4f;
                                    }
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 3)
                                {
                                    TargetX = -1.7f;
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 4)
                                {
                                    TargetX = 0;
                                }
                            }
                            else if (SpawnID > 150 && SpawnID <= 300)
                            {
                                RandomVerticalSpeed = 1.2f; //纵向速度
                                VerticalMiddleUpTime = 0.3f;
                                VerticalMiddleDownTime = 0.5f;
                                if (RandomnotePoesDic[SpawnID] - 1 == 0)
                                {
                                    TargetX = 0f;
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 1)
                                {
                                    TargetX = 1.7f;
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 2)
                                {
                                    if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                                    {
                                        TargetX = -3.4f;
                                    }
                                    else
                                    {
                                        TargetX = 3.4f;
                                    }
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 3)
                                {
                                    TargetX = -1.7f;
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 4)
                                {
                                    TargetX = 0;
                                }
                            }
                            else if (SpawnID > 300 && SpawnID <= 500)
                            {
                                RandomVerticalSpeed = 1.5f; //纵向速度
                                VerticalMiddleUpTime = 0.2f;
                                VerticalMiddleDownTime = 0.4f;
                                if (RandomnotePoesDic[SpawnID] - 1 == 0)
                                {
                                    TargetX = 1.7f;
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 1)
                                {
                                    TargetX = 3.4f;
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 2)
                                {
                                    if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                                    {
                                        TargetX = -3.4f;
                                    }
                                    else
                                    {
                                        TargetX = 3.4f;
                                    }
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 3)
                                {
                                    TargetX = -3.4f;
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 4)
                                {
                                    TargetX = -1.7f;
                                }
                            }
                            else
                            {
                                RandomVerticalSpeed = 1.5f; //纵向速度
                                VerticalMiddleUpTime = 0.2f;
                                VerticalMiddleDownTime = 0.4f;
                                if (RandomnotePoesDic[SpawnID] - 1 == 0)
                                {
                                    TargetX = 1.7f;
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 1)
                                {
                                    TargetX = 3.4f;
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 2)
                                {
                                    if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                                    {
                                        TargetX = -3.4f;
                                    }
                                    else
                                    {
                                        TargetX = 3.4f;
                                    }
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 3)
                                {
                                    TargetX = -3.4f;
                                }
                                else if (RandomnotePoesDic[SpawnID] - 1 == 4)
                                {
                                    TargetX = -1.7f;
                                }
                            }


                            p.GetComponent<PanelColor>().SetPanelAnim(tempX, TargetX, RandomVerticalSpeed,
                                VerticalMiddleUpTime,
                                VerticalMiddleDownTime);
                            RandomMoveCount = 0;
                            RandomIsMove = true;
                        }
                        else
                        {
                            RandomIsMove = false;
                            RandomMoveCount = RandomMoveCount + 5;
                        }
                    }
                    // A random X offset of 0 to 0.9 is added to every platform except Final and
                    // Treasure ones; SetPanelAnim above received the unshifted tempX.
                    if (PanelTypeList[SpawnID] != PanelType.Final && PanelTypeList[SpawnID] != PanelType.Treasure)
                    {
                        Vector3 pos = p.transform.position;
                        pos.x = pos.x + UnityEngine.Random.Range(0f, 0.9f);
                        p.transform.position = pos;
                    }

                    SpawnID = SpawnID + 1;

                    // Stops as soon as the last platform of the current range has been spawned.
                    if (SpawnID == MaxID)
                    {
                        break;
                    }
                }
            }

            // Once every platform of the current range is spawned, the finish marker is checked
            // and ChangeMusic is called; this repeats on each call until MaxID grows.
            if (SpawnID == MaxID)
            {
                CreatNewFinishPoint();
                ChangeMusic();
            }


            isCreatNew = false;
        }
    }

    #endregion
}
