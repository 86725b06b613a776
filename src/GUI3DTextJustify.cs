/*
 * Text alignment choices, with an expand option beyond left, right and center.
 */
using UnityEngine;

public enum GUI3DTextJustify
{
	JustifyNone,
	JustifyLeft,
	JustifyRight,
	JustifyCenter,
	JustifyExpand
}
