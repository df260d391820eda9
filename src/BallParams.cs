/*
 * Grid parameters for ball models, adding an expandable flag and cell size.
 */
using System;
using frame8.ScrollRectItemsAdapter.Util;
using UnityEngine;

[Serializable]
public class BallParams : BaseParamsWithPrefabAndLazyData<BallModel>
{
    public bool itemsAreExpandable;
    public float CellSize;
}
