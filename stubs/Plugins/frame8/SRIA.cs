// Stand-in for SRIA, BaseItemViewsHolder and BaseParams (frame8 Optimized ScrollView Adapter v3): builds, binds and recycles the views of the items in the viewport.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
	[Serializable]
	public class BaseParams
	{
		public RectTransform content;
		public RectTransform viewport;
		public float DefaultItemSize = 100f;

		/// <summary>Viewport defaults to the adapter's own RectTransform, content to its child "Content" (made if missing).</summary>
		public virtual void InitIfNeeded(MonoBehaviour adapter)
		{
			if (viewport == null)
				viewport = adapter.transform as RectTransform;
			if (content == null && viewport != null)
				content = viewport.Find("Content") as RectTransform;
			if (content == null)
			{
				content = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
				content.SetParent(viewport != null ? viewport : adapter.transform, false);
			}
			content.anchorMin = new Vector2(0f, 1f);
			content.anchorMax = new Vector2(1f, 1f);
			content.pivot = new Vector2(0.5f, 1f);
		}
	}

	public abstract class BaseItemViewsHolder
	{
		public RectTransform root;

		public int ItemIndex { get; set; }

		public virtual void Init(RectTransform rootPrefab, int itemIndex, bool activateRootGameObject = true, bool callCollectViews = true)
		{
			Init(rootPrefab.gameObject, itemIndex, activateRootGameObject, callCollectViews);
		}

		/// <summary>Makes the root a copy of the prefab.</summary>
		public virtual void Init(GameObject rootPrefabGO, int itemIndex, bool activateRootGameObject = true, bool callCollectViews = true)
		{
			GameObject copy = (GameObject)UnityEngine.Object.Instantiate(rootPrefabGO);
			InitWithExistingRoot((RectTransform)copy.transform, itemIndex, activateRootGameObject, callCollectViews);
		}

		internal void InitWithExistingRoot(RectTransform existingRoot, int itemIndex, bool activateRootGameObject, bool callCollectViews)
		{
			root = existingRoot;
			ItemIndex = itemIndex;
			if (activateRootGameObject)
				root.gameObject.SetActive(true);
			if (callCollectViews)
				CollectViews();
		}

		/// <summary>Called once after Init: cache the views found under root.</summary>
		public virtual void CollectViews()
		{
		}
	}

	/// <summary>
	/// Vertical list adapter. The content's anchoredPosition.y is the scroll distance from the top (as a ScrollRect moves it);
	/// the views of the items in the viewport are the content's active children, in item order.
	/// </summary>
	public abstract class SRIA<TParams, TItemViewsHolder> : MonoBehaviour
		where TParams : BaseParams, new()
		where TItemViewsHolder : BaseItemViewsHolder
	{
		public const float DefaultViewportSize = 1920f;

		[SerializeField]
		protected TParams _Params = new TParams();

		readonly List<float> _Sizes = new List<float>();
		readonly List<TItemViewsHolder> _Visible = new List<TItemViewsHolder>();
		readonly List<TItemViewsHolder> _Recycled = new List<TItemViewsHolder>();
		float _Position;

		public TParams Parameters { get { return _Params; } }

		public bool Initialized { get; private set; }

		public int VisibleItemsCount { get { return _Visible.Count; } }

		public float ViewportSize
		{
			get { return _Params.viewport != null && _Params.viewport.rect.height > 0f ? _Params.viewport.rect.height : DefaultViewportSize; }
		}

		float ContentSize
		{
			get
			{
				float total = 0f;
				foreach (float size in _Sizes)
					total += size;
				return total;
			}
		}

		protected virtual void Awake()
		{
		}

		/// <summary>Initialises the params once (a second call does nothing).</summary>
		protected virtual void Start()
		{
			InitIfNeeded();
		}

		protected void InitIfNeeded()
		{
			if (Initialized)
				return;
			_Params.InitIfNeeded(this);
			Initialized = true;
		}

		/// <summary>Follows the content when something else (a ScrollRect) has moved it.</summary>
		protected virtual void Update()
		{
			if (Initialized && _Params.content.anchoredPosition.y != _Position)
				Relayout(_Params.content.anchoredPosition.y);
		}

		/// <summary>Gives every item the default size and rebinds the visible ones. keepVelocity has no meaning here (no inertia).</summary>
		public virtual void ResetItems(int itemsCount, bool contentPanelEndEdgeStationary = false, bool keepVelocity = false)
		{
			InitIfNeeded();
			float oldSize = ContentSize;
			int oldCount = _Sizes.Count;
			for (int i = _Visible.Count - 1; i >= 0; i--)
				Recycle(_Visible[i]);
			_Sizes.Clear();
			for (int i = 0; i < itemsCount; i++)
				_Sizes.Add(_Params.DefaultItemSize);
			float position = _Position;
			if (contentPanelEndEdgeStationary && oldCount > 0)
				position += ContentSize - oldSize;
			Relayout(position);
		}

		public virtual void Refresh()
		{
			Refresh(false);
		}

		public virtual void Refresh(bool contentPanelEndEdgeStationary, bool keepVelocity = false)
		{
			ResetItems(_Sizes.Count, contentPanelEndEdgeStationary, keepVelocity);
		}

		/// <summary>1 shows the top, 0 the bottom, as ScrollRect.verticalNormalizedPosition.</summary>
		public float GetNormalizedPosition()
		{
			float hidden = ContentSize - ViewportSize;
			return hidden <= 0f ? 1f : 1f - _Position / hidden;
		}

		public void SetNormalizedPosition(float normalizedPosition)
		{
			Relayout((1f - normalizedPosition) * Mathf.Max(0f, ContentSize - ViewportSize));
		}

		/// <summary>Scrolls so that the item starts at the viewport's top (as far as the list allows).</summary>
		public void ScrollTo(int itemIndex)
		{
			float offset = 0f;
			for (int i = 0; i < itemIndex && i < _Sizes.Count; i++)
				offset += _Sizes[i];
			Relayout(offset);
		}

		public TItemViewsHolder GetItemViewsHolder(int viewsHolderIndex)
		{
			return viewsHolderIndex >= 0 && viewsHolderIndex < _Visible.Count ? _Visible[viewsHolderIndex] : null;
		}

		public TItemViewsHolder GetItemViewsHolderIfVisible(RectTransform withRoot)
		{
			return _Visible.Find(vh => vh.root == withRoot);
		}

		/// <summary>Resizes one item and lays the list out again; with itemEndEdgeStationary the item grows upwards.</summary>
		public float RequestChangeItemSizeAndUpdateLayout(TItemViewsHolder withViewsHolder, float requestedSize, bool itemEndEdgeStationary = false, bool computeVisibility = true)
		{
			int index = withViewsHolder.ItemIndex;
			if (index < 0 || index >= _Sizes.Count)
				return requestedSize;
			float change = requestedSize - _Sizes[index];
			_Sizes[index] = requestedSize;
			Relayout(itemEndEdgeStationary ? _Position + change : _Position);
			return requestedSize;
		}

		/// <summary>Called when an item needs views and none is recycled: make a holder and Init it from the prefab.</summary>
		protected abstract TItemViewsHolder CreateViewsHolder(int itemIndex);

		/// <summary>Called when a holder (new or recycled) is given an item: show the item at ItemIndex.</summary>
		protected abstract void UpdateViewsHolder(TItemViewsHolder newOrRecycled);

		void Recycle(TItemViewsHolder vh)
		{
			_Visible.Remove(vh);
			_Recycled.Add(vh);
			vh.root.gameObject.SetActive(false);
		}

		void Relayout(float position)
		{
			InitIfNeeded();
			RectTransform content = _Params.content;
			float total = ContentSize;
			_Position = Mathf.Clamp(position, 0f, Mathf.Max(0f, total - ViewportSize));
			content.sizeDelta = new Vector2(content.sizeDelta.x, total);
			content.anchoredPosition = new Vector2(content.anchoredPosition.x, _Position);

			float bottom = _Position + ViewportSize;
			float start = 0f;
			int first = 0;
			while (first < _Sizes.Count && start + _Sizes[first] <= _Position)
				start += _Sizes[first++];
			int last = first - 1;
			for (float end = start; last + 1 < _Sizes.Count && end < bottom; )
				end += _Sizes[++last];

			for (int i = _Visible.Count - 1; i >= 0; i--)
				if (_Visible[i].ItemIndex < first || _Visible[i].ItemIndex > last)
					Recycle(_Visible[i]);
			float offset = start;
			for (int index = first; index <= last; index++)
			{
				TItemViewsHolder vh = _Visible.Find(v => v.ItemIndex == index);
				if (vh == null)
				{
					if (_Recycled.Count > 0)
					{
						vh = _Recycled[_Recycled.Count - 1];
						_Recycled.RemoveAt(_Recycled.Count - 1);
						vh.ItemIndex = index;
					}
					else
					{
						vh = CreateViewsHolder(index);
					}
					if (vh.root.parent != content)
						vh.root.SetParent(content, false);
					vh.root.gameObject.SetActive(true);
					_Visible.Add(vh);
					UpdateViewsHolder(vh);
				}
				vh.root.pivot = new Vector2(vh.root.pivot.x, 1f);
				vh.root.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _Sizes[index]);
				vh.root.anchoredPosition = new Vector2(vh.root.anchoredPosition.x, -offset);
				offset += _Sizes[index];
			}
			_Visible.Sort((a, b) => a.ItemIndex.CompareTo(b.ItemIndex));
			foreach (TItemViewsHolder vh in _Visible)
				vh.root.SetAsLastSibling();
		}
	}
}
