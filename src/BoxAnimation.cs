using DG.Tweening;
using UnityEngine;

/// <summary>
/// The treasure chest model in the box panel: opening plays its open animation with a short bounce.
/// </summary>
public class BoxAnimation : MonoBehaviour
{
    public Animator animator;

    public void PlayOpenBox()
    {
        if (animator != null)
        {
            animator.Play("Open");
        }
        transform.localScale = Vector3.one;
        transform.DOScale(1.2f, 0.15f).SetLoops(2, LoopType.Yoyo);
    }
}
