/*
 * Header cell that shows "level " followed by the header's name.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class SongHeaderCellView : BaseCellView
{
    private SongHeaderData _headerData;

    [SerializeField]
    public Text NumberText;

    public override void SetData(songbasedata data)
    {
        base.SetData(data);
        // The "as" cast yields null for any other data type, and the next line then throws.
        _headerData = data as SongHeaderData;
        NumberText.text = "level " + _headerData.name;
    }
}
