/*
 * Restarts each listed particle system from time zero, children included, then plays it again.
 */
using UnityEngine;
using DG.Tweening;

public class ParticleSystemRestart : MonoBehaviour {

	public ParticleSystem[] Ps;
	void Start () {

	}
	
	void Update () {
	
	}

	public void PsRestart()
	{
		for (int i = 0; i < Ps.Length; i++) {
			Ps[i].Simulate(0, true, true);
			Ps [i].Play ();

		}
	}
}
