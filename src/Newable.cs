/*
 * On old Android devices, turns off the object's Animator if it has one and activates the object.
 */
using UnityEngine;

public class Newable : MonoBehaviour
{
	private void Start()
	{
		if (Application.platform == RuntimePlatform.Android && Utils.isOldDevice())
		{
			if (base.GetComponent<Animator>())
			{
				base.GetComponent<Animator>().enabled = false;
			}
			base.gameObject.SetActive(true);
		}
	}

	private void Update()
	{
	}
}
