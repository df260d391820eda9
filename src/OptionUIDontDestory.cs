/*
 * Keeps the values of Slider5 to Slider8 while the options popup is closed: StoreSlider copies
 * them into SliderRecords, and SetSlider writes them back when the popup reopens.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionUIDontDestory : MonoBehaviour
{
    /// <summary>
    /// Only indices 4 to 7 are used, with slider N stored at index N-1.
    /// </summary>
    public float[] SliderRecords = new float[8];
    static bool isHaveClone = false;
    // Use this for initialization
    void Awake()
    {
        if (!isHaveClone)
        {
			isHaveClone = true;
        }
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    //离开关掉POP界面时储存已有的设定
    public void StoreSlider()
    {
        // GameObject.Find returns only active objects, so this must run while the popup is still
        // shown.
        SliderRecords[4] = GameObject.Find("Slider5").GetComponent<Slider>().value;
        SliderRecords[5] = GameObject.Find("Slider6").GetComponent<Slider>().value;
        SliderRecords[6] =GameObject.Find("Slider7").GetComponent<Slider>().value;
        SliderRecords[7] = GameObject.Find("Slider8").GetComponent<Slider>().value;
    }
    //重新打开POP界面时读取已有的设定
    public void SetSlider()
    {
        // Index 5 stays 0 until StoreSlider has run, so on first open the sliders keep their scene
        // values; a stored Slider6 of exactly 0 also skips restoring all four.
        if (SliderRecords[5] != 0)
        {
            GameObject.Find("Slider5").GetComponent<Slider>().value = SliderRecords[4];
            GameObject.Find("Slider6").GetComponent<Slider>().value = SliderRecords[5];
            GameObject.Find("Slider7").GetComponent<Slider>().value = SliderRecords[6];
            GameObject.Find("Slider8").GetComponent<Slider>().value = SliderRecords[7];
        }
    }

}
