/*
 * Options for how a 3D GUI element may be stretched to fit.
 */
using UnityEngine;

public enum GUI3DAdjustScale
{
	None,
	Stretch,
	StretchHorizontal,
	StretchVertical,
	StretchMaxToFitAspect,
	StretchMinToFitAspect,
	StretchAverageToFitAspect
}
