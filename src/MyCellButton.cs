/*
 * Click callbacks for cell buttons, handing back a string or an integer value.
 */
using UnityEngine;

public delegate void MyCellButtonClickedDelegate(string value);
public delegate void MyCellButtonIntegerClickedDelegate(int value);
