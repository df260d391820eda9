/*
 * Sets one render queue value on every Renderer under this object, gathering the renderers once,
 * inactive children included, and reusing that list afterwards.
 */
using UnityEngine;

public class UIEffectShow : MonoBehaviour {

	[SerializeField]private int targetRender;
	public bool isRefreshTarget = false;
	public bool isRefreshRenderDeath = false;
	private Renderer[] _redns;
	public int renderDeath = 3100;
	public int addIndex = 1;

	Renderer[] rends
	{
		get 
		{
			if(_redns == null)
			{
				this._redns = transform.GetComponentsInChildren<Renderer>(true);
			}

			return this._redns;
		}
	}

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Reading material gives each renderer its own material instance, so the shared material asset
	/// keeps its queue.
	/// </summary>
	void Resfresh()
	{
		if(rends != null)
		{
			for(int i = 0; i < rends.Length; i++)
			{
				if(rends[i].material != null)
				{
					rends[i].material.renderQueue = renderDeath;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {

	}
}
