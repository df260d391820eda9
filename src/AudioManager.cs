/*
 * Sorts the player's owned songs into three speed tiers, caches each song's beat times, and picks
 * the next song and its beats from the current speed. When PTAudioCenter raises OnLoadingFinish,
 * the LoadMusic coroutine fills the tier lists, reads the tier thresholds from Preboot config and
 * loads every song once to copy its beat times into FullSpeedTimedataDic, reporting progress to
 * LoadingManager. NextMusicBeat then draws a song from the tier matching the speed and puts its
 * times in MusicBeatList, and NextMusic loads the drawn song. BuyMusic and LevelUnlockMusic add
 * newly owned songs to the same caches at runtime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using PTAudioFoundation;
using PTAudioPlugin;
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : Singleton<AudioManager>, IProgressContributor
{
    /// <summary>
    /// Loading progress counters: summusiccount is the number of songs queued by LoadMusic, and
    /// musiccount rises by one as each song is loaded into PTAudioCenter; GetProgress divides them.
    /// </summary>
    public float summusiccount = 0;
    public float musiccount = 0;
    /// <summary>
    /// Beat index to beat time, truncated to int, for the song last loaded through LoadMusics;
    /// GetTime rebuilds it.
    /// </summary>
    public Dictionary<int, int> TimedataDic = new Dictionary<int, int>();
    /// <summary>
    /// Song name to its beat times, filled once per song by the PreGetSpeed*Time methods, BuyMusic
    /// and LevelUnlockMusic. NextMusicBeat reads it, so every song that can be drawn needs an
    /// entry, and Add throws on a repeated name.
    /// </summary>
    public Dictionary<string, float[]> FullSpeedTimedataDic = new Dictionary<string, float[]>();
    /// <summary>
    /// Text assets of owned songs per tier, filled by LoadMusic and walked by the LoadSpeed*Musices
    /// coroutines to cache beat times.
    /// </summary>
    public List<TextAsset> Speed1List = new List<TextAsset>();
    public List<TextAsset> Speed2List = new List<TextAsset>();
    public List<TextAsset> Speed3List = new List<TextAsset>();
    /// <summary>
    /// Song name to its text asset; NextMusic uses it to load the drawn song.
    /// </summary>
    public Dictionary<string,TextAsset> FullSpeedTextDic = new Dictionary<string, TextAsset>();

    /// <summary>
    /// Per tier, Open holds songs that may still be drawn in the current round and Close holds
    /// those already drawn; NextMusicBeat moves names between them.
    /// </summary>
    public List<string> Speed1ListOpen = new List<string>();
    public List<string> Speed1ListClose = new List<string>();
    public List<string> Speed2ListOpen = new List<string>();
    public List<string> Speed2ListClose = new List<string>();
    public List<string> Speed3ListOpen = new List<string>();
    public List<string> Speed3ListClose = new List<string>();
    public Text text;
    public bool isPTaudioLoaded = false;
    /// <summary>
    /// Tier picked by SetSpeedIndex: 1, 2 or 3.
    /// </summary>
    public int playindex = 1;
    /// <summary>
    /// Tier thresholds read from config in LoadMusic. Until then they stay 0, so NextMusicBeat
    /// sends any positive speed to tier 3.
    /// </summary>
    private float speed1;
    private float speed2;
    private float speed3;

    //用来存储时间
    public Dictionary<int ,int[]> TimeDic = new Dictionary<int, int[]>();
    public List<int>[] TimeList = new List<int>[4];
    public List<int> TimesubList = new List<int>();
    /// <summary>
    /// Name of the song most recently drawn, shared by NextMusicBeat and NextMusic.
    /// </summary>
    private string tempname = string.Empty;


    /// <summary>
    /// Every song drawn by NextMusicBeat, in order; NextMusic loads its last entry.
    /// </summary>
    public List<string> MusicList = new List<string>();
    /// <summary>
    /// Beat times of the song most recently drawn, replaced on each NextMusicBeat call.
    /// </summary>
    public List<float> MusicBeatList = new List<float>();
    public PTAudioCenter m_Center;
    /// <summary>
    /// Text of the song in play. BuyMusic and LevelUnlockMusic load it again after reading another
    /// song's beats, so it must be set before they run.
    /// </summary>
    public TextAsset CurrentText { get; set; }
    public TextAsset[] m_MusicJsonFile;

    public int BPM = 90;
    /// <summary>
    /// Reused to build the PlayerPrefs key name_IsNew, so no new builder is made per call.
    /// </summary>
    StringBuilder stringbuilder = new StringBuilder();

    /// <summary>
    /// Empties every tier and the play history, then opens only songname, and only when its asset
    /// loads and the song is in MysongDic; otherwise all tiers stay empty. The name goes into the
    /// Open list of all three tiers, so the same song is drawn at any speed.
    /// </summary>
    public void InitSingleData(string songname)
    {
        MusicBeatList.Clear();
   
        Speed1ListOpen.Clear();
        Speed1ListClose.Clear();
        Speed2ListOpen.Clear();
        Speed2ListClose.Clear();
        Speed3ListOpen.Clear();
        Speed3ListClose.Clear();

        MusicList.Clear();

        var asset = Singleton<DataManager>.Instance.LoadAsset_Songs(songname) as TextAsset;
        if (asset != null && Singleton<DataManager>.Instance.MysongDic.ContainsKey(songname))
        {

            Speed1ListOpen.Add(songname);
        
            
            Speed1ListOpen.Add(songname);
           
            Speed2ListOpen.Add(songname);
           
            Speed2ListOpen.Add(songname);

       
            Speed3ListOpen.Add(songname);

     
            Speed3ListOpen.Add(songname);
        }

    }

    /// <summary>
    /// Rebuilds the Open lists from the three song groups but leaves the asset and beat caches as
    /// they are. A song enters its tier only when its asset loads and it is owned (in MysongDic).
    /// Close lists and MusicList are emptied, so the next draws start a fresh round.
    /// </summary>
    public void InitData()
    {
        MusicBeatList.Clear();

        Speed1ListOpen.Clear();
        Speed1ListClose.Clear();
        Speed2ListOpen.Clear();
        Speed2ListClose.Clear();
        Speed3ListOpen.Clear();
        Speed3ListClose.Clear();

        MusicList.Clear();


        foreach (var v in Singleton<DataManager>.Instance.SongGroup1List.SongGroup1Dict)
        {
            var asset = Singleton<DataManager>.Instance.LoadAsset_Songs(v.Value.songName) as TextAsset;
            if (asset != null && Singleton<DataManager>.Instance.MysongDic.ContainsKey(v.Value.songName))
            {
            
                Speed1ListOpen.Add(v.Value.songName);
             


            }
        }
        foreach (var v in Singleton<DataManager>.Instance.SongGroup2List.SongGroup2Dict)
        {
            var asset = Singleton<DataManager>.Instance.LoadAsset_Songs(v.Value.songName) as TextAsset;
            if (asset != null && Singleton<DataManager>.Instance.MysongDic.ContainsKey(v.Value.songName))
            {
                Speed2ListOpen.Add(v.Value.songName);
            }

        }
        foreach (var v in Singleton<DataManager>.Instance.SongGroup3List.SongGroup3Dict)
        {

            var asset = Singleton<DataManager>.Instance.LoadAsset_Songs(v.Value.songName) as TextAsset;
            if (asset != null && Singleton<DataManager>.Instance.MysongDic.ContainsKey(v.Value.songName))
            {
                Speed3ListOpen.Add(v.Value.songName);
            }
        }
    }

    void Update()
    {
    }


    /// <summary>
    /// Registers a song won through level progress. It counts the song in NewSongsCount and flags
    /// name_IsNew, then caches and files it the same way BuyMusic does. FullSpeedTextDic.Add and
    /// MysongDic.Add throw on a repeated key, so it must run only once per song that is not loaded
    /// yet.
    /// </summary>
    public void LevelUnlockMusic(string musicname)
    {
        int Newscounts =  PlayerPrefs.GetInt("NewSongsCount", 0);
        Newscounts++;
        PlayerPrefs.SetInt("NewSongsCount", Newscounts);
        // The shared builder is cleared before reuse; for a song named SongA the key becomes
        // SongA_IsNew.
        stringbuilder.Remove(0, stringbuilder.Length);
        stringbuilder.Append(musicname);
        stringbuilder.Append("_IsNew");
        PlayerPrefs.SetInt(stringbuilder.ToString(), 1);
        var asset = Singleton<DataManager>.Instance.LoadAsset_Songs(musicname) as TextAsset;
        FullSpeedTextDic.Add(musicname, asset);
            // Loading the song first makes GetBeatsTime report that song's beats, which are then
            // copied into a plain float array for the cache.
            Singleton<PTAudioCenter>.Instance.LoadMusic(asset.text);
            BeatData[] beatdatas;
            Singleton<PTAudioCenter>.Instance.GetBeatsTime(out beatdatas);
            float[] timescount = new float[(int)beatdatas.Length];
            for (var i = 0; i < beatdatas.Length; i++)
            {
                BeatData data = beatdatas[i];
                timescount[i] = data.BeatTime;
            }
            FullSpeedTimedataDic.Add(asset.name, timescount);




            // The store entry's group picks the tier. A group other than 1, 2 or 3 leaves the song
            // in no tier, so NextMusicBeat never draws it.
            if (Singleton<DataManager>.Instance.SongStoreList.SongStoreDict[asset.name].group == 1)
            {
                Speed1ListOpen.Add(asset.name);
               
            }
            else if (Singleton<DataManager>.Instance.SongStoreList.SongStoreDict[asset.name].group == 2)
            {
                Speed2ListOpen.Add(asset.name);
            
            }
            else if (Singleton<DataManager>.Instance.SongStoreList.SongStoreDict[asset.name].group == 3)
            {
                Speed3ListOpen.Add(asset.name);
          
            }


            // Storing 1 under the song name records ownership in PlayerPrefs.
            PlayerPrefs.SetInt(musicname, 1);
            Singleton<DataManager>.Instance.MysongDic.Add(musicname, Singleton<DataManager>.Instance.SongStoreList.SongStoreDict[musicname]);


            (Singleton<DataManager>.Instance.SortSongsDic[musicname] as SongRowData).IsUnlock = true;
            // Loading CurrentText again returns PTAudioCenter to the song in play after the beat
            // read above; CurrentText must not be null.
            Singleton<PTAudioCenter>.Instance.LoadMusic(this.CurrentText.text);
     
    }


    /// <summary>
    /// Registers a bought song: it caches the asset and beat times, files the song into its group's
    /// tier, saves ownership and marks it unlocked. Every cache is filled with Add, so buying a
    /// song that is already loaded throws ArgumentException.
    /// </summary>
    public void BuyMusic(string buyname)
    {
        var asset = Singleton<DataManager>.Instance.LoadAsset_Songs(buyname) as TextAsset;
        FullSpeedTextDic.Add(buyname, asset);
            Singleton<PTAudioCenter>.Instance.LoadMusic(asset.text);
            BeatData[] beatdatas;
            Singleton<PTAudioCenter>.Instance.GetBeatsTime(out beatdatas);
            float[] timescount = new float[(int)beatdatas.Length];
            for (var i = 0; i < beatdatas.Length; i++)
            {
                BeatData data = beatdatas[i];
                timescount[i] = data.BeatTime;
            }
            FullSpeedTimedataDic.Add(asset.name, timescount);

            if (Singleton<DataManager>.Instance.SongStoreList.SongStoreDict[asset.name].group == 1)
            {
                Speed1ListOpen.Add(asset.name);
              
            }
            else if (Singleton<DataManager>.Instance.SongStoreList.SongStoreDict[asset.name].group == 2)
            {
                Speed2ListOpen.Add(asset.name);
           
            }
            else if (Singleton<DataManager>.Instance.SongStoreList.SongStoreDict[asset.name].group == 3)
            {
                Speed3ListOpen.Add(asset.name);
      
            }

            // PlayerPrefs keeps ownership under the song name, while MysongDic is keyed by the
            // asset name.
            PlayerPrefs.SetInt(buyname, 1);
            Singleton<DataManager>.Instance.MysongDic.Add(asset.name, Singleton<DataManager>.Instance.SongStoreList.SongStoreDict[asset.name]);

            (Singleton<DataManager>.Instance.SortSongsDic[buyname] as SongRowData).IsUnlock = true;
            Singleton<PTAudioCenter>.Instance.LoadMusic(this.CurrentText.text);
 
     
    }

    /// <summary>
    /// Loads the song that NextMusicBeat drew last and makes it CurrentText. MusicList must not be
    /// empty, or the index Count - 1 is -1 and the call throws.
    /// </summary>
    public void NextMusic()
    {
        tempname = MusicList[MusicList.Count - 1];
        CurrentText = this.FullSpeedTextDic[tempname];
        Singleton<PTAudioCenter>.Instance.LoadMusic(this.FullSpeedTextDic[tempname].text);
    }

    /// <summary>
    /// 根据速度匹配相应的歌曲节拍
    /// </summary>
    public void NextMusicBeat(float speed)
    {

        // Tier 1 covers speeds up to speed1, tier 2 speeds above speed1 up to speed2, and tier 3
        // speeds above speed2; speeds above speed3 also use tier 3. Example: with Open [A,B,C],
        // drawing B leaves Open [A,C] and Close [B]; drawing A leaves Open [C] and Close [B,A];
        // the next call plays C, Open becomes [B,A] and Close becomes [C].
        if (speed <= speed1)
        {
            // A tier of one song is empty once that song has played: it comes back.
            if (Speed1ListOpen.Count == 0)
                Speed1ListOpen.AddRange(Speed1ListClose);
            // With one song left it is played, and Close becomes the new Open. Only the song just
            // played stays in Close, so it cannot repeat right away.
            if (Speed1ListOpen.Count == 1)
            {
                tempname = Speed1ListOpen[0];
                MusicList.Add(tempname);
                Speed1ListOpen.Clear();
                foreach (var v in Speed1ListClose)
                {
                    Speed1ListOpen.Add(v);
                }
                Speed1ListClose.Clear();
                Speed1ListClose.Add(tempname);
                MusicBeatList.Clear();
                // FullSpeedTimedataDic must hold this song's times, or the indexer throws
                // KeyNotFoundException.
                MusicBeatList.AddRange(FullSpeedTimedataDic[tempname]);

            }
            else
            {
                int index = 0;
                // On a first game (no saved HighestScore) with nothing drawn yet, the first tier 1
                // song is always picked. Otherwise the index is random, and Random.Range with ints
                // excludes the upper bound, so it stays within the list.
                if (PlayerPrefs.GetInt("HighestScore",0) == 0 & MusicList.Count == 0)
                {
                    index = 0;
                }
                else
                {
                    index = UnityEngine.Random.Range(0, Speed1ListOpen.Count);
                }
             

                MusicList.Add(Speed1ListOpen[index]);
                tempname = Speed1ListOpen[index];
                Speed1ListOpen.Remove(tempname);
                Speed1ListClose.Add(tempname);
                MusicBeatList.Clear();
                MusicBeatList.AddRange(FullSpeedTimedataDic[tempname]);


            }
        }
        else if (speed <= speed2 && speed > speed1)
        {
            // Same round logic as tier 1, but the draw is always random.
            if (Speed2ListOpen.Count == 0)
                Speed2ListOpen.AddRange(Speed2ListClose);
            if (Speed2ListOpen.Count == 1)
            {
                tempname = Speed2ListOpen[0];
                MusicList.Add(tempname);
                Speed2ListOpen.Clear();
                foreach (var v in Speed2ListClose)
                {
                    Speed2ListOpen.Add(v);
                }
                Speed2ListClose.Clear();
                Speed2ListClose.Add(tempname);
                MusicBeatList.Clear();
                MusicBeatList.AddRange(FullSpeedTimedataDic[tempname]);
            }
            else
            {
                int index = UnityEngine.Random.Range(0, Speed2ListOpen.Count);

                MusicList.Add(Speed2ListOpen[index]);
                tempname = Speed2ListOpen[index];
                Speed2ListOpen.Remove(tempname);
                Speed2ListClose.Add(tempname);
                MusicBeatList.Clear();
                MusicBeatList.AddRange(FullSpeedTimedataDic[tempname]);


            }
        }
        else if (speed <= speed3 && speed > speed2)
        {
            if (Speed3ListOpen.Count == 0)
                Speed3ListOpen.AddRange(Speed3ListClose);

            if (Speed3ListOpen.Count == 1)
            {
                tempname = Speed3ListOpen[0];
                MusicList.Add(tempname);
                Speed3ListOpen.Clear();
                foreach (var v in Speed3ListClose)
                {
                    Speed3ListOpen.Add(v);
                }
                Speed3ListClose.Clear();
                Speed3ListClose.Add(tempname);
                MusicBeatList.Clear();
                MusicBeatList.AddRange(FullSpeedTimedataDic[tempname]);
            }
            else
            {
                int index = UnityEngine.Random.Range(0, Speed3ListOpen.Count);

                MusicList.Add(Speed3ListOpen[index]);
                tempname = Speed3ListOpen[index];
                Speed3ListOpen.Remove(tempname);
                Speed3ListClose.Add(tempname);
                MusicBeatList.Clear();
                MusicBeatList.AddRange(FullSpeedTimedataDic[tempname]);
                Debug.Log(MusicBeatList.Count);


            }
        }
        else
        {
            
            // Speeds above speed3 use the tier 3 lists, so this branch shares one round with the
            // branch above.
            if (Speed3ListOpen.Count == 0)
                Speed3ListOpen.AddRange(Speed3ListClose);
            if (Speed3ListOpen.Count == 1)
            {
                tempname = Speed3ListOpen[0];
                MusicList.Add(tempname);
                Speed3ListOpen.Clear();
                foreach (var v in Speed3ListClose)
                {
                    Speed3ListOpen.Add(v);
                }
                Speed3ListClose.Clear();
                Speed3ListClose.Add(tempname);
                MusicBeatList.Clear();
                MusicBeatList.AddRange(FullSpeedTimedataDic[tempname]);
            }
            else
            {
                int index = UnityEngine.Random.Range(0, Speed3ListOpen.Count);
                MusicList.Add(Speed3ListOpen[index]);
                tempname = Speed3ListOpen[index];
                Speed3ListOpen.Remove(tempname);
                Speed3ListClose.Add(tempname);
                MusicBeatList.Clear();
                MusicBeatList.AddRange(FullSpeedTimedataDic[tempname]);
            }
        }
    }



    /// <summary>
    /// Registers with LoadingManager as a progress source, and waits for PTAudioCenter's
    /// OnLoadingFinish before it fills the tiers, because loading songs needs PTAudioCenter.
    /// </summary>
    void Awake()
    {
        Singleton<LoadingManager>.Instance.AddContributor(this);
        Singleton<PTAudioCenter>.Instance.OnLoadingFinish += () => StartCoroutine(LoadMusic());
    }

    public float GetWeight()
    {
        return 0.5f;
    }

    /// <summary>
    /// Progress stays below 1 until loading finishes: with 10 songs, once all ten are loaded it
    /// reads 10 / 11 ≈ 0.91, and it becomes 1 only when isPTaudioLoaded is set. The + 1 also keeps
    /// the divisor non-zero when no songs are owned.
    /// </summary>
    public float GetProgress()
    {
        return isPTaudioLoaded ? 1f : musiccount / (summusiccount + 1f);
    }

    /// <summary>
    /// Fills the tiers, the tier asset lists and the name-to-asset map from the three song groups,
    /// then loads the songs tier by tier. Each yield return StartCoroutine waits for one tier to
    /// finish before the next starts, so isPTaudioLoaded turns true only after every queued song's
    /// beats are cached.
    /// </summary>
    public IEnumerator LoadMusic()
    {


        foreach (var v in Singleton<DataManager>.Instance.SongGroup1List.SongGroup1Dict)
        {
            var asset = Singleton<DataManager>.Instance.LoadAsset_Songs(v.Value.songName) as TextAsset;
            if (asset != null && Singleton<DataManager>.Instance.MysongDic.ContainsKey(v.Value.songName))
            {
                Speed1ListOpen.Add(v.Value.songName);
                Speed1List.Add(asset);
                FullSpeedTextDic.Add(v.Value.songName, asset);
            }
        }
        foreach (var v in Singleton<DataManager>.Instance.SongGroup2List.SongGroup2Dict)
        {
            var asset = Singleton<DataManager>.Instance.LoadAsset_Songs(v.Value.songName) as TextAsset;
            if (asset != null && Singleton<DataManager>.Instance.MysongDic.ContainsKey(v.Value.songName))
            {
                Speed2ListOpen.Add(v.Value.songName);
                Speed2List.Add(asset);
                FullSpeedTextDic.Add(v.Value.songName,asset);
            }
           
        }
        foreach (var v in Singleton<DataManager>.Instance.SongGroup3List.SongGroup3Dict)
        {
           
            var asset = Singleton<DataManager>.Instance.LoadAsset_Songs(v.Value.songName) as TextAsset;
            if (asset != null && Singleton<DataManager>.Instance.MysongDic.ContainsKey(v.Value.songName))
            {
                Speed3ListOpen.Add(v.Value.songName);
                Speed3List.Add(asset);
                FullSpeedTextDic.Add(v.Value.songName, asset);
            }
        }

        // The thresholds come from config here, so SetSpeedIndex and NextMusicBeat follow config
        // only after this line; Preboot must hold all three keys.
        speed1 = Singleton<Preboot>.Instance.GlobalConfigDict["song_switch_speed1_var"].floatValue;
        speed2 = Singleton<Preboot>.Instance.GlobalConfigDict["song_switch_speed2_var"].floatValue;
        speed3 = Singleton<Preboot>.Instance.GlobalConfigDict["song_switch_speed3_var"].floatValue;
        // The total drives GetProgress and counts only songs that passed the asset and ownership
        // check.
        summusiccount = (Speed1ListOpen.Count + Speed2ListOpen.Count + Speed3ListOpen.Count);
        yield return StartCoroutine(LoadSpeed1Musices());
        yield return StartCoroutine(LoadSpeed2Musices());
        yield return StartCoroutine(LoadSpeed3Musices());
        isPTaudioLoaded = true;
    }

    /// <summary>
    /// Maps a speed to a tier with inclusive lower bounds. With speed2 = 2 and speed3 = 3, speeds
    /// of 3 and above give 3, speeds from 2 up to just under 3 give 2, and anything below 2 gives
    /// 1.
    /// </summary>
    public void SetSpeedIndex(float recentspeed)
    {
        if (recentspeed >= speed3)
        {
            playindex = 3;
            return;
        }
        else if (recentspeed >= speed2)
        {
            playindex = 2;
            return;
        }
        else
        {
            playindex = 1;
        }
    }

    /// <summary>
    /// 设置BPM
    /// </summary>
    public void SetBpm(int bpm)
    {
        Singleton<PTAudioCenter>.Instance.SetBPM(bpm);
    }

    /// <summary>
    /// 获取基节属性
    /// </summary>
    public float GetBaseBeats()
    {
        return Singleton<PTAudioCenter>.Instance.GetBaseBeat();
    }

    /// <summary>
    /// 加载单曲
    /// </summary>
    public void LoadMusic(int i)
    {
        // Index i must lie within m_MusicJsonFile.
        Singleton<PTAudioCenter>.Instance.LoadMusic(m_MusicJsonFile[i].text);
    }

    public void LoadNextMusic()
    {

    }
    /// <summary>
    /// 加载单曲
    /// </summary>
    public void LoadMusics(int i)
    {
        // Reading the beats right after the load rebuilds TimedataDic for this song.
        Singleton<PTAudioCenter>.Instance.LoadMusic(m_MusicJsonFile[i].text);
        GetTime();
    }

    /// <summary>
    /// Loads every m_MusicJsonFile entry in turn, one frame apart, and stores each one's int beat
    /// times in TimeDic under its index. A second run throws on the repeated index.
    /// </summary>
    public IEnumerator LoadMusices()
    {


        for (int i = 0; i < m_MusicJsonFile.Length; i++)
        {
            Singleton<PTAudioCenter>.Instance.LoadMusic(m_MusicJsonFile[i].text);
            yield return null;
            PreGetTime(i);

        }
    }
    /// <summary>
    /// Loads each tier 1 song, counts it for progress, waits one frame, then caches its beat times
    /// under the asset name. The yield spreads the loading over frames, so progress can advance
    /// between songs.
    /// </summary>
    public IEnumerator LoadSpeed1Musices()
    {


        for (int i = 0; i < Speed1List.Count; i++)
        {
            Singleton<PTAudioCenter>.Instance.LoadMusic(Speed1List[i].text);
            musiccount++;
            yield return null;
            PreGetSpeed1Time(Speed1List[i].name);

        }
    }
    /// <summary>
    /// Tier 2 counterpart of LoadSpeed1Musices.
    /// </summary>
    public IEnumerator LoadSpeed2Musices()
    {


        for (int i = 0; i < Speed2List.Count; i++)
        {
            Singleton<PTAudioCenter>.Instance.LoadMusic(Speed2List[i].text);
            musiccount++;
            yield return null;
            PreGetSpeed2Time(Speed2List[i].name);

        }
    }
    /// <summary>
    /// Tier 3 counterpart of LoadSpeed1Musices.
    /// </summary>
    public IEnumerator LoadSpeed3Musices()
    {


        for (int i = 0; i < Speed3List.Count; i++)
        {
            Singleton<PTAudioCenter>.Instance.LoadMusic(Speed3List[i].text);
            musiccount++;
            yield return null;
           PreGetSpeed3Time(Speed3List[i].name);

        }
    }

    /// <summary>
    /// 播放单曲 含所有节拍
    /// </summary>
    public void PlayBeat()
    {
        if (Singleton<PTAudioCenter>.Instance != null)
        {
            // The mode is set before Play so playback starts with both music and beats.
            Singleton<PTAudioCenter>.Instance.SetPlayMode(PTPlayMode.MusicAndBeat);
            Singleton<PTAudioCenter>.Instance.Play();
            Singleton<PTAudioCenter>.Instance.PlayDouble();
        }
    }

    /// <summary>
    /// 播放单曲 节拍播放
    /// </summary>
    public void PlayMusic()
    {
        if (Singleton<PTAudioCenter>.Instance != null)
        {
            // The mode is switched to music only before PlayMusic starts.
            Singleton<PTAudioCenter>.Instance.SetPlayMode(PTPlayMode.MusicOnly);
            Singleton<PTAudioCenter>.Instance.PlayMusic();
        }
    }

    public void Stop()
    {
        if (Singleton<PTAudioCenter>.Instance != null)
        {
            Singleton<PTAudioCenter>.Instance.StopMusic();
        }
    }

    public void GetBpm()
    {
      
    }

    public void GetTime()
    {
        // Cleared first because Dictionary.Add throws on the indices a previous song left behind.
        TimedataDic.Clear();

        BeatData[] beatdatas;
        Singleton<PTAudioCenter>.Instance.GetBeatsTime(out beatdatas);
        for (var i = 0; i < beatdatas.Length; i++)
        {
            // The cast to int drops the fractional part of each beat time.
            TimedataDic.Add(i, (int)beatdatas[i].BeatTime);
        }
    }

    /// <summary>
    /// Copies the beats of the song just loaded into TimeDic under index, truncated to int.
    /// </summary>
    public void PreGetTime(int index)
    {
        BeatData[] beatdatas;
        Singleton<PTAudioCenter>.Instance.GetBeatsTime(out beatdatas);
        int[] beatTimes = new int[beatdatas.Length];
        for (var i = 0; i < beatdatas.Length; i++)
        {
            beatTimes[i] = (int)beatdatas[i].BeatTime;
        }
        TimeDic.Add(index, beatTimes);
    }

    /// <summary>
    /// The caller loads the song first, as LoadSpeed1Musices does, so these beats belong to
    /// songName.
    /// </summary>
    public void PreGetSpeed1Time(string songName)
    {
        BeatData[] beatdatas;
        Singleton<PTAudioCenter>.Instance.GetBeatsTime(out beatdatas);
        float[] beatTimes = new float[beatdatas.Length];
        for (var i = 0; i < beatdatas.Length; i++)
        {
            beatTimes[i] = beatdatas[i].BeatTime;
        }
        FullSpeedTimedataDic.Add(songName, beatTimes);
    }
    public void PreGetSpeed2Time(string songName)
    {
        BeatData[] beatdatas;
        Singleton<PTAudioCenter>.Instance.GetBeatsTime(out beatdatas);
        float[] beatTimes = new float[beatdatas.Length];
        for (var i = 0; i < beatdatas.Length; i++)
        {
            beatTimes[i] = beatdatas[i].BeatTime;
        }
        FullSpeedTimedataDic.Add(songName, beatTimes);
    }
    public void PreGetSpeed3Time(string songName)
    {
        BeatData[] beatdatas;
        Singleton<PTAudioCenter>.Instance.GetBeatsTime(out beatdatas);
        float[] beatTimes = new float[beatdatas.Length];
        for (var i = 0; i < beatdatas.Length; i++)
        {
            beatTimes[i] = beatdatas[i].BeatTime;
        }
        FullSpeedTimedataDic.Add(songName, beatTimes);
    }
    public void Reload()
    {
        if (Singleton<PTAudioCenter>.Instance != null)
        {
            Singleton<PTAudioCenter>.Instance.Reload();
        }
    }

    /// <summary>
    /// 获取剩余长度
    /// </summary>
    public int GetRemainingLength()
    {
        return Singleton<PTAudioCenter>.Instance.GetRemainingLength();
    }

}
