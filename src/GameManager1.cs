/*
 * Holds the shared state of a lane-based music game singleton and connects its event handlers.
 * Awake reads revive, nail and tolerance settings from Preboot's global config and restores the
 * saved diamond count. It fixes frame and physics timing, lays out five lanes of start, end and
 * disappear anchors, and subscribes twelve handlers to ListenerManager events; DeSubscribe removes
 * the same twelve. The stage handlers save the furthest stage reached for each song and add
 * TempScore to the running score. OnSkyAward picks up one award overlapping the ball, and
 * OnChangeMusic shows, scrolls and hides the song-name banner.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using System.Text;

public partial class GameManager1 : Singleton<GameManager1>
{
    public AnimationCurve FlyAnimationCurve;
    public AnimationCurve RotateAnimationCurve;

    public float SpeedUpLimit = 2f;

    public float SpeedUp = 5f;

    /// <summary>
    /// Replaced in Awake by the revive_platform_count config value capped at 20, so the inspector
    /// value of 10 does not survive startup.
    /// </summary>
    public int SpwanPlatformNumber = 10;
    private Queue<float> listPlatformY = new Queue<float>();


    /// <summary>
    /// These three nail settings are filled from the config in Awake and keep their default of zero
    /// until then.
    /// </summary>
    private int platform_create_nail_platform_count;
    private int platform_create_nail_min;
    private int platform_create_nail_max;

    public float positionY;
    private float _positionYMove;

    private float rand;

    /// <summary>
    /// Set in Awake from the revive_hc config entry.
    /// </summary>
    public int SpwanCost;
    public List<Vector3> SkyAwardList = new List<Vector3>();
    public GameObject FailBG;
    #region links
    /// <summary>
    /// Captured in Awake before the banner is first hidden; OnChangeMusic puts the song text back
    /// at this position each time, so every scroll starts from the same place.
    /// </summary>
    private Vector3 OriginalGameNameTransform = Vector3.zero;
    private Quaternion OriginalGameNameRotation = Quaternion.identity;
    #endregion
    #region platform
    private float[] _listPlatformRestart;
    public float movespeed = 15;
    private Queue<float> FinishList = new Queue<float>();
    #endregion

    public int SpawnAwardID;

    #region FirstLevel
    public bool HasSpawn = false;
    //平台数
    public int RandomMoveCount = 5;
    public int RandomDiamondCount = 5;

    //得分
    public int TempScore = 1;
    public List<int> Musiclist = new List<int>();
    public Dictionary<int, float> BeatDictionary = new Dictionary<int, float>();
    private float LastBaseBeat;
    private float LastDuration;
    #endregion

    public GradientBackground gradientBackground;

    public GameObject BG;
    public GameObject water, water_old;
    public GameObject Musicimage;
    public GameObject Musicimage1;
    public GameObject Musicimage2;
    public GameObject Musicimage3;
    public GameObject MusicNameText;
    public CanvasGroup DynamicCanvas;
    private bool isold = false;
    public Text DiamondText;
    public Ease easeup;
    public Ease easedown;
    int diamond = 0;
    public float high = 3;

    public int TempHighScore = 0;
    private int[] _shipX = new int[] { -15, 16 };
    public int Lasteasteregg;
    public float speed = 1;
    public float speed1 = 1;
    public float speed2 = 1;
    public Dictionary<int, float> SpeedDic = new Dictionary<int, float>();
    public int TempIndex = 1;
    float JingyuPosition = 230;
    float _shipPosition = 30;
    public Dictionary<int, Score> MusicScoreDictionary = new Dictionary<int, Score>();
    private List<int> BoxList = new List<int>();
    //存储每一个关卡的Z轴坐标
    public Dictionary<int, float> PanelZDictionary = new Dictionary<int, float>();
    private Dictionary<int, int> RandomnotePoesDic = new Dictionary<int, int>();
    public Image sliderImg;
    public Image redPointImg;
    //关卡是否固定模式
    public bool IsFIX = false;

    public Transform TextMeshPool;
    public Transform SkyRewardPool;
    public Transform PanelPool;
    public Transform FinishiPool;
    public Transform FishPool;
    public Transform ShipPool;
    public Transform BGPool;
    public Transform FinalPlatformPool;
    public Transform TreasurePool;
    //物体
    public Transform playerShadow;
    public Transform StartTransform;
    public Transform[] BoxTransformList;
    public Transform[] StartTransformList;
    //到达的位置
    public Transform EndTransform;
    public Transform[] EndTransformList;
    //消失的位置//玩家开始坠落
    public Transform DisappearTransform;
    public Transform[] DisappearTransformList;

    public float TransformOffset1;
    public float TransformOffset2;
    public float[] speendlist;
    //音效
    public AudioClip Bounce, Perfect, Diamonds;
    public AudioClip[] pianolistA;
    public AudioClip[] pianolistB;
    public AudioClip[] pianolistC;
    public AudioClip[] pianolistD;
    public AudioClip[] pianolistE;
    public AudioClip[] pianolistF;
    public AudioClip[] pianolistG;
    public AudioClip[] pianolistM;
    public AudioClip[] pianolistO;

    public GameObject FailPanel;
    public AudioSource sound;
    public AudioClip[] soundlist;
    public GameObject BallTransform;
    public GameObject SoccerTransform;
    public GameObject BallPanel;
    public GameObject BallPanel1;
    public GameObject PSbai;
    public GameObject PShei;

    public GameObject OptionPanel;//设置界面
    public GameObject FailBOX;
    public GameObject StartPanel;
    private GameObject _startPanel;
    //预制件
    public GameObject Boune, BouneBomb,
        ObstacleBomb,
        BaidianBomb,
        NotesParticles,
        CrakeParticles,
        Baidian,
        Obstacle,
        TextMeshBaidian,
        Diamond,
        DiamondBomb,
        FinishPoint,
        SkyDiamon,
        SkyBouns,
        Stage1,//黄球
        Stage2,//蓝球
        Stage1PS,
        Stage2PS,
        FinalPlatform,
        TreasureBox,
        TreasureBomb;
    //三个形态预制件
    public GameObject Halobios_jingyu,
        ship,
        Halobios_jingyuPS,
        Halobios_jingyu_upPS;
    public int ID;
    public List<int> ClickList = new List<int>();
    private int[] RandomnotePos;
    public int ClickID;
    public int JumpID;
    public bool IsStart;
    public int StartIndex;
    public bool IsFail;
    private int MaxID;
    private int SpawnID;
    private int SpawnFinishID;
    public Camera GameCamera;
    public GameObject GamePanel;
    public int c2 = 0;
    public float DisappearDuration = 1f;
    private float OffsetLength;
    public float[] NoteTimeList;
    public Text slidervalue1;
    public Text slidervalue2;
    public Text slidervalue3;
    public Text slidervalue4;
    public Text slidervalue5;
    public Text ScoreText;
    public Text HighScoreText;
    public Text SongNameText;
    public Text ContiuneText;
    public float PreTimeDuration = 0.5f;
    public float PreZ = 1f;
    public Dictionary<string, int> AudioCenterDictionary = new Dictionary<string, int>();
    int LastMaxID = -1;

    /// <summary>
    /// Overwritten in Awake with the distance of the first entry in PlatformspeedDict, so this
    /// inspector value is only a placeholder until Awake runs.
    /// </summary>
    public float FirstZ = 10;
    /// <summary>
    /// Awake moves the start, end and disappear anchors to these z values and gives all three the
    /// end anchor's x and y.
    /// </summary>
    public float StartZ = 72;
    public float EndZ = -6.72f;
    public float DisappearZ = -15;
    public float DurationZ = 3;

    #region changemusic
    private int BGPrefabCount;
    private int BGCount;
    private float BGNextZ;
    private float BGPreFabNextZ;

    public Dictionary<int, float> NotesTimeDictionary = new Dictionary<int, float>();
    public float BallMoveDuration = 0.25f;
    public float BallMoveY = 10;
    //按钮和背景圆弧的距离
    public float PanelW = 2.8f;
    public GameObject[] BGPerFab;
    public List<Vector3> BGPosition = new List<Vector3>();
    List<float> BGlength = new List<float>();
    //排行榜数以及换场景
    private int ShowRewardCount = 0;
    /// <summary>
    /// The scale step is one fortieth of the span between the max and min panel scale; with the
    /// defaults that is (2.4 - 1.5) / 40 = 0.0225.
    /// </summary>
    float PerPanelChangeScale;
    public float PanelScale;
    public float PanelMaxScale = 2.4f;
    public float PanelMinScale = 1.5f;
    public List<PanelType> PanelTypeList = new List<PanelType>();
    public Dictionary<int, PanelType> PanelTypeDictionary = new Dictionary<int, PanelType>();
    public int FirstEggPanel = 20;
    private List<PanelType> TempPanelTypeList = new List<PanelType>();
    /// <summary>
    /// Single-slot buffers for OverlapSphereNonAlloc, so a query reports at most one collider and
    /// only the first one found is handled.
    /// </summary>
    private Collider[] overlapResults = new Collider[1];
    private Collider[] overlapSkyResults = new Collider[1];
    private float intervalTime = 1f;
    public bool FirstStart = true;
    Vector3 CreatCrakePS_tempvector3 = Vector3.zero;
    #endregion
    //CheatFalg
    public bool IsCheat = false;
    /// <summary>
    /// Read as a float from the platform_fault_tolerance_var config entry in Awake.
    /// </summary>
    private float platform_fault_tolerance_var;
    public GameObject movement;
    public UICanvas uiCanvas;
    public StageUI stageUI;

    /// <summary>
    /// Static, so the rotation through the praise words carries on across rounds and instances
    /// rather than restarting.
    /// </summary>
    public static int pefectcount;
    public static List<string> perfectString = new List<string> { "Perfect", "Great", "Cool", "Nice", "Super", "Excellent", "Amazing", "Wonderful", "Fantastic", "Brilliant", "Unbelievable" };

    /// <summary>
    /// The counter is incremented before indexing, so the first call returns "Great" (index 1) and
    /// "Perfect" only comes back on the eleventh call. The modulus 11 must match the list length,
    /// or the index will run past the end or skip entries.
    /// </summary>
    private static string GetPerfectMessage()
    {
        pefectcount++;
        return perfectString[pefectcount % 11];
    }
    #region IsPassed
    /// <summary>
    /// A zero-duration fade sets the banner canvas fully transparent at once, so it stays hidden
    /// until OnChangeMusic fades it in.
    /// </summary>
    private void InitMusicNamePanel()
    {
        DynamicCanvas.DOFade(0, 0);
    }
    #endregion

    /// <summary>
    /// Every config key read below has to exist in Preboot's GlobalConfigDict before this runs,
    /// because the values are looked up by indexing the dictionary directly.
    /// </summary>
    private void Awake()
    {
        // The revive_count setting becomes the maximum used with SingleSpawnCount.
        SingleSpawnMaxCount = Preboot.Instance.GlobalConfigDict["revive_count"].intValue;
        ContiuneText.text = EvroLio.Localization.Get("IDS_MESSAGE_GAMEOVER_CONTINUE");
        enterMainInterface_Two = 0;

        positionY = 0;
        AnalyticsWrapper.Instance.LogEventFirst("_firstEnterMain");
        #region IsPassed
        #region New
        // The banner's starting position and rotation have to be captured before
        // InitMusicNamePanel and any later tween move the text.
        OriginalGameNameTransform = MusicNameText.GetComponent<Text>().rectTransform.position;
        OriginalGameNameRotation = MusicNameText.GetComponent<RectTransform>().localRotation;
        #endregion
        InitMusicNamePanel();
        #endregion


        playerShadow.transform.position = new Vector3(0f, 0.51f, 0f);
        playerShadow.localScale = Vector3.one * 1f;
        playerShadow.gameObject.SetActive(true);
        BG.SetActive(true);
        TempScore = 1;
        TempHighScore = 0;
        Subscribe();
        // Both branches set the same 60 fps target, the same 0.8 s fixed step and the same cap of
        // about 0.4167 s on a single frame's delta. Only Android checks whether the device is old.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Utils.isOldDevice())
            {
                isold = true;
            }
            Application.targetFrameRate = 60;
            Time.maximumDeltaTime = 0.41666666f;
            Time.fixedDeltaTime = 0.8f;
        }
        else
        {
            isold = false;
            Application.targetFrameRate = 60;
            Time.fixedDeltaTime = 0.8f;
            Time.maximumDeltaTime = 0.41666666f;
        }
        // The current field value, zero, is the default when no diamond count has been saved yet.
        diamond = PlayerPrefs.GetInt("Diamond", diamond);
        DiamondText.text = diamond.ToString();

        // The config value 1 turns on the diamond continue for endless mode, and any other value
        // turns it off.
        if (Preboot.Instance.GlobalConfigDict["endless_is_revive_hc"].intValue == 1)
        {
            EndlessDiamondContinue = true;
        }
        else
        {
            EndlessDiamondContinue = false;
        }

        platform_create_nail_platform_count = Preboot.Instance.GlobalConfigDict["platform_create_nail_platform_count"].intValue;
        platform_create_nail_min = Preboot.Instance.GlobalConfigDict["platform_create_nail_min"].intValue;
        platform_create_nail_max = Preboot.Instance.GlobalConfigDict["platform_create_nail_max"].intValue;
        // With a config value of 30 the count becomes 20; with 8 it stays 8.
        SpwanPlatformNumber = Mathf.Min(Preboot.Instance.GlobalConfigDict["revive_platform_count"].intValue, 20);
        SpwanCost = Preboot.Instance.GlobalConfigDict["revive_hc"].intValue;
        platform_fault_tolerance_var = Preboot.Instance.GlobalConfigDict["platform_fault_tolerance_var"].floatValue;


        FirstZ = DataManager.Instance.PlatformspeedList.PlatformspeedDict[0].distance;
        IsFIX = false;
        PerPanelChangeScale = (PanelMaxScale - PanelMinScale) / 40;
        // The lanes sit at x = -Offset1, -Offset2, 0, +Offset2, +Offset1 and share their center
        // anchor's y and z. These lane positions are read before the center anchors are moved to
        // EndZ, StartZ and DisappearZ below, so the lanes keep the z each center anchor had in the
        // scene.
        EndTransformList[0].position = new Vector3(-TransformOffset1, EndTransform.position.y, EndTransform.position.z);
        EndTransformList[1].position = new Vector3(-TransformOffset2, EndTransform.position.y, EndTransform.position.z);
        EndTransformList[2].position = new Vector3(0, EndTransform.position.y, EndTransform.position.z);
        EndTransformList[3].position = new Vector3(TransformOffset2, EndTransform.position.y, EndTransform.position.z);
        EndTransformList[4].position = new Vector3(TransformOffset1, EndTransform.position.y, EndTransform.position.z);
        StartTransformList[0].position = new Vector3(-TransformOffset1, StartTransform.position.y, StartTransform.position.z);
        StartTransformList[1].position = new Vector3(-TransformOffset2, StartTransform.position.y, StartTransform.position.z);
        StartTransformList[2].position = new Vector3(0, StartTransform.position.y, StartTransform.position.z);
        StartTransformList[3].position = new Vector3(TransformOffset2, StartTransform.position.y, StartTransform.position.z);
        StartTransformList[4].position = new Vector3(TransformOffset1, StartTransform.position.y, StartTransform.position.z);
        DisappearTransformList[0].position = new Vector3(-TransformOffset1, DisappearTransform.position.y, DisappearTransform.position.z);
        DisappearTransformList[1].position = new Vector3(-TransformOffset2, DisappearTransform.position.y, DisappearTransform.position.z);
        DisappearTransformList[2].position = new Vector3(0, DisappearTransform.position.y, DisappearTransform.position.z);
        DisappearTransformList[3].position = new Vector3(TransformOffset2, DisappearTransform.position.y, DisappearTransform.position.z);
        DisappearTransformList[4].position = new Vector3(TransformOffset1, DisappearTransform.position.y, DisappearTransform.position.z);
        // The start and disappear anchors copy the end anchor's x and y and differ from it only in
        // z. The three lines run in this order so that all three read the end anchor's x and y as
        // they stand after the first line.
        EndTransform.position = new Vector3(EndTransform.position.x, EndTransform.position.y, EndZ);
        StartTransform.position = new Vector3(EndTransform.position.x, EndTransform.position.y, StartZ);
        DisappearTransform.position = new Vector3(EndTransform.position.x, EndTransform.position.y, DisappearZ);

        UnityEngine.Debug.Log($"[GameManager-1] music count: {Singleton<AudioManager>.Instance.FullSpeedTimedataDic.Count}");


        // Time.timeScale is static and persists across scene loads, so normal time flow is
        // restored here on load.
        Time.timeScale = 1f;
        _levelType = LevelType.levalOcean2;
    }

    /// <summary>
    /// Each AddListener here has a matching RemoveListener in DeSubscribe. Calling Subscribe twice
    /// without DeSubscribe would register every handler twice, and each event would then fire it
    /// twice.
    /// </summary>
    private void Subscribe()
    {
        ListenerManager.onAdd1Diamond.AddListener(Add1Diamond);
        ListenerManager.onWhitePoint.AddListener(OnWhitePoint);
        ListenerManager.onChangeMusic.AddListener(OnChangeMusic);
        ListenerManager.onObstacle.AddListener(OnObstacle);
        ListenerManager.onskyAward.AddListener(OnSkyAward);
        ListenerManager.onTable.AddListener(OnTable);
        ListenerManager.OnStage1.AddListener(OnStage1);
        ListenerManager.OnStage2.AddListener(OnStage2);
        ListenerManager.OnStage3.AddListener(OnStage3);
        ListenerManager.OnStage4.AddListener(OnStage4);
        ListenerManager.OnStage5.AddListener(OnStage5);
        ListenerManager.OnStage6.AddListener(OnStage6);
    }
    private void DeSubscribe()
    {
        ListenerManager.onAdd1Diamond.RemoveListener(Add1Diamond);
        ListenerManager.onWhitePoint.RemoveListener(OnWhitePoint);
        ListenerManager.onChangeMusic.RemoveListener(OnChangeMusic);
        ListenerManager.onObstacle.RemoveListener(OnObstacle);
        ListenerManager.onskyAward.RemoveListener(OnSkyAward);
        ListenerManager.onTable.RemoveListener(OnTable);

        ListenerManager.OnStage1.RemoveListener(OnStage1);
        ListenerManager.OnStage2.RemoveListener(OnStage2);
        ListenerManager.OnStage3.RemoveListener(OnStage3);
        ListenerManager.OnStage4.RemoveListener(OnStage4);
        ListenerManager.OnStage5.RemoveListener(OnStage5);
        ListenerManager.OnStage6.RemoveListener(OnStage6);
    }
    PanelColor CreatPS_temppanel;

    /// <summary>
    /// Stages 1 to 3 spawn the Stage1 particles and stages 4 to 6 spawn Stage2. Each handler keeps
    /// the highest stage per song under the key SingleSongName + "_Stage". GetInt returns 0 when
    /// the key is missing, so the first stage reached is always written. If stage 3 is already
    /// saved, reaching stage 2 leaves it at 3. The score then grows by TempScore; for example, with
    /// TempScore 2 a score of 10 becomes 12.
    /// </summary>
    public void OnStage1()
    {

        CreatStage1PS(JumpID);
        ThisStage = 1;
        if (PlayerPrefs.GetInt(SingleSongName + "_Stage") < 1)
            PlayerPrefs.SetInt(SingleSongName + "_Stage", 1);
        TempHighScore = TempHighScore + TempScore;
        ScoreText.text = TempHighScore.ToString();

    }
    public void OnStage2()
    {

        CreatStage1PS(JumpID);
        ThisStage = 2;
        if (PlayerPrefs.GetInt(SingleSongName + "_Stage") < 2)
            PlayerPrefs.SetInt(SingleSongName + "_Stage", 2);
        TempHighScore = TempHighScore + TempScore;
        ScoreText.text = TempHighScore.ToString();

    }
    public void OnStage3()
    {

        ThisStage = 3;
        CreatStage1PS(JumpID);
        if (PlayerPrefs.GetInt(SingleSongName + "_Stage") < 3)
            PlayerPrefs.SetInt(SingleSongName + "_Stage", 3);
        TempHighScore = TempHighScore + TempScore;
        ScoreText.text = TempHighScore.ToString();

    }
    public void OnStage4()
    {

        ThisStage = 4;
        CreatStage2PS(JumpID);
        if (PlayerPrefs.GetInt(SingleSongName + "_Stage") < 4)
            PlayerPrefs.SetInt(SingleSongName + "_Stage", 4);
        TempHighScore = TempHighScore + TempScore;
        ScoreText.text = TempHighScore.ToString();

    }
    public void OnStage5()
    {

        ThisStage = 5;
        CreatStage2PS(JumpID);
        if (PlayerPrefs.GetInt(SingleSongName + "_Stage") < 5)
            PlayerPrefs.SetInt(SingleSongName + "_Stage", 5);
        TempHighScore = TempHighScore + TempScore;
        ScoreText.text = TempHighScore.ToString();

    }
    public void OnStage6()
    {

        ThisStage = 6;
        CreatStage2PS(JumpID);
        if (PlayerPrefs.GetInt(SingleSongName + "_Stage") < 6)
            PlayerPrefs.SetInt(SingleSongName + "_Stage", 6);
        TempHighScore = TempHighScore + TempScore;
        ScoreText.text = TempHighScore.ToString();
    }

    /// <summary>
    /// A sphere of radius 0.7 at the ball's first child finds at most one award. The hit collider's
    /// parent must carry a SkyAwardContrl. A diamond adds one diamond. A bonus raises TempScore
    /// first and then adds it, so every later increment is larger too: with TempScore 1 and score
    /// 5, the result is TempScore 2 and score 7. Either way the parent goes back to its pool; with
    /// no hit, nothing happens.
    /// </summary>
    public void OnSkyAward()
    {
        int count = Physics.OverlapSphereNonAlloc(BallTransform.transform.GetChild(0).transform.position, 0.7f, overlapSkyResults);

        if (count == 1)
        {
            SkyAwardType AwardType = overlapSkyResults[0].transform.parent.GetComponent<SkyAwardContrl>().AwardType;
            if (AwardType == SkyAwardType.SkyDiamond)
            {
                CreatDiamondBomb(overlapSkyResults[0].transform);
                Add1Diamond();
            }
            else if (AwardType == SkyAwardType.SkyBouns)
            {
                CreatDiamondBomb(overlapSkyResults[0].transform);
                TempScore = TempScore + 1;
                TempHighScore = TempHighScore + TempScore;
                ScoreText.text = TempHighScore.ToString();
            }
            overlapSkyResults[0].transform.parent.Recycle();
        }

    }
    #region ChangeMusic
    private float TempPanelTypeListCount;
    float currentPosY;
    float currentduration;
    float currentbeat;
    float startTime;

    int gameRestartNum_Endless;
    int gameRestartNum_Single;
    int gameRestart_X;

    int gameContinueNum;
    int gameContinue_X;
    public int gameRestartNum;

    int endlessgameFailNum;
    int singlegameFailNum;

    int enterMainInterface_Two;

    public ContinueType continueType;

    /// <summary>
    /// Set by the stage handlers to the stage just reached, whatever was saved before.
    /// </summary>
    public int ThisStage;
    public int LastStage = 0;

    /// <summary>
    /// Both builders are cleared with Remove and reused on every song change rather than created
    /// each time.
    /// </summary>
    StringBuilder stringbuilder = new StringBuilder();
    StringBuilder substringbuilder = new StringBuilder();
    GameObject ThisJumpObj;

    /// <summary>
    /// The label is " N." followed by the localized name, where N is the number of songs in
    /// MusicList. The name's key is "IDS_" plus the last song, uppercased, with spaces turned into
    /// underscores; for example, a third song "blue sky" gives key IDS_BLUE_SKY and the text " 3."
    /// plus its localized name. A name too wide for the banner scrolls left over 3.5 s and then
    /// fades; a shorter one is pinned at the left margin and fades after 4 s.
    /// </summary>
    public void OnChangeMusic()
    {
        songnamepaenl.SetActive(true);
        // Resets the disc's rotation at once so the endless spin below always starts from zero.
        this.Musicimage1.GetComponent<Image>().transform.DOLocalRotate(Vector3.zero, 0, RotateMode.Fast);

        var musicNameKey = Singleton<AudioManager>.Instance.MusicList[Singleton<AudioManager>.Instance.MusicList.Count - 1].ToUpper().Replace(" ", "_");
        Text songText = MusicNameText.GetComponent<Text>();
        // The world position is restored first and the zero-duration local move then sets the
        // local position to zero, which leaves the later DOMoveX as the only horizontal offset.
        songText.GetComponent<Text>().rectTransform.position = OriginalGameNameTransform;
        songText.GetComponent<Text>().rectTransform.DOLocalMove(new Vector3(0f, 0f, 0f), 0, false);
        stringbuilder.Remove(0, stringbuilder.Length);
        stringbuilder.Append(" ");
        stringbuilder.Append(Singleton<AudioManager>.Instance.MusicList.Count.ToString());
        stringbuilder.Append(".");
        substringbuilder.Remove(0, substringbuilder.Length);
        substringbuilder.Append("IDS_");
        substringbuilder.Append(musicNameKey);
        stringbuilder.Append(EvroLio.Localization.Get(substringbuilder.ToString()));
        MusicNameText.GetComponent<Text>().text = stringbuilder.ToString();
        DynamicCanvas.DOFade(1, 1.5f);
        // Spins 360 degrees per second with infinite incremental loops. Only the DOKill calls in
        // the fade-out callbacks below stop it, after they reset the rotation.
        Musicimage1.GetComponent<Image>().transform.DOLocalRotate(Vector3.up * 360, 1f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        float _textWidth = Musicimage3.GetComponent<RectTransform>().rect.width;
        // Converts the text's preferred width into screen pixels, scaling it by the ratio of
        // Screen.width to the Musicimage3 rect width.
        float songWidth = songText.preferredWidth / _textWidth * Screen.width;
        // The margin is Screen.height * 0.082 (0.08 * 1.025). On a 1080 by 1920 screen this gives
        // 1080 - 157.44 = 922.56 pixels of room.
        float waidth = Screen.width - Screen.height * 0.08f * 1.025f;
        if (songWidth >= waidth)
        {
            // The target x is the margin minus the overflow. With songWidth 1000 and 922.56 of
            // room, the overflow is 77.44 and the text slides to 157.44 - 77.44 = 80.
            this.MusicNameText.GetComponent<Text>().transform.DOMoveX(-(songWidth - (waidth)) + Screen.height * 0.08f * 1.025f, 3.5f, false).SetEase(Ease.Linear).OnComplete(delegate
            {
                DynamicCanvas.DOFade(0, 0.5f).SetDelay(0.5f).OnComplete(delegate
                {
                    songnamepaenl.SetActive(false);
                    Musicimage1.GetComponent<Image>().transform.DOLocalRotate(Vector3.zero, 0, RotateMode.Fast);
                    Musicimage1.GetComponent<Image>().transform.DOKill();
                    // In endless mode the song progress slider is scaled back to full size only
                    // after the banner has gone.
                    if (GamePlayMode == GameMode.Endless)
                    {
                        SongSlider.transform.DOScale(1, 0.5f);
                    }
                });
            });
        }
        else
        {
            // A short name is placed at the left margin in zero time, and the fade below waits 4 s
            // so it stays readable.
            this.MusicNameText.GetComponent<Text>().transform.DOMoveX(Screen.height * 0.08f * 1.025f, 0, false);
            DynamicCanvas.DOFade(0, 0.5f).SetDelay(4).OnComplete(delegate
            {
                songnamepaenl.SetActive(false);
                Musicimage1.GetComponent<Image>().transform.DOLocalRotate(Vector3.zero, 0, RotateMode.Fast);
                Musicimage1.GetComponent<Image>().transform.DOKill();
                if (GamePlayMode == GameMode.Endless)
                {
                    SongSlider.transform.DOScale(1, 0.5f);
                }
            });
        }
    }
    public TextMeshProMove TextMeshProMove;
    #endregion
    Transform baidianobj;
    Transform Obstacleobj;

    int Mainindex = 0;
    int speedindex = 0;
    int notetimeindex = 0;
    public SpeedUpPush SpeedUpPush;

    /// <summary>
    /// Counts spawns against SingleSpawnMaxCount, which Awake sets from the revive_count config.
    /// </summary>
    int SingleSpawnCount = 0;
    int SingleSpawnMaxCount = 0;

    int TreasureIndex = 0;
    Transform TempTreasure;
    public int TreasureCount = 0;

    public GameObject songnamepaenl;
    #region SongSlider
    public Slider SongSlider;
    int SongMaxCount;
    int SongCount;
    float SongDuration;
    float LastSongDuration;
    #endregion
    #region SingleNextLevel
    float DurationOffset;
    float DurationOffset1;
    float DurationOffset2;

    float NextY;
    float duration;
    float upduration;
    float flyduration;
    float downduration;
    float flydelay;
    float beat;
    private Color _currSceneColor;
    float tempdurationOld;
    float tempdurationNew;

    bool isCreatNew = false;

    float TempBpm;
    LevelType _levelType;
    death_Type deathType;
    public enum GameMode
    {
        Endless,
        Single
    }

    /// <summary>
    /// Panel categories, including a separate value for each of the six stages that the stage
    /// handlers react to.
    /// </summary>
    public enum PanelType
    {
        normal,
        bonus,
        diamond,
        obstacle,
        Easteregg,
        Final,
        Treasure,
        stage1,
        stage2,
        stage3,
        stage4,
        stage5,
        stage6
    }

    /// <summary>
    /// There is only one level type, and Awake assigns it at the end.
    /// </summary>
    public enum LevelType
    {
        levalOcean2
    }

    public enum ContinueType
    {
        AD,
        Diamond
    }

    public GameMode GamePlayMode = GameMode.Endless;
    #endregion
    float[] tempweight = new float[5];
    List<int> tempweightlist = new List<int>();
    private int Realindex = 3;
    Color temptextcolor = new Color(0.2f, 0.2f, 0.2f, 1);
    Color temptextcolorfade = new Color(0.2f, 0.2f, 0.2f, 0f);
    List<int> TreasureList = new List<int>();
    int MaxTreasureCount = 6;
    public Color DiamondTextColor = new Color(0.2509804f, 0.3019608f, 0.3372549f);
    /// <summary>
    /// Awake always overwrites this default from the endless_is_revive_hc config.
    /// </summary>
    public bool EndlessDiamondContinue = true;
    string TempSongName = string.Empty;
    public string SingleSongName = string.Empty;
}
