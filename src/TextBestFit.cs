/*
 * Sets the Text font size once from the screen height, for example Screen.height 1920 with Anchors
 * 0.03 gives CeilToInt(57.6) = 58, minus Offset.
 */
using UnityEngine;
using UnityEngine.UI;
public class TextBestFit : MonoBehaviour
{
    public int Offset;
    public float Anchors;
    // Use this for initialization
    void Start()
    {
        //根据屏幕高度设置文本的文字大小
        gameObject.GetComponent<Text>().fontSize = Mathf.CeilToInt(Screen.height * Anchors) - Offset;
       
    }

    // Update is called once per frame
    void Update()
    {
     

    }
}
