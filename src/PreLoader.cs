/*
 * Moves g2 up to y = 20 over one second and back again, forever, timed on the fixed update step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class PreLoader : MonoBehaviour {
	public GameObject g2;
	void Start () {
		var seq = DOTween.Sequence ();
		seq.Append (g2.transform.DOMoveY (20f, 1f, false));
		seq.SetLoops (-1, LoopType.Yoyo);
		seq.SetUpdate (UpdateType.Fixed);
	}
	
	void Update () {
	
	}
}
