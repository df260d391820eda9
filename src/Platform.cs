/*
 * Only stores a Beat value and a TextMeshPro reference; no logic runs.
 */
using UnityEngine;
using TMPro;

public class Platform : MonoBehaviour 
{
	public float Beat;
	public TextMeshPro tmp;
	void Start () {
	
	}
	
	void Update () {
	
	}
}
