/*
 * Slides the top main panel over 0.2 s between the Start1 and End anchors. It is activated before
 * sliding in and deactivated after sliding out, and both animated slides kill Main's running tween
 * first so a reversed slide takes over mid-move.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UITopPanel : Singleton<UITopPanel>
{
	public GameObject MainPanel;
	public Button LevelButton;

	public Transform Start1;
	public Transform End;
	public Transform Main;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void DisPlayMain()
	{
		Main.DOKill(false);
		MainPanel.SetActive(true);
		Singleton<UILevelPanel>.Instance.UpdateLevelSlider();
		Main.DOMove(End.position, 0.2f);
	}

	public void DisAppareMain()
	{
		if (MainPanel.activeSelf)
		{
			Main.DOKill(false);
			Main.DOMove(Start1.position, 0.2f).OnComplete(delegate
			{
				MainPanel.SetActive(false);
			});
		}
	}

	public void ForceDisAppareMain()
	{
		// Zero duration, but deactivation still happens in the completion callback rather than
		// immediately.
		Main.DOMove(Start1.position, 0f).OnComplete(delegate
		{
			MainPanel.SetActive(false);
		});
	}
}
