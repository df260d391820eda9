/*
 * On Android, when Utils.isOldDevice returns true, hides this object at start and first disables
 * its Animator if one is attached.
 */
using UnityEngine;
using UnityEngine.UI;
public class Olddisable : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Utils.isOldDevice())
            {
                // The check skips objects that have no Animator, so the enabled call is made only
                // on a real component.
                if (GetComponent<Animator>())
                    GetComponent<Animator>().enabled = false;
                gameObject.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
