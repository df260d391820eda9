/*
 * The game's data: the tables read from Assets/Data/Raw (each loaded from its [DataFromJson] path
 * and indexed by its InitData), the song collections the song lists and AudioManager share, the
 * treasure boxes of single mode, and the assets (song texts, ball art, note clips) read from the
 * Assets folder. Everything loads on Awake, or on the first read if another script gets here first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Util;

public class DataManager : Singleton<DataManager>
{
    /// <summary>Store varString of the songs every player owns from the start.</summary>
    private const string DefaultSongVarString = "default";
    private const int BoxHcMin = 5;
    private const int BoxHcMax = 10;
    private const int BoxPiecesMin = 1;
    private const int BoxPiecesMax = 3;

    private bool m_Loaded;
    private SongSingleList m_SongSingleList;
    private SongStoreList m_SongStoreList;
    private SongGroup1List m_SongGroup1List;
    private SongGroup2List m_SongGroup2List;
    private SongGroup3List m_SongGroup3List;
    private PlatformspeedList m_PlatformspeedList;
    private PlatformwayList m_PlatformwayList;
    private PlayerInfoList m_PlayerInfoList;
    private PlayerGetList m_PlayerGetList;
    private BallAvatarList m_BallAvatarList;
    private TreasureBoxList m_TreasureBoxList;
    private readonly List<BallAvatarData> m_BallAvatarSortList = new List<BallAvatarData>();
    private readonly Dictionary<string, SongStoreData> m_MysongDic = new Dictionary<string, SongStoreData>();
    private readonly Dictionary<string, SongStoreData> m_SongsDic = new Dictionary<string, SongStoreData>();
    private readonly Dictionary<string, SongRowData> m_SortSongsDic = new Dictionary<string, SongRowData>();
    private readonly List<songbasedata> m_SongsList = new List<songbasedata>();
    private readonly Dictionary<string, TextAsset> m_Songs = new Dictionary<string, TextAsset>();
    private readonly Dictionary<string, GameObject> m_BallArt = new Dictionary<string, GameObject>();
    private GameObject m_BallArtHolder;

    /// <summary>Songs newly won in endless play (level awards) that the unlock panel announces.</summary>
    public List<SongStoreData> EndlessGetList = new List<SongStoreData>();

    /// <summary>Diamonds and shards the last RandomBox call gave.</summary>
    public int SingleBoxhc;
    public int SingleBoxpieces;

    public SongSingleList SongSingleList { get { Load(); return m_SongSingleList; } }
    public SongStoreList SongStoreList { get { Load(); return m_SongStoreList; } }
    public SongGroup1List SongGroup1List { get { Load(); return m_SongGroup1List; } }
    public SongGroup2List SongGroup2List { get { Load(); return m_SongGroup2List; } }
    public SongGroup3List SongGroup3List { get { Load(); return m_SongGroup3List; } }
    public PlatformspeedList PlatformspeedList { get { Load(); return m_PlatformspeedList; } }
    public PlatformwayList PlatformwayList { get { Load(); return m_PlatformwayList; } }
    public PlayerInfoList PlayerInfoList { get { Load(); return m_PlayerInfoList; } }
    public PlayerGetList PlayerGetList { get { Load(); return m_PlayerGetList; } }
    public BallAvatarList BallAvatarList { get { Load(); return m_BallAvatarList; } }

    /// <summary>The balls in ballID order, as the ball grid shows them.</summary>
    public List<BallAvatarData> BallAvatarSortList { get { Load(); return m_BallAvatarSortList; } }

    /// <summary>Best stage of a song (0..6) to the chance of a box in each box slot.</summary>
    public Dictionary<int, float[]> BoxDic { get { Load(); return m_TreasureBoxList.TreasureBoxDict; } }

    /// <summary>Owned songs (PlayerPrefs[name] == 1), name to store row.</summary>
    public Dictionary<string, SongStoreData> MysongDic { get { Load(); return m_MysongDic; } }

    /// <summary>Every store song in list order (by group, then ord).</summary>
    public Dictionary<string, SongStoreData> SongsDic { get { Load(); return m_SongsDic; } }

    /// <summary>The owned songs in list order, made afresh from MysongDic on each read.</summary>
    public Dictionary<string, SongStoreData> SortMySongDic
    {
        get
        {
            Load();
            Dictionary<string, SongStoreData> mine = new Dictionary<string, SongStoreData>();
            foreach (KeyValuePair<string, SongStoreData> song in m_SongsDic)
            {
                if (m_MysongDic.ContainsKey(song.Key))
                {
                    mine.Add(song.Key, song.Value);
                }
            }
            return mine;
        }
    }

    /// <summary>The song list: a TopData, then per group a SongHeaderData and its SongRowData, then a SongFooterData.</summary>
    public List<songbasedata> SongsList { get { Load(); return m_SongsList; } }

    /// <summary>Song name to its row in SongsList.</summary>
    public Dictionary<string, SongRowData> SortSongsDic { get { Load(); return m_SortSongsDic; } }

    private void Awake()
    {
        Load();
    }

    private void Load()
    {
        if (m_Loaded)
        {
            return;
        }
        m_Loaded = true;
        string assets = Application.dataPath;
        m_SongSingleList = TableLoader.Load<SongSingleList, SongSingleData>(assets);
        m_SongSingleList.InitData();
        m_SongStoreList = TableLoader.Load<SongStoreList, SongStoreData>(assets);
        m_SongStoreList.InitData();
        m_SongGroup1List = TableLoader.Load<SongGroup1List, SongGroup1Data>(assets);
        m_SongGroup1List.InitData();
        m_SongGroup2List = TableLoader.Load<SongGroup2List, SongGroup2Data>(assets);
        m_SongGroup2List.InitData();
        m_SongGroup3List = TableLoader.Load<SongGroup3List, SongGroup3Data>(assets);
        m_SongGroup3List.InitData();
        m_PlatformspeedList = TableLoader.Load<PlatformspeedList, PlatformspeedData>(assets);
        m_PlatformspeedList.InitData();
        m_PlatformwayList = TableLoader.Load<PlatformwayList, PlatformwayData>(assets);
        m_PlatformwayList.InitData();
        m_PlayerInfoList = TableLoader.Load<PlayerInfoList, PlayerInfoData>(assets);
        m_PlayerInfoList.InitData();
        m_PlayerGetList = TableLoader.Load<PlayerGetList, PlayerGetData>(assets);
        m_PlayerGetList.InitData();
        m_BallAvatarList = TableLoader.Load<BallAvatarList, BallAvatarData>(assets);
        m_BallAvatarList.InitData();
        m_TreasureBoxList = TableLoader.Load<TreasureBoxList, TreasureBoxData>(assets);
        m_TreasureBoxList.InitData();

        m_BallAvatarSortList.AddRange(m_BallAvatarList.dataList.OrderBy(ball => ball.ballID));

        foreach (SongStoreData song in m_SongStoreList.dataList.OrderBy(song => song.group).ThenBy(song => song.ord))
        {
            m_SongsDic.Add(song.songName, song);
            // The default songs are owned from the first launch on.
            if (song.varString == DefaultSongVarString && PlayerPrefs.GetInt(song.songName) == 0)
            {
                PlayerPrefs.SetInt(song.songName, 1);
            }
            if (PlayerPrefs.GetInt(song.songName) == 1)
            {
                m_MysongDic.Add(song.songName, song);
            }
        }
        SongInit();
    }

    /// <summary>
    /// Rebuilds SongsList and SortSongsDic from the store rows and the saved progress: ownership,
    /// best score ("name_Score") and best stage ("name_Stage").
    /// </summary>
    public void SongInit()
    {
        Load();
        m_SongsList.Clear();
        m_SortSongsDic.Clear();
        m_SongsList.Add(new TopData { name = string.Empty });
        bool first = true;
        int group = 0;
        foreach (SongStoreData song in m_SongsDic.Values)
        {
            if (first || song.group != group)
            {
                first = false;
                group = song.group;
                m_SongsList.Add(new SongHeaderData { name = group.ToString() });
            }
            SongRowData row = new SongRowData
            {
                SongName = song.songName,
                Ord = song.ord,
                level = song.level,
                BuyType = song.buyType,
                VarString = song.varString,
                VarInt = song.varInt,
                Group = song.group,
                Bm = song.bm,
                HighScore = PlayerPrefs.GetInt(song.songName + "_Score", 0),
                HighStage = PlayerPrefs.GetInt(song.songName + "_Stage", 0),
                IsUnlock = PlayerPrefs.GetInt(song.songName) == 1,
            };
            m_SongsList.Add(row);
            m_SortSongsDic.Add(song.songName, row);
        }
        m_SongsList.Add(new SongFooterData());
    }

    /// <summary>
    /// A song won in endless play: queues it for the unlock panel and, if not yet owned, unlocks it
    /// through AudioManager (which also loads its beats), or registers it directly when no song is
    /// playing yet. Unknown names are ignored.
    /// </summary>
    public void FinishEndlessSong(string songName)
    {
        SongStoreData song;
        if (songName == null || !SongStoreList.SongStoreDict.TryGetValue(songName, out song))
        {
            return;
        }
        EndlessGetList.Add(song);
        if (m_MysongDic.ContainsKey(songName))
        {
            return;
        }
        AudioManager audio = Singleton<AudioManager>.Instance;
        if (audio != null && audio.CurrentText != null)
        {
            audio.LevelUnlockMusic(songName);
            return;
        }
        PlayerPrefs.SetInt(songName, 1);
        m_MysongDic.Add(songName, song);
        m_SortSongsDic[songName].IsUnlock = true;
    }

    /// <summary>
    /// Opens count boxes: each gives, with even odds, either 5 to 10 diamonds or 1 to 3 shards.
    /// The totals land in SingleBoxhc and SingleBoxpieces (both 0 when count is 0 or less).
    /// </summary>
    public void RandomBox(int count)
    {
        SingleBoxhc = 0;
        SingleBoxpieces = 0;
        for (int i = 0; i < count; i++)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                SingleBoxhc += UnityEngine.Random.Range(BoxHcMin, BoxHcMax + 1);
            }
            else
            {
                SingleBoxpieces += UnityEngine.Random.Range(BoxPiecesMin, BoxPiecesMax + 1);
            }
        }
    }

    /// <summary>The song's beat text (Assets/Data/Songs/name.json) as a TextAsset named after the song, or null.</summary>
    public Object LoadAsset_Songs(string songName)
    {
        TextAsset text;
        if (m_Songs.TryGetValue(songName ?? string.Empty, out text))
        {
            return text;
        }
        if (!IsPlainName(songName))
        {
            return null;
        }
        string path = Path.Combine(Application.dataPath, "Data", "Songs", songName + ".json");
        if (!File.Exists(path))
        {
            return null;
        }
        text = TextAsset.FromFile(path);
        m_Songs.Add(songName, text);
        return text;
    }

    /// <summary>
    /// The art of a ball (its prefab or icon name from the ball table, or "3D" + icon name): a blank
    /// placeholder GameObject with a RectTransform, kept under an inactive holder so it stays out
    /// of the scene; a 3D view carries its RotateUIObject3D. Unknown names give null.
    /// </summary>
    public Object LoadAsset_ballavatar(string assetName)
    {
        GameObject art;
        if (m_BallArt.TryGetValue(assetName ?? string.Empty, out art) && art != null)
        {
            return art;
        }
        bool known = false;
        foreach (BallAvatarData ball in BallAvatarList.dataList)
        {
            if (assetName == ball.prefabsBallName || assetName == ball.iconBallName || assetName == "3D" + ball.iconBallName)
            {
                known = true;
                break;
            }
        }
        if (!known)
        {
            return null;
        }
        if (m_BallArtHolder == null)
        {
            m_BallArtHolder = new GameObject("BallAvatarAssets");
            m_BallArtHolder.transform.SetParent(transform, false);
            m_BallArtHolder.SetActive(false);
        }
        art = new GameObject(assetName, typeof(RectTransform));
        art.transform.SetParent(m_BallArtHolder.transform, false);
        if (assetName.StartsWith("3D"))
        {
            art.AddComponent<UI.ThreeDimensional.RotateUIObject3D>();
        }
        m_BallArt[assetName] = art;
        return art;
    }

    /// <summary>
    /// All clips of an asset set: Assets/Data/path.txt names one clip a line, and each becomes a
    /// silent half-second AudioClip. A missing list gives no clips. The request is done at once.
    /// </summary>
    public AssetBundleRequest LoadAllAssetsAsync(string path)
    {
        List<Object> clips = new List<Object>();
        string file = IsPlainName(path) ? Path.Combine(Application.dataPath, "Data", path + ".txt") : null;
        if (file != null && File.Exists(file))
        {
            foreach (string line in File.ReadAllLines(file))
            {
                string clipName = line.Trim();
                if (clipName.Length > 0)
                {
                    clips.Add(AudioClip.Create(clipName, 22050, 1, 44100, false));
                }
            }
        }
        return new AssetBundleRequest(clips.ToArray());
    }

    private static bool IsPlainName(string name)
    {
        return !string.IsNullOrEmpty(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name != "." && name != "..";
    }
}
