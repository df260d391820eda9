/*
 * Drives the buy-song list through the Optimized ScrollView Adapter. Each item's model is fetched
 * by index from DataManager.SongsList, and each views holder is built from the item prefab and
 * filled by ClientItemViewsHolder.UpdateViews. The item count comes from SongsList in Start
 * and again whenever OnItemCountChangeRequested is called. The isinit flag lets that
 * method initialise the adapter itself if it runs before Start. Expandable items send their size
 * change requests back here so the adapter can relayout them.
 */
using System.Linq;
using frame8.ScrollRectItemsAdapter.Util;
using UnityEngine;
using UnityEngine.UI;


namespace frame8.ScrollRectItemsAdapter.Buysong
{
    public class ScrollerControllerNew : frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.SRIA<MyParams, ClientItemViewsHolder>, ExpandCollapseOnClick.ISizeChangesHandler
    {
        public bool isinit;

        protected override void Start()
        {
            // OnItemCountChangeRequested may have initialised the adapter already.
            if (isinit)
                return;
            // The model creator is assigned before the data is initialised, so items can be looked
            // up by index once the count is set.
            _Params.NewModelCreator = (index) => { return CreateNewModel(index); };
            base.Start();
            isinit = true;
            _Params.Data.InitWithNewCount(Singleton<DataManager>.Instance.SongsList.Count);
            ResetItems(_Params.Data.Count,false,false);
        }


        /// <summary>
        /// This is called initially for each row on the list (based on the initial data count, which we've set in <see cref="Start"/>
        /// <para>If for some reason we want to add/remove items and call refresh on the list later on, this will be called for any new items created</para>
        /// </summary>
        protected override ClientItemViewsHolder CreateViewsHolder(int itemIndex)
        {
            var instance = new ClientItemViewsHolder();
            instance.Init(_Params.itemPrefab, itemIndex);

            // Only when expandable items are enabled in the params does the holder's expand
            // component report size changes to this adapter.
            if (_Params.itemsAreExpandable)
            {
                instance.expandCollapseComponent.sizeChangesHandler = this;
            }
            return instance;
        }

        protected override void UpdateViewsHolder(ClientItemViewsHolder newOrRecycled)
        {
            newOrRecycled.UpdateViews(_Params);
        }
        public void OnItemCountChangeRequested()
        {
            // If this runs before Start, the model creator and base initialisation are set up here
            // first.
            if (!isinit)
            {
                _Params.NewModelCreator = (index) => { return CreateNewModel(index); };
                base.Start();
                isinit = true;
            }
            _Params.Data.InitWithNewCount(Singleton<DataManager>.Instance.SongsList.Count);
            
            ResetItems(_Params.Data.Count, false, false);
        }

        private songbasedata CreateNewModel(int index)
        {
            // index must be within SongsList. The count, also taken from SongsList, is what
            // bounds the indexes requested.
            return Singleton<DataManager>.Instance.SongsList[index];
        }


        bool ExpandCollapseOnClick.ISizeChangesHandler.HandleSizeChangeRequest(RectTransform rt, float newSize)
        {
            // Find if our item is currently visible
            var viewsHolderIfVisible = GetItemViewsHolderIfVisible(rt);

            // If it's not, no need to handle event, return false 
            if (viewsHolderIfVisible == null)
                return false;

            // Otherwise, change its size and return true to indicate that we've handled the event (the expand/Collapse component will do nothing)
            RequestChangeItemSizeAndUpdateLayout(viewsHolderIfVisible, newSize, true, true);

            return true;
        }

        public void OnExpandedStateChanged(RectTransform rt, bool expanded)
        {
            // This is called after animations are done; nothing needs to be done here
            var viewsHolderIfVisible = GetItemViewsHolderIfVisible(rt);

        }
    }

    /// <summary>
    /// Plain field container for one song's store entry. Its names parallel the values UpdateViews
    /// reads from SongRowData, and nothing in it checks ranges.
    /// </summary>
    public class SongModel
    {
        public string songName;
        public int ord;
        public int level;
        public int buyType;
        public string varString;
        public int varInt;
        public int group;
        public string bm;
        public bool expanded;
        public float nonExpandedSize;
    }
}
