/*
 * Component exposing a public Onclick method whose body performs no action.
 */
using UnityEngine;

public class ToggleOnClick : MonoBehaviour {

    public void Onclick()
    {
    }
}
