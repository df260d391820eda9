using UnityEngine;

public class Newable : MonoBehaviour
{
	// Token: 0x0600B5A5 RID: 46501 RVA: 0x003778CC File Offset: 0x00375CCC
	private void Start()
	{
		// On old Android devices the animation is turned off and the object is left shown without
		// it.
		if (Application.platform == RuntimePlatform.Android && Utils.isOldDevice())
		{
			if (base.GetComponent<Animator>())
			{
				base.GetComponent<Animator>().enabled = false;
			}
			base.gameObject.SetActive(true);
		}
	}

	// Token: 0x0600B5A6 RID: 46502 RVA: 0x00003E09 File Offset: 0x00002209
	private void Update()
	{
	}
}
