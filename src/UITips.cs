/*
 * Fills TipsText with a random localized tip: Random.Range(1, 11) on ints excludes 11, so keys run
 * IDS_MESSAGE_TIP_1 to IDS_MESSAGE_TIP_10.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UITips : Singleton<UITips>
{
	public Text TipsText;

	private void Start()
	{
	}

	public void SetTips()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append("IDS_MESSAGE_TIP_");
		stringBuilder.Append(Random.Range(1, 11));
		TipsText.text = EvroLio.Localization.Get(stringBuilder.ToString());
	}
}
