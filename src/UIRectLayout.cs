/*
 * An empty MonoBehaviour whose explicit constructor does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class UIRectLayout : MonoBehaviour
{
    public UIRectLayout()
    {

    }
}
