using UnityEngine;

/// <summary>
/// A delegate used to handle button clicks on the host script
/// </summary>
/// <param name="data">The data of the row sent</param>
/// <param name="cellobj">The row's game object</param>
public delegate void SongRowButtonClickedDelegate(SongRowData data, GameObject cellobj);
