/*
 * Holds inspector references to several texts and objects and registers for UI pointer-down
 * events; its Start, Update and OnPointerDown bodies do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayPanel : MonoBehaviour, IPointerDownHandler  {
	public Text SHOWTEXT;
	private float mouseDownPostionX;
	private float mousePostionX;
	private float OffsetX;
	public GameObject BallTransform;
	public GameObject OptionPanel;
	public GameObject GameManager;
	public Text pow;
	public Text pow1;
	public GameObject move;
	void Start () {
	}
	
	void Update () {
	}

	public void OnPointerDown(PointerEventData eventData)
	{

	}
}
