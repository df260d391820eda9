using UnityEngine;

/// <summary>
/// The whale that swims past the track: its swim animation follows the platforms' speed.
/// </summary>
public class jiongyuanimation : MonoBehaviour
{
    public Animator animator;

    public void Playanim(float speed)
    {
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
        if (animator != null)
        {
            animator.speed = speed / 10f;
            animator.Play("Anim");
        }
    }
}
