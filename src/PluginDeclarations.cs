/*
 * Declarations only, spread over several namespaces: a water mode flag set, a scroll-rect proxy
 * and a pointer-data interface, scroller callback delegates and a data-source interface, a lazy
 * list data manager, and unlock kinds.
 */
namespace LPWAsset {
    /// <summary>
    /// Flags lets modes combine: Simple is the empty set and Reflective | Refractive is 3.
    /// </summary>
    [System.Flags]
    public enum WaterMode {
        Simple = 0,
        Reflective = 1,
        Refractive = 2,
    }
}
namespace frame8.Logic.Misc.Visual.UI {
    using System;
    /// <summary>
    /// Exposes the content size, a normalized position that can be read or set, and a change event
    /// with a float argument.
    /// </summary>
    public interface IScrollRectProxy {
        float GetContentSize();
        float GetNormalizedPosition();
        void SetNormalizedPosition(float normalizedPosition);
        event Action<float> ScrollPositionChanged;
    }
}
namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter {
    using frame8.Logic.Misc.Visual.UI;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    public enum ItemCountChangeMode {
        RESET,
        INSERT,
        REMOVE,
    }
    public interface ISRIAPointerInputModule {
        Dictionary<int, PointerEventData> GetPointerEventData();
    }
}
namespace EnhancedUI.EnhancedScroller {
    using System;
    using UnityEngine;
    public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);
    public delegate void CellViewWillRecycleDelegate(EnhancedScrollerCellView cellView);
    public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);
    public delegate void ScrollerScrollingChangedDelegate(EnhancedScroller scroller, bool scrolling);
    public delegate void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex, EnhancedScrollerCellView cellView);
    public delegate void ScrollerTweeningChangedDelegate(EnhancedScroller scroller, bool tweening);
    /// <summary>
    /// A data source for EnhancedScroller supplies the cell count, each cell's size by data index,
    /// and the view for a given data index and cell index.
    /// </summary>
    public interface IEnhancedScrollerDelegate {
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        int GetNumberOfCells(EnhancedScroller scroller);
    }
}
namespace frame8.ScrollRectItemsAdapter.Util {
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    public interface ILazyListSimpleDataManager<TItem> {
        LazyList<TItem> Data { get; }
        void Refresh();
    }
    /// <summary>
    /// Values run from 1 to 7 with no zero member, so default(UnlockType) names no member.
    /// </summary>
    public enum UnlockType {
        dimond = 0x01,
        AD = 0x02,
        shards = 0x03,
        endless = 0x04,
        level = 0x05,
        Top = 0x06,
        Header = 0x07,
    }
}
