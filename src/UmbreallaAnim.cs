/*
 * Spins the object by one degree around its local up axis each frame. On its first Update it
 * starts the "Anim" animator state at half speed.
 */
using UnityEngine;

public class UmbreallaAnim : MonoBehaviour
{

    bool IsPlay = false;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up, Space.Self);
        if (IsPlay == false)
        {
            IsPlay = true;
            gameObject.GetComponent<Animator>().speed = 0.5f;
            gameObject.GetComponent<Animator>().Play("Anim");
        }


    }
}
