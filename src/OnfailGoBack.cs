/*
 * Tweens this object's Z to a fail offset and then shows the fail panel, or tweens it back to Z 0
 * and restores normal time scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OnfailGoBack : MonoBehaviour
{
    public GameObject FailPanel;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void GoToFailBox(float offset)
    {
        // SetUpdate(true) runs the tween on unscaled time, so it still plays while Time.timeScale
        // is lowered.
        gameObject.transform.DOMoveZ(offset, 1.3f).SetUpdate(true).SetDelay(0.25f).OnComplete(
            FailPanel.GetComponent<FailPanel>().ShowFailPanel);
    }
    public void GoBack()
    {
        gameObject.transform.DOMoveZ(0, 0.5f).SetUpdate(true).OnComplete(
            () => { Time.timeScale = 1; }
            );
    }
}
