/*
 * Fades the material colour of the Up object to a new colour over one second, but only while its
 * MeshRenderer is enabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TableColor : MonoBehaviour
{
    public GameObject Up;
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void ChangeTableColor(Color currColor)
    {
        if(Up.GetComponent<MeshRenderer>().enabled)
        {
            Up.GetComponent<MeshRenderer>().material.DOColor(currColor, 1f);
        }
       
    }
 
}
