/*
 * Shows the player's level and experience progress, and opens a detail panel listing what the next
 * level rewards. Start caches the detail panel's open and closed positions and sets the progress
 * bar; UpdateLevelSlider refreshes it after experience changes. Both store the progress fraction
 * in progress, which OpenBtnClick later reuses for the detail slider, so one of them must run before
 * the panel opens. OpenBtnClick reads the rewards from the level table entry one above the current
 * level, fills the gem, song and ball rows, and slides the panel in over a half-transparent
 * overlay. CloseBtnClick reverses that animation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using DG.Tweening.Core;
using EvroLio;
using UnityEngine;
using UnityEngine.UI;

public class UILevelPanel : Singleton<UILevelPanel>
{
    //按钮开始位置
    private Vector3 OrignalBottonStart = Vector3.zero;
    //按钮结束位置
    private Vector3 OrignaBottonlEnd = Vector3.zero;
    //Level 面板开始位置
    private Vector3 OrignalStart = Vector3.zero;
    //Level 面板结束位置
    private Vector3 OrignalEnd = Vector3.zero;
    //数值动画记录值
    private float progress;
    /// <summary>
    /// Slider value just before the latest refresh.
    /// </summary>
    private float lastvalue;

    public GameObject LevelBottonStart;
    public GameObject LevelBottonEnd;

    public Slider LevelSlider;
    public Text LevelText;

    public GameObject LevelPanelStart;
    public GameObject LevelPanelEnd;

    public Text DiamondText;
    public Text SongsText;
    public Text BallsText;
    public Text ExpText;
    public Slider LevelDeatlSlider;
    public Text LevelDetailText;

    public GameObject DiamondPanel;
    public GameObject SongPanel;
    public GameObject BallPanel;
    public Transform BallImage;

    /// <summary>
    /// Reused for every label, so each use first clears it with Remove(0, Length).
    /// </summary>
    StringBuilder stringbuilder = new StringBuilder();

    // Use this for initialization
    void Start()
    {
        // World positions of the two marker objects, used as the closed and open targets for the
        // panel's DOMove tweens.
        OrignalStart = LevelPanelStart.GetComponent<Image>().rectTransform.position;
        OrignalEnd = LevelPanelEnd.GetComponent<Image>().rectTransform.position;

        LevelText.text = Singleton<PlayerManager>.Instance.PlayerLevel.ToString();
        // Experience earned since the current level began, divided by the experience that level
        // needs. The cast applies to the difference before dividing, so the division is in float,
        // e.g. PlayerExp 150, totalExp 100, nextExp 200 gives 0.25.
        progress = (float)(Singleton<PlayerManager>.Instance.PlayerExp - Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[Singleton<PlayerManager>.Instance.PlayerLevel].totalExp) / Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[Singleton<PlayerManager>.Instance.PlayerLevel].nextExp;
        LevelSlider.value = progress;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void DisapparedButton()
    {
    }

    public void DisPlayButton(bool isfirst = false)
    {
    }

    public void UpdateLevelSlider()
    {
        LevelText.text = Singleton<PlayerManager>.Instance.PlayerLevel.ToString();
        // Same fraction as in Start. The old slider value is kept in lastvalue before the slider
        // is overwritten.
        progress = (float)(Singleton<PlayerManager>.Instance.PlayerExp - Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[Singleton<PlayerManager>.Instance.PlayerLevel].totalExp) / Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[Singleton<PlayerManager>.Instance.PlayerLevel].nextExp;
        lastvalue = LevelSlider.value;
        LevelSlider.value = progress;
    }

    /// <summary>
    /// Closes the detail panel. The overlay fades out in 0.3s and only then stops catching clicks.
    /// The panel eases back to its cached start position and is deactivated once it arrives.
    /// </summary>
    public void CloseBtnClick()
    {
        LevelPanelEnd.GetComponent<Image>().DOFade(0, 0.3f).OnComplete(delegate
        {
            LevelPanelEnd.GetComponent<Image>().raycastTarget = false;
        });
        LevelPanelStart.transform.DOMove(OrignalStart, 0.3f).SetEase(Ease.InBack).OnComplete(delegate
        {
            LevelPanelStart.SetActive(false);
        });
    }

    public void OpenBtnClick()
    {
        //满级时，无其他奖励
        if(Singleton<PlayerManager>.Instance.PlayerLevel==Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict.Count)
        {
            // At the top level every reward row is hidden, all counts read "x 0", the detail bar
            // shows full, and the experience text is left blank.
            DiamondPanel.SetActive(false);
            SongPanel.SetActive(false);
            BallPanel.SetActive(false);
            stringbuilder.Remove(0, stringbuilder.Length);
            stringbuilder.Append("x ");
            stringbuilder.Append("0");
            DiamondText.text = stringbuilder.ToString();
            stringbuilder.Remove(0, stringbuilder.Length);
            stringbuilder.Append("x ");
            stringbuilder.Append("0");
            SongsText.text = stringbuilder.ToString();
            stringbuilder.Remove(0, stringbuilder.Length);
            stringbuilder.Append("x ");
            stringbuilder.Append("0");
            BallsText.text = stringbuilder.ToString();
            ExpText.text = string.Empty;
            LevelDeatlSlider.value = 1;
            LevelDetailText.text = Singleton<PlayerManager>.Instance.PlayerLevel.ToString();

            // The overlay starts catching clicks before it fades in, so nothing behind it can be
            // pressed during the animation.
            LevelPanelEnd.GetComponent<Image>().raycastTarget = true;
            LevelPanelEnd.GetComponent<Image>().DOFade(0.5f, 0.3f);
            LevelPanelStart.SetActive(true);
            LevelPanelStart.transform.DOMove(OrignalEnd, 0.5f).SetEase(Ease.InOutBack);
            return;
        }

        // A nonzero gem reward in the next level's entry shows the gem row with that amount, e.g.
        // 50 gives "x 50". Zero hides the row.
        if (Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[Singleton<PlayerManager>.Instance.PlayerLevel+1].currentAwardHC != 0)
        {
            DiamondPanel.SetActive(true);
            stringbuilder.Remove(0, stringbuilder.Length);
            stringbuilder.Append("x ");
            stringbuilder.Append(Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[Singleton<PlayerManager>.Instance.PlayerLevel+1].currentAwardHC.ToString());
            DiamondText.text = stringbuilder.ToString();
        }
        else
        {
            DiamondPanel.SetActive(false);
            stringbuilder.Remove(0, stringbuilder.Length);
            stringbuilder.Append("x ");
            stringbuilder.Append("0");
            DiamondText.text = stringbuilder.ToString();
        }

        // A non-empty song name means the next level grants one song.
        if (Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[Singleton<PlayerManager>.Instance.PlayerLevel+1].currentAwardSong!=string.Empty)
        {
            SongPanel.SetActive(true);
            stringbuilder.Remove(0, stringbuilder.Length);
            stringbuilder.Append("x ");
            stringbuilder.Append("1");
            SongsText.text = stringbuilder.ToString();
        }
        else
        {
            SongPanel.SetActive(false);
            stringbuilder.Remove(0, stringbuilder.Length);
            stringbuilder.Append("x ");
            stringbuilder.Append("0");
            SongsText.text = stringbuilder.ToString();
        }

        // A nonzero ball id means the next level grants a ball skin, and its icon is loaded as a
        // preview.
        if (Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[Singleton<PlayerManager>.Instance.PlayerLevel+1].currentAwardBallI != 0)
        {
            int ballid = Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[Singleton<PlayerManager>.Instance.PlayerLevel+1].currentAwardBallI;
            // Clears earlier previews so only one icon remains. Destroy takes effect after the
            // current frame, so childCount and the indices stay stable during this loop.
            for (int i = 0; i < BallImage.childCount; i++)
            {
                Destroy(BallImage.GetChild(i).gameObject);
            }
            // The id is looked up in BallAvatarIDDict to get the icon asset name, and that asset
            // is instantiated under BallImage.
            GameObject avatar = Singleton<DataManager>.Instance.LoadAsset_ballavatar(Singleton<DataManager>.Instance.BallAvatarList.BallAvatarIDDict[ballid].iconBallName) as GameObject;
            GameObject _ball = GameObject.Instantiate(avatar, BallImage.transform);
            // Centre pivot, anchors stretched from 0 to 1 and a zero sizeDelta make the icon fill
            // its parent exactly.
            _ball.GetComponent<RectTransform>().pivot= new Vector2(0.5f,0.5f);
            _ball.GetComponent<RectTransform>().anchorMax= new Vector2(1, 1);
            _ball.GetComponent<RectTransform>().anchorMin = new Vector2(0,0);
            _ball.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
            _ball.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
            BallPanel.SetActive(true);
            stringbuilder.Remove(0, stringbuilder.Length);
            stringbuilder.Append("x ");
            stringbuilder.Append("1");
            BallsText.text = stringbuilder.ToString();
        }
        else
        {
            BallPanel.SetActive(false);
            stringbuilder.Remove(0, stringbuilder.Length);
            stringbuilder.Append("x ");
            stringbuilder.Append("0");
            BallsText.text = stringbuilder.ToString();
        }

        // Builds the localized experience label, four spaces, then progress over requirement, e.g.
        // "…    50/200" with PlayerExp 150, totalExp 100 and nextExp 200.
        stringbuilder.Remove(0, stringbuilder.Length);
        stringbuilder.Append(Localization.Get("IDS_MESSAGE_GLOBAL_EXP"));
        stringbuilder.Append("    ");
        stringbuilder.Append((Singleton<PlayerManager>.Instance.PlayerExp - Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[Singleton<PlayerManager>.Instance.PlayerLevel].totalExp).ToString());
        stringbuilder.Append("/");
        stringbuilder.Append(Singleton<DataManager>.Instance.PlayerInfoList.PlayerInfoDict[Singleton<PlayerManager>.Instance.PlayerLevel].nextExp.ToString());
        ExpText.text = stringbuilder.ToString();
        // Uses the fraction stored by Start or UpdateLevelSlider, not a fresh calculation.
        LevelDeatlSlider.value = progress;
        LevelDetailText.text = Singleton<PlayerManager>.Instance.PlayerLevel.ToString();

        LevelPanelEnd.GetComponent<Image>().raycastTarget = true;
        LevelPanelEnd.GetComponent<Image>().DOFade(0.5f, 0.3f);
        LevelPanelStart.SetActive(true);
        LevelPanelStart.transform.DOMove(OrignalEnd, 0.5f).SetEase(Ease.InOutBack);
    }
}
