using UnityEngine;
using SimpleAndroidNotifications;
using DG.Tweening;

/// <summary>
/// Empty component; it adds no behaviour.
/// </summary>
public class UIRectLayout : MonoBehaviour
{
    public UIRectLayout()
    {

    }
}
