using DG.Tweening;
using UnityEngine;

/// <summary>
/// The fail box the camera backs away to (OnfailGoBack): shown with a fade once the camera has arrived.
/// </summary>
public class FailPanel : MonoBehaviour
{
    public CanvasGroup canvasGroup;

    public void ShowFailPanel()
    {
        gameObject.SetActive(true);
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 0;
            canvasGroup.DOFade(1, 0.3f).SetUpdate(true);
        }
    }
}
