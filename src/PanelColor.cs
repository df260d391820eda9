/*
 * Drives one bubble platform built from two meshes, Up and Down, and shows only one renderer at a
 * time to switch its look. SetPanelScale sizes both meshes directly and uses a taller, lowered
 * shape on the levalOcean2 level, while ChangePanelScale tweens them to a new width. Other methods
 * tween a burst on Up, an endless sideways sway of the whole platform, and a colour fade.
 * PanelScale and Alpha only record the last values passed in.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelColor : MonoBehaviour
{
    public GameObject Up;
    public GameObject Down;
    public GameObject PS;
    public float PanelScale;
    public float Alpha;

    public GameManager1.PanelType panelType;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ChangPanelColor()
    {
        Down.GetComponent<MeshRenderer>().enabled = true;
        Up.GetComponent<MeshRenderer>().enabled = false;
    }

    public void ResetPanelColor()
    {
        Down.GetComponent<MeshRenderer>().enabled = false;
        Up.GetComponent<MeshRenderer>().enabled = true;
    }
    //气泡变大
    public void ChangePanelScale(float scale, float delay)
    {
        PanelScale = scale;
        // Only X and Z change, so the bubble widens while its height stays the same; every tween
        // waits for delay and then runs for 0.1 seconds.
        Up.transform.DOScaleX(scale, 0.1f).SetDelay(delay);
        Up.transform.DOScaleZ(scale, 0.1f).SetDelay(delay);
        Down.transform.DOScaleX(scale, 0.1f).SetDelay(delay);
        Down.transform.DOScaleZ(scale, 0.1f).SetDelay(delay);
    }
    //气泡爆炸
    public void ChangePanelScaleX(float scale, float delay)
    {
        // Up overshoots to 1.2 times scale in 0.2 seconds and then shrinks to 0.6 times over 0.8
        // seconds; for scale 10 that is 12, then 6, on X and Y only.
        Up.transform.DOScaleX(scale * 1.2f, 0.2f).SetDelay(delay).OnComplete(() =>
      {
          Up.transform.DOScaleX(scale * 0.6f, 0.8f);
      });
        Up.transform.DOScaleY(scale * 1.2f, 0.2f).SetDelay(delay).OnComplete(() =>
     {
         Up.transform.DOScaleY(scale * 0.6f, 0.8f);
     });
    }

    public void ChangePanelReset()
    {
        // Zero-length tweens collapse X and Y to 0, while Z keeps its value.
        Up.transform.DOScaleX(0f, 0f);
        Up.transform.DOScaleY(0f, 0f);
    }



    public void ChangePanelPS(float alpha,float scale,float delay)
    {
    }
    //给防护罩的light动画用的
    public void ChangePanelAlpha(float alpha, float delay)
    {
        Alpha = alpha;
    }

    public void SetPanelScale(float scale,GameManager1.LevelType levelType)
    {
        PanelScale = scale;
        if (levelType == GameManager1.LevelType.levalOcean2)                                        //如果是第二关
        {
            // Height stays at 22 whatever scale is, and both meshes are lowered to local Y -10.5.
            Up.transform.localScale = new Vector3(scale, 22, scale);                                //localscale适配第二关的形体
            Up.transform.localPosition = new Vector3(0, -10.5f, 0);                                 //位置也要改一下
            Down.transform.localScale = new Vector3(scale, 22, scale);
            Down.transform.localPosition = new Vector3(0, -10.5f, 0);                               //位置也要改
        }
        else
        {
            Up.transform.localScale = new Vector3(scale, scale, scale);
            Down.transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    public void SetPanelType(GameManager1.PanelType thisType)
    {
        panelType = thisType;
    }

    public void SetPanelAnim(float mover,float moveLengh,float moveTime,float movedelaymin,float movedelaymax)
    {
        // The target X is random between mover plus a tenth of the span and moveLengh; for
        // example, mover 0 and moveLengh 10 give a target from 1 to 10. A loop count of -1 with
        // Yoyo moves the platform back and forth forever.
        transform.DOMoveX(Random.Range(mover+(moveLengh -mover)/10.0f, moveLengh), moveTime)
            .SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.InOutQuart).SetDelay(Random.Range(movedelaymin, movedelaymax));
    }

    /// <summary>
    /// 桌子上的气泡颜色
    /// </summary>
    /// <param name="currColor"></param>
    public void ChangeTableColor(Color currColor)
    {
        // Only the visible mesh fades, over one second; reading material gives this renderer its
        // own material copy, so other platforms keep their colour.
        if (Up.GetComponent<MeshRenderer>().enabled)
        {
            Up.GetComponent<MeshRenderer>().material.DOColor(currColor, 1f);
        }
        if (Down.GetComponent<MeshRenderer>().enabled)
        {
            Down.GetComponent<MeshRenderer>().material.DOColor(currColor, 1f);
        }
    }
}
