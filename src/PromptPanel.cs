/*
 * A singleton prompt dialog that slides its item to a target position and fades in a backdrop
 * image to show a message, then slides and fades back to close. The reward button adds 20 saved
 * diamonds, after a rewarded video when one is available, and then closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PromptPanel : Singleton<PromptPanel>
{
    public Transform item;
    public UnityEngine.UI.Text messageText;

    public UnityEngine.UI.Image image;

    float posY;
    private Vector3 OrignalStart = Vector3.zero;
    private Vector3 OrignalEnd = Vector3.zero;

    public UnityEngine.UI.Text diamondText;
    public GameObject Endimage;
    void Awake()
    {

    }
    // Use this for initialization
    void Start()
    {
        // Both tween targets stay Vector3.zero until Start has captured them from the two images.
        OrignalStart = item.GetComponent<UnityEngine.UI.Image>().rectTransform.position;
        OrignalEnd = Endimage.GetComponent<UnityEngine.UI.Image>().rectTransform.position;

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ShowPromptingframe(string text)
    {
        // Turns literal backslash-n sequences in the incoming text into real line breaks.
        messageText.text = text.Replace(@"\n", "\n");

        image.gameObject.SetActive(true);
        item.DOMove(OrignalEnd, 0.5f).SetEase(Ease.InOutBack);
        image.DOFade(0.75f, 0.3f).SetEase(Ease.Linear);
    }
    public void CloseBtnClick()
    {
        item.DOMove(OrignalStart, 0.3f).SetEase(Ease.InBack);

        // The backdrop is deactivated only after its 0.5s fade to transparent completes.
        image.DOFade(0, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            image.gameObject.SetActive(false);
        });


    }
    public void SeeAdGetDiamond()
    {
        if (MopubADManager.Instance.isShowRewardedVideo)
        {


            MopubADManager.Instance.ShowRewardedVideo(AdFinishCallback);
        }
        else
        {
            // With no rewarded video to show, the reward is granted at once through the same
            // callback.
            AdFinishCallback(true);
        }
    }
    void AdFinishCallback(bool isShoweOver)
    {
        // The callback's flag is not read. Example: saved 30 becomes 50, the label shows 50, then
        // the dialog closes.
        int Diamondnum = PlayerPrefs.GetInt("Diamond");

        PlayerPrefs.SetInt("Diamond", Diamondnum + 20);
        diamondText.text = PlayerPrefs.GetInt("Diamond").ToString();
        CloseBtnClick();
    }
}
