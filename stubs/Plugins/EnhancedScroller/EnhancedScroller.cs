// Stand-in for EnhancedScroller and EnhancedScrollerCellView (EnhancedScroller): asks its delegate for the count, sizes and views, and keeps only the cells in the viewport under "Container", recycling the rest.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
	public class EnhancedScrollerCellView : MonoBehaviour
	{
		public string cellIdentifier;
		public int dataIndex;
		public int cellIndex;
		public bool active;
		internal EnhancedScrollerCellView prefab;
	}

	/// <summary>
	/// Vertical list. ScrollPosition is the distance of the viewport's top from the list's top; the container's
	/// anchoredPosition.y follows it, so a ScrollRect on the same GameObject (its content is the container) also scrolls it.
	/// </summary>
	public class EnhancedScroller : MonoBehaviour
	{
		public const float DefaultViewportSize = 1920f;

		IEnhancedScrollerDelegate _delegate;
		bool _reloadData;
		RectTransform _container;
		float _scrollPosition;
		readonly List<float> _offsets = new List<float>();
		readonly List<EnhancedScrollerCellView> _active = new List<EnhancedScrollerCellView>();
		readonly List<EnhancedScrollerCellView> _recycled = new List<EnhancedScrollerCellView>();

		/// <summary>Setting it makes the scroller reload on its next Update, as the library does.</summary>
		public IEnhancedScrollerDelegate Delegate
		{
			get { return _delegate; }
			set { _delegate = value; _reloadData = true; }
		}

		/// <summary>Parent of the cell views; the visible cells are its active children, in data order.</summary>
		public RectTransform Container
		{
			get
			{
				if (_container == null)
				{
					_container = transform.Find("Container") as RectTransform;
					if (_container == null)
					{
						_container = (RectTransform)new GameObject("Container", typeof(RectTransform)).transform;
						_container.SetParent(transform, false);
						_container.SetAsFirstSibling();
						_container.anchorMin = new Vector2(0f, 1f);
						_container.anchorMax = new Vector2(1f, 1f);
						_container.pivot = new Vector2(0.5f, 1f);
					}
					ScrollRect scrollRect = GetComponent<ScrollRect>();
					if (scrollRect != null)
						scrollRect.content = _container;
				}
				return _container;
			}
		}

		public float ViewportSize
		{
			get
			{
				RectTransform rt = transform as RectTransform;
				return rt != null && rt.rect.height > 0f ? rt.rect.height : DefaultViewportSize;
			}
		}

		public int NumberOfCells { get { return _offsets.Count > 0 ? _offsets.Count - 1 : 0; } }

		/// <summary>How far the list can scroll: its length minus the viewport.</summary>
		public float ScrollSize { get { return Mathf.Max(0f, (_offsets.Count > 0 ? _offsets[_offsets.Count - 1] : 0f) - ViewportSize); } }

		public float ScrollPosition
		{
			get { return _scrollPosition; }
			set
			{
				_scrollPosition = Mathf.Clamp(value, 0f, ScrollSize);
				Vector2 p = Container.anchoredPosition;
				Container.anchoredPosition = new Vector2(p.x, _scrollPosition);
				RefreshActiveCells();
			}
		}

		public float NormalizedScrollPosition { get { float size = ScrollSize; return size <= 0f ? 0f : _scrollPosition / size; } }

		public void ReloadData() { ReloadData(0f); }

		/// <summary>Recycles every cell, asks the delegate for count and sizes again and scrolls to factor * ScrollSize.</summary>
		public void ReloadData(float scrollPositionFactor)
		{
			_reloadData = false;
			for (int i = _active.Count - 1; i >= 0; i--)
				Recycle(_active[i]);
			_offsets.Clear();
			if (_delegate == null)
				return;
			int count = _delegate.GetNumberOfCells(this);
			float total = 0f;
			_offsets.Add(0f);
			for (int i = 0; i < count; i++)
			{
				total += _delegate.GetCellViewSize(this, i);
				_offsets.Add(total);
			}
			Container.sizeDelta = new Vector2(Container.sizeDelta.x, total);
			ScrollPosition = scrollPositionFactor * ScrollSize;
		}

		/// <summary>Scrolls so that the cell of dataIndex starts at the viewport's top (as far as the list allows).</summary>
		public void JumpToDataIndex(int dataIndex)
		{
			if (dataIndex >= 0 && dataIndex < NumberOfCells)
				ScrollPosition = _offsets[dataIndex];
		}

		/// <summary>A recycled view made from the same prefab (or with the same cellIdentifier), or a new copy of the prefab.</summary>
		public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
		{
			for (int i = 0; i < _recycled.Count; i++)
			{
				EnhancedScrollerCellView view = _recycled[i];
				bool sameId = !string.IsNullOrEmpty(cellPrefab.cellIdentifier) && view.cellIdentifier == cellPrefab.cellIdentifier;
				if (view.prefab == cellPrefab || sameId)
				{
					_recycled.RemoveAt(i);
					return view;
				}
			}
			GameObject go = (GameObject)Object.Instantiate(cellPrefab.gameObject, Container);
			EnhancedScrollerCellView created = go.GetComponent<EnhancedScrollerCellView>();
			created.prefab = cellPrefab;
			created.transform.localPosition = Vector3.zero;
			created.transform.localRotation = Quaternion.identity;
			return created;
		}

		void Awake()
		{
			Container.anchoredPosition = Vector2.zero;
		}

		void Update()
		{
			if (_reloadData)
				ReloadData();
			else if (_container != null && _container.anchoredPosition.y != _scrollPosition)
				ScrollPosition = _container.anchoredPosition.y;
		}

		void Recycle(EnhancedScrollerCellView view)
		{
			_active.Remove(view);
			_recycled.Add(view);
			view.active = false;
			view.gameObject.SetActive(false);
		}

		void RefreshActiveCells()
		{
			int count = NumberOfCells;
			float top = _scrollPosition, bottom = _scrollPosition + ViewportSize;
			int first = 0;
			while (first < count && _offsets[first + 1] <= top)
				first++;
			int last = first - 1;
			while (last + 1 < count && _offsets[last + 1] < bottom)
				last++;
			for (int i = _active.Count - 1; i >= 0; i--)
				if (_active[i].dataIndex < first || _active[i].dataIndex > last)
					Recycle(_active[i]);
			for (int index = first; index <= last; index++)
			{
				if (_active.Exists(v => v.dataIndex == index))
					continue;
				EnhancedScrollerCellView view = _delegate.GetCellView(this, index, index);
				if (view.transform.parent != Container)
					view.transform.SetParent(Container, false);
				view.dataIndex = index;
				view.cellIndex = index;
				view.active = true;
				view.gameObject.SetActive(true);
				RectTransform rt = view.transform as RectTransform;
				if (rt != null)
				{
					rt.pivot = new Vector2(rt.pivot.x, 1f);
					rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _offsets[index + 1] - _offsets[index]);
				}
				view.transform.localPosition = new Vector3(view.transform.localPosition.x, -_offsets[index], 0f);
				_active.Add(view);
			}
			_active.Sort((a, b) => a.dataIndex.CompareTo(b.dataIndex));
			foreach (EnhancedScrollerCellView view in _active)
				view.transform.SetAsLastSibling();
		}
	}
}
