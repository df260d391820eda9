/*
 * The game's part of the adapter's ExpandCollapseOnClick: a store row keeps its song's name, price
 * (UnlockInt) and unlock type, set by ClientItemViewsHolder.UpdateViews, and its buy button buys
 * the song through the song list's purchase steps. Header and top rows only expand and collapse.
 */
using UnityEngine;

namespace frame8.ScrollRectItemsAdapter.Util
{
    public partial class ExpandCollapseOnClick
    {
        public string songname;
        public int UnlockInt;
        public UnlockType unlockType;

        /// <summary>
        /// The row's buy button. An owned song is not bought again; a bought one shows in My songs
        /// and the store redraws.
        /// </summary>
        public void BuyButton_OnClick()
        {
            if (PlayerPrefs.GetInt(songname) != 0)
            {
                return;
            }
            if (unlockType == UnlockType.dimond)
            {
                if (SongScrollerController.BuyWithDiamonds(songname, UnlockInt))
                {
                    UICanvas.Instance.RefreshBuySong();
                }
            }
            else if (unlockType == UnlockType.AD)
            {
                SongScrollerController.ShowBuyVideo(AdFinishCallback);
            }
            else if (unlockType == UnlockType.shards)
            {
                if (SongScrollerController.BuyWithShards(songname, UnlockInt))
                {
                    UICanvas.Instance.RefreshBuySong();
                }
            }
            else if (unlockType == UnlockType.endless)
            {
                UICanvas.Instance.ResetToggle();
            }
        }

        /// <summary>A finished video counts towards the song; the store redraws to show the new count.</summary>
        private void AdFinishCallback(bool isfinish)
        {
            if (isfinish)
            {
                Debug.Log("[ExpandCollapseOnClick]ADCallBack is Finish!");
                SongScrollerController.CountBuyVideo(songname, UnlockInt);
                UICanvas.Instance.RefreshBuySong();
            }
        }
    }
}
