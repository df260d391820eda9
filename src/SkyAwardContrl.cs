/*
 * Tags an object with a SkyAwardType chosen in the inspector and has no behaviour of its own.
 */
using UnityEngine;

public class SkyAwardContrl : MonoBehaviour
{
    public SkyAwardType AwardType;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
