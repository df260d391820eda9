/*
 * Enables each child's UmbreallaAnim in order of z once that child's z falls below the ball's z
 * plus 100, at most one child per frame. When every child has been enabled and the ball has passed
 * the largest child z plus 15, it disables all the animations and then this controller.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UmbreallaAnimContrl : MonoBehaviour
{
    public GameObject[] ummbreal;
    float Maxz;
    Dictionary<int, GameObject> UmbreallaDic = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> SortUmbreallaDic = new Dictionary<int, GameObject>();

    public Transform BallTransform;


    int CheckIndex;

    // Use this for initialization
    void Start()
    {
        ummbreal = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            ummbreal[i] = transform.GetChild(i).gameObject;
            // Maxz starts at 0, so if every child has negative z it stays 0.
            Maxz = Mathf.Max(Maxz, ummbreal[i].transform.position.z);
            UmbreallaDic.Add(i, transform.GetChild(i).gameObject);
        }
        SortUmbreallaDic.Clear();
        // Sorting by z means the nearest umbrella is always checked first. Example: children at z
        // 40, 10, 25 are visited as 10, 25, 40.
        SortUmbreallaDic = UmbreallaDic.OrderBy(entry => entry.Value.transform.position.z).ToDictionary(pair => pair.Key, pair => pair.Value);
    }

    // Update is called once per frame
    void Update()
    {
        foreach (int key in SortUmbreallaDic.Keys)
        {
            if (SortUmbreallaDic[key].transform.position.z < BallTransform.position.z + 100)
            {
                SortUmbreallaDic[key].GetComponent<UmbreallaAnim>().enabled = true;
                // Returning right after Remove ends the enumeration of the dictionary just
                // changed, so only one umbrella is enabled per frame.
                SortUmbreallaDic.Remove(key);
                return;
            }
        }
        if (SortUmbreallaDic.Count == 0)
        {
            // Once all are enabled, the animations and this controller are switched off when the
            // ball is past Maxz + 15.
            if (Maxz + 15 < BallTransform.position.z)
            {
                for (int i = 0; i < ummbreal.Length; i++)
                {
                    ummbreal[i].GetComponent<UmbreallaAnim>().enabled = false;
                }
                gameObject.GetComponent<UmbreallaAnimContrl>().enabled = false;
            }
        }
    }
}
