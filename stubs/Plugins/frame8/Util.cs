// Stand-in for the frame8 adapter's Util types (Optimized ScrollView Adapter v3): params with an item prefab and lazy data, LazyList, LazySetNewItems and ExpandCollapseOnClick.
using System;
using System.Collections.Generic;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;
using UnityEngine;
using UnityEngine.UI;

namespace frame8.ScrollRectItemsAdapter.Util
{
	[Serializable]
	public class BaseParamsWithPrefab : BaseParams
	{
		public RectTransform itemPrefab;

		/// <summary>The prefab is hidden (its copies are shown) and its height becomes the default item size.</summary>
		public override void InitIfNeeded(MonoBehaviour adapter)
		{
			base.InitIfNeeded(adapter);
			if (itemPrefab == null)
				return;
			itemPrefab.gameObject.SetActive(false);
			if (itemPrefab.rect.height > 0f)
				DefaultItemSize = itemPrefab.rect.height;
		}
	}

	[Serializable]
	public class BaseParamsWithPrefabAndLazyData<TData> : BaseParamsWithPrefab
	{
		public LazyList<TData> Data { get; set; }

		public Func<int, TData> NewModelCreator { get; set; }

		public override void InitIfNeeded(MonoBehaviour adapter)
		{
			base.InitIfNeeded(adapter);
			if (Data == null)
				Data = new LazyList<TData>(index => NewModelCreator(index), 0);
		}
	}

	/// <summary>A list of Count items, each made by the creator the first time its index is read.</summary>
	public class LazyList<T>
	{
		readonly Func<int, T> _NewValueCreator;
		readonly Dictionary<int, T> _Values = new Dictionary<int, T>();

		public LazyList(Func<int, T> newValueCreator, int initialCount)
		{
			_NewValueCreator = newValueCreator;
			Count = initialCount;
		}

		public int Count { get; private set; }

		public T this[int index]
		{
			get
			{
				if (index < 0 || index >= Count)
					throw new ArgumentOutOfRangeException(nameof(index));
				T value;
				if (!_Values.TryGetValue(index, out value))
				{
					value = _NewValueCreator(index);
					_Values[index] = value;
				}
				return value;
			}
		}

		/// <summary>Forgets every made item and takes the new count.</summary>
		public void InitWithNewCount(int newCount)
		{
			_Values.Clear();
			Count = newCount;
		}
	}

	public static class LazyListSimpleDataManagerExtensions
	{
		public static void LazySetNewItems<TItem>(this ILazyListSimpleDataManager<TItem> manager, int newCount)
		{
			manager.Data.InitWithNewCount(newCount);
			manager.Refresh();
		}
	}

	/// <summary>
	/// A click (the Button on the same GameObject, wired in Start) animates the item between nonExpandedSize and
	/// nonExpandedSize * expandFactor over animDuration; each step's size goes to sizeChangesHandler, or to the
	/// RectTransform when no handler takes it. The game's own part (a song row's buy) is in src.
	/// </summary>
	public partial class ExpandCollapseOnClick : MonoBehaviour
	{
		public interface ISizeChangesHandler
		{
			bool HandleSizeChangeRequest(RectTransform rt, float newSize);

			void OnExpandedStateChanged(RectTransform rt, bool expanded);
		}

		public float expandFactor = 2f;
		public float animDuration = 0.2f;
		public float nonExpandedSize = -1f;
		public bool expanded;
		public ISizeChangesHandler sizeChangesHandler;

		bool _Animating;
		float _Elapsed, _From, _To;

		RectTransform Rect { get { return (RectTransform)transform; } }

		void Start()
		{
			if (nonExpandedSize < 0f)
				nonExpandedSize = Rect.rect.height;
			Button button = GetComponent<Button>();
			if (button != null)
				button.onClick.AddListener(OnClicked);
		}

		public void OnClicked()
		{
			if (_Animating)
				return;
			if (nonExpandedSize < 0f)
				nonExpandedSize = Rect.rect.height;
			_From = Rect.rect.height;
			_To = expanded ? nonExpandedSize : nonExpandedSize * expandFactor;
			_Elapsed = 0f;
			_Animating = true;
			Step(0f);
		}

		void Update()
		{
			if (_Animating)
				Step(Time.deltaTime);
		}

		void Step(float dt)
		{
			_Elapsed += dt;
			float t = animDuration <= 0f ? 1f : Mathf.Clamp01(_Elapsed / animDuration);
			float size = Mathf.Lerp(_From, _To, t);
			if (sizeChangesHandler == null || !sizeChangesHandler.HandleSizeChangeRequest(Rect, size))
				Rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size);
			if (t < 1f)
				return;
			_Animating = false;
			expanded = !expanded;
			if (sizeChangesHandler != null)
				sizeChangesHandler.OnExpandedStateChanged(Rect, expanded);
		}
	}
}
