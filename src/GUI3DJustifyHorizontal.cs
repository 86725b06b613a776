/*
 * Horizontal alignment choices for 3D GUI elements, with JustifyNone as the default value.
 */
using UnityEngine;

public enum GUI3DJustifyHorizontal
{
	JustifyNone,
	JustifyLeft,
	JustifyRight,
	JustifyCenter
}
