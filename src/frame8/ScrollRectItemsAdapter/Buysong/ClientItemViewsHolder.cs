/*
 * Views holder for one row of the buy-song list. CollectViews caches references from the
 * SongRowCellView on the row's root once, and UpdateViews runs on creation and on every recycle to
 * fill the row from the item at ItemIndex. Song rows show the localized name, one of four marker
 * images and a price area chosen by buy type. Header and top rows only set their title. Each kind
 * also configures ExpandCollapseOnClick with an unlock type and a collapsed size of 240, 90 or
 * 400.
 */
using System;
using frame8.ScrollRectItemsAdapter.Util;
using UnityEngine;
using UnityEngine.UI;

namespace frame8.ScrollRectItemsAdapter.Buysong
{
    public class ClientItemViewsHolder : frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter.BaseItemViewsHolder
    {
        public GameObject BuyButton;
        public Text SongNameMiddleText;
        public Text SongNameText;
        public Text SongTypeText;
        public Text BuyText;
        public GameObject TypePanel;
        public GameObject DiamondPerfab;
        public GameObject ADPerfab;
        public GameObject shardsPerfab;
        public GameObject BMPanel;
        public GameObject BMerfab_di1;
        public GameObject BMerfab_di2;
        public GameObject BMerfab_di3;
        public GameObject BMerfab_di4;

        public SongRowCellView buysongCellView;
        public ExpandCollapseOnClick expandCollapseComponent;


        // This is called from SRIA.CreateViewsHolder when a new item is created. We should cache all the component references here,
        // to avoid repetitive GetComponent() calls (or similar) later on
        public override void CollectViews()
        {
            base.CollectViews();
            
            Transform shareContainer = root.GetChild(0);

            // The row root must carry a SongRowCellView; otherwise GetComponent yields null and
            // the copies below throw NullReferenceException. ExpandCollapseOnClick is optional and
            // is checked before use in UpdateViews.
            buysongCellView = root.GetComponent<SongRowCellView>();
            expandCollapseComponent = root.GetComponent<ExpandCollapseOnClick>();

            // Copying the references once here avoids looking them up on every recycle.
            BuyButton = buysongCellView.Button;
            SongNameMiddleText = buysongCellView.SongNameMiddleText;
            SongNameText = buysongCellView.SongNameText;
            SongTypeText = buysongCellView.SongTypeText;
            BuyText = buysongCellView.BuyText;
            TypePanel = buysongCellView.TypePanel;
            DiamondPerfab = buysongCellView.DiamondPerfab;
            ADPerfab = buysongCellView.ADPerfab;
            shardsPerfab = buysongCellView.shardsPerfab;
            BMPanel = buysongCellView.BMPanel;
            BMerfab_di1 = buysongCellView.BMerfab_di1;
            BMerfab_di2 = buysongCellView.BMerfab_di2;
            BMerfab_di3 = buysongCellView.BMerfab_di3;
            BMerfab_di4 = buysongCellView.BMerfab_di4;
        }

        /// <summary>
        /// This is called after the above Collect is called, and every time this item gets recycled, with proper data
        /// </summary>
        /// <param name="p"></param>
        public void UpdateViews(MyParams p)
        {
            // Views are recycled across songs, headers and the top, so every marker, the buy button,
            // the currency icons and the texts are reset first; each branch turns on what it needs.
            var childSum = BMPanel.transform.childCount;
            for (int i = 0; i < childSum; i++)
            {
                BMPanel.transform.GetChild(i).gameObject.SetActive(false);
            }
            BuyButton.SetActive(false);
            DiamondPerfab.SetActive(false);
            ADPerfab.SetActive(false);
            shardsPerfab.SetActive(false);
            SongTypeText.gameObject.SetActive(false);
            BuyText.text = SongNameMiddleText.text = SongNameText.text = String.Empty;
            if (p.Data[ItemIndex] is SongRowData)
            {
                var songRowData = p.Data[ItemIndex] as SongRowData;
                // Builds the localization key from the song name; for example, "Rain Day" becomes
                // the key "IDS_RAIN_DAY".
                var songKey = songRowData.SongName.ToUpper().Replace(" ", "_");
                var musicName = EvroLio.Localization.Get("IDS_" + songKey);
                if (songRowData.Bm == "di1")
                {
                    BMerfab_di1.SetActive(true);
                }
                else if (songRowData.Bm == "di2")
                {
                    BMerfab_di2.SetActive(true);
                }
                else if (songRowData.Bm == "di3")
                {
                    BMerfab_di3.SetActive(true);
                }
                else if (songRowData.Bm == "di4")
                {
                    BMerfab_di4.SetActive(true);
                }
                else
                {
                    // Any Bm value other than di1 to di3, including null, shows the di4 marker.
                    BMerfab_di4.SetActive(true);
                }

                // Types 1, 2 and 3 are priced: they put the name in the middle text and clear the
                // side text. Types 4 and 5 do the reverse and show a type label instead of a
                // button.
                if (songRowData.BuyType == 4)
                {
                    BuyText.text = string.Empty;
                    BuyButton.SetActive(false);
                    SongTypeText.gameObject.SetActive(true);
                    SongTypeText.text = EvroLio.Localization.Get("IDS_MESSAGE_SONGS_UNLOCK");
                    SongNameText.text = musicName;
                    SongNameMiddleText.text = String.Empty;
                }
                else if (songRowData.BuyType == 1)
                {
                    // Diamond price, shown as the raw VarInt.
                    BuyText.text = songRowData.VarInt.ToString();
                    BuyButton.SetActive(true);
                    DiamondPerfab.SetActive(true);
                    SongTypeText.gameObject.SetActive(false);
                    SongNameMiddleText.text = musicName;
                    SongNameText.text = String.Empty;
                }
                else if (songRowData.BuyType == 2)
                {
                    // Ad progress is shown as watched/required. A song named "Rain Day" with 2
                    // saved under "Rain Day_ADcount" and a VarInt of 5 shows "2/5", and a missing
                    // key counts as 0.
                    BuyText.text = PlayerPrefs.GetInt(songRowData.SongName + "_ADcount", 0).ToString() + "/" +
                                   songRowData.VarInt.ToString();
                    BuyButton.SetActive(true);
                    ADPerfab.SetActive(true);
                    SongTypeText.gameObject.SetActive(false);
                    SongNameMiddleText.text = musicName;
                    SongNameText.text = String.Empty;
                }
                else if (songRowData.BuyType == 3)
                {
                    // Shard cost, shown as the raw VarInt.
                    BuyText.text = songRowData.VarInt.ToString();
                    BuyButton.SetActive(true);
                    shardsPerfab.SetActive(true);
                    SongTypeText.gameObject.SetActive(false);
                    SongNameMiddleText.text = musicName;
                    SongNameText.text = String.Empty;
                }
                else if (songRowData.BuyType == 5)
                {
                    BuyText.text = string.Empty;
                    BuyButton.SetActive(false);
                    SongTypeText.gameObject.SetActive(true);
                    // Level requirement: VarInt fills the first placeholder of the localized
                    // format string.
                    SongTypeText.text = string.Format(EvroLio.Localization.Get("IDS_MESSAGE_AVATAR_LEVEL_NEED"),
                        songRowData.VarInt);
                    SongNameText.text =musicName;
                    SongNameMiddleText.text = String.Empty;
                }
                else
                {
                    // Any other buy type shows only the name, with no button and no type label.
                    BuyText.text = string.Empty;
                    BuyButton.SetActive(false);
                    SongTypeText.gameObject.SetActive(false);
                    SongNameText.text = musicName;
                    SongNameMiddleText.text = String.Empty;
                }

                if (expandCollapseComponent)
                {
                    // Song rows always start expanded with a 240 collapsed size, and the component
                    // gets the name and VarInt so it can act on the unlock without reading the
                    // data again.
                    expandCollapseComponent.expanded = true;
                    expandCollapseComponent.nonExpandedSize = 240;
                    expandCollapseComponent.songname = songRowData.SongName;
                    expandCollapseComponent.UnlockInt = songRowData.VarInt;
                    if (songRowData.BuyType == 1)
                    {
                        expandCollapseComponent.unlockType = UnlockType.dimond;
                    }
                    else if (songRowData.BuyType == 2)
                    {
                        expandCollapseComponent.unlockType = UnlockType.AD;
                    }
                    else if (songRowData.BuyType == 3)
                    {
                        expandCollapseComponent.unlockType = UnlockType.shards;
                    }
                    else if (songRowData.BuyType == 5)
                    {
                        expandCollapseComponent.unlockType = UnlockType.level;
                    }
                    else
                    {
                        // BuyType 4 and any unrecognised type both map to endless.
                        expandCollapseComponent.unlockType = UnlockType.endless;
                    }
                }
            }
            else if (p.Data[ItemIndex] is SongHeaderData)
            {

                // Unity's bool conversion treats a missing or destroyed component as false, so
                // rows without ExpandCollapseOnClick skip this block.
                if (expandCollapseComponent)
                {
                    expandCollapseComponent.unlockType = UnlockType.Header;
                    expandCollapseComponent.expanded = true;
                    expandCollapseComponent.nonExpandedSize = 90;
                }
                var songHeaderData = p.Data[ItemIndex] as SongHeaderData;
                // Header rows set only the title text.
                SongNameText.text =songHeaderData.name.ToString();

            }
            else if (p.Data[ItemIndex] is TopData)
            {
                if (expandCollapseComponent)
                {
                    expandCollapseComponent.unlockType = UnlockType.Top;
                    expandCollapseComponent.expanded = true;
                    expandCollapseComponent.nonExpandedSize = 400;
                }
                var topData = p.Data[ItemIndex] as TopData;
                SongNameText.text = topData.name.ToString();
            }
          
        }
    }

    /// <summary>
    /// Serializable so the params' fields are shown and saved in the Unity inspector.
    /// </summary>
    [Serializable]
    public class MyParams : BaseParamsWithPrefabAndLazyData<songbasedata>
    {
        /// <summary>
        /// Read by ScrollerControllerNew.CreateViewsHolder to decide whether holders report size
        /// changes to the adapter.
        /// </summary>
        public bool itemsAreExpandable;
        public float CellSize;
    }


}
