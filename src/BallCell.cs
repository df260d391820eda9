/*
 * One cell in the ball-skin grid. A locked cell sends its ball's id, names, unlock type, price and
 * toggle to UnlockBall. When its toggle turns on, the ball is saved as the player's choice and the
 * avatar is refreshed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BallCell : MonoBehaviour
{
    /// <summary>
    /// How a ball is unlocked; the int values are part of the enum, so they must stay unchanged.
    /// </summary>
    public enum UnlockBallType               
    {
        defaults = 0,
        dimond = 1,
        AD = 2,
        Scroe = 3,
        Level =4,
    }
    public Transform  Ballimage;
    public GameObject BallLock;
    public Toggle toggle;
    public GameObject BallShadow;
    public int BallID;
    public int BuyVar = 0;
    public string BallName = string.Empty;
    public string IconBallName = string.Empty;
    public GameObject BuyPanel;
    public GameObject ADType;
    public GameObject DiamondType;
    public GameObject ScoreType;
    public GameObject levelType;
    public Text BuyVarText;
    public UnlockBallType unlockBallType;
    public Button button;
    public GameObject NewPanel;




    void Start()
    {
      
    }

    void Update()
    {


    }

    /// <summary>
    /// Passing the toggle along lets the unlock panel act on this cell's selection.
    /// </summary>
    public void OnLockButtonClick()
    {

       Singleton<UnlockBall>.Instance.DisplayUnlockPanel(BallID, BallName, IconBallName, unlockBallType, BuyVar,toggle);
    }

    public void OnToggle()
    {
        // Switching the toggle off does nothing here, so the last ball switched on stays the saved
        // choice.
        if (toggle.isOn)
        {
            PlayerPrefs.SetInt("PlayerBallID", BallID);

            Singleton<BallAvatar>.Instance.BallAvatarRefresh();
            if(NewPanel.activeSelf)
            {
                // The NewPanel marker is hidden the first time the ball is chosen.
                NewPanel.SetActive(false);
            }
        }

    }

   

}
