/*
 * Base for song-list cells in an EnhancedScroller: it keeps the data handed to SetData and the
 * click delegate that subclasses invoke.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class BaseCellView : EnhancedScrollerCellView
{
    protected songbasedata cellData;
    public SongRowButtonClickedDelegate cellButtonClicked;

    public virtual void SetData(songbasedata data)
    {
        cellData = data;
    }

    public virtual void CellButton_OnClick()
    {
    }
}
