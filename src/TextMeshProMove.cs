/*
 * Shows floating hit texts from a fixed pool of TextMeshPro children, reused in round-robin order.
 * Each spawned text drops 0.2 units below the hit point, rises and fades out.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TextMeshProMove : MonoBehaviour
{
    public List<TextMeshPro> TextMeshProList = new List<TextMeshPro>();
    public int index;
    public int count;
    void Start()
    {
        // Spawn needs Start to have run and at least one child, because i % count throws when
        // count is zero.
        count = transform.childCount;
        for (int i = 0; i < transform.childCount; i++)
        {
            TextMeshProList.Add(transform.GetChild(i).GetComponent<TextMeshPro>());

        }
    }

    void Update()
    {

    }
    public void RecycleAll()
    {
        for (int i = 0; i < count; i++)
        {
            TextMeshProList[i].alpha = 0; 
        }
    }

    public void Spawn(string text,Vector3 hitPosition,bool isTwoLine=false)
    {
        // The index is raised before use, so with 5 children the slots go 1, 2, 3, 4, 0, 1 and so
        // on.
        index++;
        var i = index;
        // A reused slot's rise and fade from its last spawn are ended first.
        TextMeshProList[i % count].DOKill();
        TextMeshProList[i % count].transform.DOKill();
        TextMeshProList[i % count].alpha = 1;
        hitPosition.y = hitPosition.y - 0.2f;
        TextMeshProList[i % count].transform.position = hitPosition;

        TextMeshProList[i % count].text = text;
        // The rise target is measured from the lowered y, so a text spawned at y 3 starts at 2.8
        // and ends at 4.8, or at 5.3 when isTwoLine is set.
        TextMeshProList[i % count].transform.DOMoveY(isTwoLine ? hitPosition.y + 2.5f : hitPosition.y+2f, 0.6f);
        // The fade begins 0.2 s after the spawn and lasts 0.6 s, so it ends 0.2 s after the rise.
        TextMeshProList[i % count].DOFade(0, 0.6f).SetDelay(0.2f).OnComplete(
         () => { });       
    }
}
