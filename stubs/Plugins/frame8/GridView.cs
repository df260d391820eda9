// Stand-in for the frame8 adapter's grid (Optimized ScrollView Adapter v3): items are rows (groups) of cells made from a cell prefab.
using System;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;
using UnityEngine;

namespace frame8.ScrollRectItemsAdapter.Util.GridView
{
	[Serializable]
	public class GridParams : BaseParams
	{
		public RectTransform cellPrefab;
		/// <summary>Cells per row; 0 or less: as many as fit the viewport's width.</summary>
		public int maxCellsPerGroup = -1;

		public int CurrentUsedNumCellsPerGroup { get; private set; }

		/// <summary>The cell prefab is hidden (its copies are shown); its height is the row height.</summary>
		public override void InitIfNeeded(MonoBehaviour adapter)
		{
			base.InitIfNeeded(adapter);
			cellPrefab.gameObject.SetActive(false);
			DefaultItemSize = cellPrefab.rect.height;
			float width = viewport != null ? viewport.rect.width : 0f;
			CurrentUsedNumCellsPerGroup = maxCellsPerGroup > 0 ? maxCellsPerGroup : Mathf.Max(1, (int)(width / Mathf.Max(1f, cellPrefab.rect.width)));
		}
	}

	public abstract class CellViewsHolder : BaseItemViewsHolder
	{
		public RectTransform views;

		public override void CollectViews()
		{
			base.CollectViews();
			views = GetViews();
		}

		protected virtual RectTransform GetViews()
		{
			return root;
		}
	}

	/// <summary>One row: its root's children are the cells' roots.</summary>
	public class CellGroupViewsHolder<TCellVH> : BaseItemViewsHolder where TCellVH : CellViewsHolder, new()
	{
		public TCellVH[] ContainingCellViewsHolders { get; private set; }

		public override void CollectViews()
		{
			base.CollectViews();
			ContainingCellViewsHolders = new TCellVH[root.childCount];
			for (int i = 0; i < root.childCount; i++)
			{
				var cell = new TCellVH();
				cell.InitWithExistingRoot((RectTransform)root.GetChild(i), ItemIndex * root.childCount + i, true, true);
				ContainingCellViewsHolders[i] = cell;
			}
		}
	}

	/// <summary>The adapter's items are rows; _CellsCount cells fill them in order, unused cells of the last row are hidden.</summary>
	public abstract class GridAdapter<TParams, TCellVH> : SRIA<TParams, CellGroupViewsHolder<TCellVH>>
		where TParams : GridParams, new()
		where TCellVH : CellViewsHolder, new()
	{
		protected int _CellsCount;

		public override void Refresh(bool contentPanelEndEdgeStationary, bool keepVelocity = false)
		{
			ResetItems(_CellsCount, contentPanelEndEdgeStationary, keepVelocity);
		}

		/// <summary>cellsCount is the number of cells; the rows are counted from it.</summary>
		public override void ResetItems(int cellsCount, bool contentPanelEndEdgeStationary = false, bool keepVelocity = false)
		{
			InitIfNeeded();
			_CellsCount = cellsCount;
			int perGroup = _Params.CurrentUsedNumCellsPerGroup;
			base.ResetItems((cellsCount + perGroup - 1) / perGroup, contentPanelEndEdgeStationary, keepVelocity);
		}

		public int GetNumVisibleCells()
		{
			if (VisibleItemsCount == 0)
				return 0;
			int perGroup = _Params.CurrentUsedNumCellsPerGroup;
			int lastGroup = GetItemViewsHolder(VisibleItemsCount - 1).ItemIndex;
			return (VisibleItemsCount - 1) * perGroup + Mathf.Min(perGroup, _CellsCount - lastGroup * perGroup);
		}

		public TCellVH GetCellViewsHolder(int cellViewHolderIndex)
		{
			int perGroup = _Params.CurrentUsedNumCellsPerGroup;
			CellGroupViewsHolder<TCellVH> group = GetItemViewsHolder(cellViewHolderIndex / perGroup);
			return group == null ? null : group.ContainingCellViewsHolders[cellViewHolderIndex % perGroup];
		}

		protected override CellGroupViewsHolder<TCellVH> CreateViewsHolder(int itemIndex)
		{
			var groupRoot = (RectTransform)new GameObject("CellGroup", typeof(RectTransform)).transform;
			float width = _Params.cellPrefab.rect.width;
			for (int i = 0; i < _Params.CurrentUsedNumCellsPerGroup; i++)
			{
				var cell = (GameObject)UnityEngine.Object.Instantiate(_Params.cellPrefab.gameObject, groupRoot);
				cell.transform.localPosition = new Vector3(i * width, 0f, 0f);
			}
			var group = new CellGroupViewsHolder<TCellVH>();
			group.InitWithExistingRoot(groupRoot, itemIndex, true, true);
			return group;
		}

		/// <summary>Gives each cell of the row its cell index and binds it through UpdateCellViewsHolder.</summary>
		protected sealed override void UpdateViewsHolder(CellGroupViewsHolder<TCellVH> newOrRecycled)
		{
			TCellVH[] cells = newOrRecycled.ContainingCellViewsHolders;
			for (int i = 0; i < cells.Length; i++)
			{
				int cellIndex = newOrRecycled.ItemIndex * cells.Length + i;
				bool used = cellIndex < _CellsCount;
				cells[i].root.gameObject.SetActive(used);
				if (!used)
					continue;
				cells[i].ItemIndex = cellIndex;
				UpdateCellViewsHolder(cells[i]);
			}
		}

		protected abstract void UpdateCellViewsHolder(TCellVH viewsHolder);
	}
}
