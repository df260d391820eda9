/*
 * A footer cell that adds nothing to BaseCellView and exists as its own type.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class SongFooterCellView : BaseCellView
{
}
