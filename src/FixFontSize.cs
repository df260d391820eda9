/*
 * Shrinks the diamond and shard labels once at start so that large stored amounts fit.
 */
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
    /// A missing key reads as 0. Below 10,000 the size is left unchanged, 10,000–999,999 gives 60,
    /// and 1,000,000 or more gives 50. For example, 25,000 gives 60.
    /// </summary>
    public void OpFontSize(string prefsKey, Text fontText)
    {
        int amount = PlayerPrefs.GetInt(prefsKey);
        if (amount >= 10000 && amount < 1000000)
        {
            fontText.fontSize = 60;
        }
        if (amount >= 1000000)
        {
            fontText.fontSize = 50;
        }
    }
}
