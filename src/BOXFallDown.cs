using UnityEngine;

/// <summary>
/// State of a falling box in box mode: its id, and whether it was clicked or paused.
/// </summary>
public class BOXFallDown : MonoBehaviour
{
    public bool IsClick;
    public bool IsPause;
    public int Id;
}
