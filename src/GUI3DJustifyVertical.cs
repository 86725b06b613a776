/*
 * Vertical alignment choices for 3D GUI elements, with center listed before top and bottom.
 */
using UnityEngine;

public enum GUI3DJustifyVertical
{
	JustifyNone,
	JustifyCenter,
	JustifyTop,
	JustifyBottom
}
