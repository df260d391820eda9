/*
 * Exposes the most recently awakened instance through a static field, set in Awake so it is ready
 * before Start.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class player : MonoBehaviour {
	public static player instance;
	public Transform playerSphere;
	public Transform characterTransform;
	public Transform playerShadow;
	void Start () {
	
	}
	
	void Update () {
	
	}

	void Awake()
	{
		instance = this;
	}
}
