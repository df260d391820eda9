/*
 * Singleton panel that slides unlockpanel between positions captured at Start, fades backdrop
 * images and switches the particle objects in PS. Closing it or pressing its button restarts play
 * through gamemanager, choosing HasSpawnReStart or HasnotSpawnReStart by HasSpawn. JumptoNewBall
 * hides the panel without restarting. In single mode, with no new balls queued and a treasure
 * count, it then rolls and shows boxes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIUnlockMusicPanel : Singleton<UIUnlockMusicPanel>
{
    public GameManager1 gamemanager;
    public UnityEngine.UI.Image BG;
    public UnityEngine.UI.Image FailBG;
    public Transform unlockpanel;

    public UnityEngine.GameObject unlockpanelend;
    private Vector3 OrignalStart = Vector3.zero;
    private Vector3 OrignalEnd = Vector3.zero;
    public GameObject[] PS;

    public Button closebutton;
    // Use this for initialization
    void Start()
    {
        OrignalStart = unlockpanel.GetComponent<UnityEngine.UI.Image>().rectTransform.position;
        OrignalEnd = unlockpanelend.GetComponent<UnityEngine.UI.Image>().rectTransform.position;
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void CloseBtnClick()
    {
        for(int i=0;i<PS.Length;i++)
        {
            PS[i].SetActive(false);
        }
        // When HasSpawn is set, BG fades out and the restart runs at once. Otherwise the restart
        // waits until FailBG's 0.3s fade finishes.
        if (gamemanager.HasSpawn == true)
        {
            BG.DOFade(0, 0.3f).OnComplete(() =>
            {
                BG.gameObject.SetActive(false);
            });
            gamemanager.HasSpawnReStart();
        }
        else
        {
            FailBG.DOFade(0, 0.3f).OnComplete(() =>
            {
                gamemanager.HasnotSpawnReStart();
            });
           
        }

        unlockpanel.DOMove(OrignalStart, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            unlockpanel.gameObject.SetActive(false);

        });


    }
    public void JumptoNewBall()
    {
        if(Singleton<PlayerManager>.Instance.NewBallDic.Count==0)
        {
            // With no new balls queued, the level-up end panel stops receiving raycasts.
            Singleton<UILevelUpPanel>.Instance.LevelUPEndpanel.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
        }
        BG.DOFade(0, 0.3f).OnComplete(() =>
           {
               BG.gameObject.SetActive(false);
           });

        for (int i = 0; i < PS.Length; i++)
        {
            PS[i].SetActive(false);
        }
        unlockpanel.DOMove(OrignalStart, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            // Checked when the slide-out ends, not at the click, so changes made during the 0.3s
            // still count.
            if(Singleton<PlayerManager>.Instance.NewBallDic.Count==0&&Singleton<GameManager1>.Instance.GamePlayMode==GameManager1.GameMode.Single&& Singleton<GameManager1>.Instance.TreasureCount!=0)
            {
                Singleton<DataManager>.Instance.RandomBox(Singleton<GameManager1>.Instance.TreasureCount);
                Singleton<UIBoxManager>.Instance.DisplayBOX(Singleton<GameManager1>.Instance.TreasureCount);
            }
            unlockpanel.gameObject.SetActive(false);
        });


    }
    public void BtnClick()
    {
        for (int i = 0; i < PS.Length; i++)
        {
            PS[i].SetActive(false);
        }
        #region restart
        // Unlike CloseBtnClick, this restarts at once, with no fades, and leaves the panel where
        // it is.
        if (gamemanager.HasSpawn == true)
        {
            gamemanager.HasSpawnReStart();
        }
        else
        {
           gamemanager.HasnotSpawnReStart();
        }
        #endregion
    }
    public void DisplayUnlockPanel()
    {
        // BG is shown only when HasSpawn is set; FailBG is not touched here.
        if (gamemanager.HasSpawn == true)
        {
            BG.gameObject.SetActive(true);
            BG.DOFade(0.5f, 0.3f);
        }
        for (int i = 0; i < PS.Length; i++)
        {
            PS[i].SetActive(true);
        }
        unlockpanel.gameObject.SetActive(true);
        // The slide uses the end position captured in Start, so Start must have run first.
        unlockpanel.DOMove(OrignalEnd, 0.5f).SetEase(Ease.InOutBack);


    }
}
