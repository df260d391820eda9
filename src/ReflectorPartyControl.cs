/*
 * Holds an inspector-assigned Handle array of GameObjects and has no behaviour of its own.
 */
using UnityEngine;

public class ReflectorPartyControl : MonoBehaviour
{
    public GameObject[] Handle;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
