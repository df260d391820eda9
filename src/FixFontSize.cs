using UnityEngine;
using UnityEngine.UI;
public class FixFontSize : MonoBehaviour
{
    public Text shardText;
    public Text diamondText;
    void Start()
    {
        OpFontSize("Diamond", diamondText);
        OpFontSize("Shards", shardText);

    }
    void Update()
    {
    }
    /// <summary>
    /// Only enlarges nothing; values under 10000 keep the inspector size, 10000 to 999999 use 60
    /// and 1000000 or more use 50, so a long number fits the label.
    /// </summary>
    public void OpFontSize(string textFontSize, Text fontText)
    {
        int OpintValue = PlayerPrefs.GetInt(textFontSize);
        if (OpintValue >= 10000 && OpintValue < 1000000)
        {
            fontText.fontSize = 60;
        }
        if (OpintValue >= 1000000)
        {
            fontText.fontSize = 50;
        }
    }
}
