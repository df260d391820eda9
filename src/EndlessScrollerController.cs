/*
 * Copies DataManager's endless list into _songs when PreDisPlay runs, then makes itself the
 * scroller's delegate and reloads it. The scroller calls back for the row count, the fixed cell
 * size and each cell view, which is filled with the song at its data index. Until PreDisPlay runs,
 * _songs is empty, so the scroller has no rows.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

/// <summary>
/// Lists, in the unlock panel, the songs just won in endless mode (DataManager.EndlessGetList).
/// </summary>
public class EndlessScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public EnhancedScroller scroller;
    public EnhancedScrollerCellView cellViewPrefab;
    public float cellSize = 240f;

    private List<SongStoreData> _songs = new List<SongStoreData>();

    public void PreDisPlay()
    {
        // A new list is built from the source, so changes to DataManager's list show only after
        // the next PreDisPlay.
        _songs = new List<SongStoreData>(Singleton<DataManager>.Instance.EndlessGetList);
        scroller.Delegate = this;
        scroller.ReloadData();
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _songs.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return cellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        MysongCellView cellView = scroller.GetCellView(cellViewPrefab) as MysongCellView;
        cellView.SetData(_songs[dataIndex], cellSize);
        return cellView;
    }
}
