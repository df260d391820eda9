using DG.Tweening;
using UnityEngine;

/// <summary>
/// The swipe guide shown before the first jump: a hand sliding left and right until the player starts.
/// </summary>
public class GuideMove : Singleton<GuideMove>
{
    public float distance = 200f;

    public void Display()
    {
        gameObject.SetActive(true);
        transform.DOKill();
        transform.localPosition = new Vector3(-distance, transform.localPosition.y, transform.localPosition.z);
        transform.DOLocalMoveX(distance, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
    }

    public void DispareSelf()
    {
        transform.DOKill();
        gameObject.SetActive(false);
    }
}
