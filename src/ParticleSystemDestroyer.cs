/*
 * Returns an effect object to the pool when all listed particle systems are dead, or a set delay
 * after each enable.
 */
using UnityEngine;

public class ParticleSystemDestroyer : MonoBehaviour
{

	public ParticleSystem[] Ps;
	public float minDuration = 0.5f;
	public float maxDuration = 1f;
	public float DelayTime = 1f;

	float m_MaxLifetime;

	bool m_EarlyStop;

	void FixedUpdate ()
	{
		// Stops at the first live system, so reaching the last index means all are dead; an empty
		// array never recycles.
		for(int i = 0; i < Ps.Length; i++)
		{
			if (Ps[i].IsAlive())
				break;
			if (i == Ps.Length - 1)
				ObjectPoolExtensions.Recycle(gameObject.transform);
		}
	}

	public void Stop()
	{
		m_EarlyStop = true;
	}
}

public class ParticleSystemDestroyerdelay : MonoBehaviour {
	public float delay;
	void Start () {

	}

	void Update () {

	}

	void OnEnable(){
		DG.Tweening.DOVirtual.DelayedCall(delay, () => {
			ObjectPoolExtensions.Recycle(gameObject.transform);
		});
	}
}
