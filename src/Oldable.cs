/*
 * On Android only, switches on every object in the old array at start when Utils.isOldDevice
 * returns true; on other platforms they keep their scene state.
 */
using UnityEngine;
using UnityEngine.UI;
public class Oldable : MonoBehaviour
{
    public GameObject[] old;
    // Use this for initialization
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Utils.isOldDevice())
            {
                for (int i = 0; i < old.Length; i++)
                {
                    old[i].SetActive(true);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
