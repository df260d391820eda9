/*
 * Every half second flips the road material's horizontal texture scale between -1 and 1, without
 * end, through a coroutine that restarts itself with the opposite sign.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoadAnim : MonoBehaviour
{
    private float x = 1;

    // Use this for initialization
    private void Start()
    {
        StartCoroutine(StartChangeRoad(0.5f, 1));
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private IEnumerator StartChangeRoad(float waitTime, float x)
    {
        yield return new WaitForSeconds(waitTime);
        // The first call gets x = 1 and sets -1, then calls itself with -1, which sets 1, and so
        // on. Renderer.material gives this renderer its own material instance, so other renderers
        // are not changed.
        gameObject.GetComponent<Renderer>().material.mainTextureScale = new Vector2(-x, 1);
        StartCoroutine(StartChangeRoad(0.5f, -x));
    }
}
