using UnityEngine;

public class MusicChoosePanel : MonoBehaviour
{
	// Token: 0x040075BA RID: 30138
	public GameObject GameManager;

	// Token: 0x0600B55E RID: 46430 RVA: 0x00372E7F File Offset: 0x0037127F
	private void Start()
	{
	}

	// Token: 0x0600B55F RID: 46431 RVA: 0x00372E8B File Offset: 0x0037128B
	private void Update()
	{
	}

	// Token: 0x0600B560 RID: 46432 RVA: 0x00372E90 File Offset: 0x00371290
	public void ChooseMusic(int i)
	{
		// Choice 4 plays the same track as choice 0 but sets IsFIX; every other index is passed on
		// as it is.
		if (i == 4)
		{
			this.GameManager.GetComponent<GameManager1>().IsFIX = true;
			Singleton<AudioManager>.Instance.LoadMusics(0);
		}
		else
		{
			this.GameManager.GetComponent<GameManager1>().IsFIX = false;
			Singleton<AudioManager>.Instance.LoadMusics(i);
		}
	}
}
