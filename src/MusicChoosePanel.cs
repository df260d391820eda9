/*
 * Choice 4 sets IsFIX and loads music 0; any other choice clears IsFIX and loads music i.
 */
using UnityEngine;

public class MusicChoosePanel : MonoBehaviour
{
	public GameObject GameManager;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void ChooseMusic(int i)
	{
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
