/*
 * Contract for 3D GUI objects that expose their position and size and take hover, press, click,
 * drag and release callbacks. OnDrag receives a relative position.
 */
using UnityEngine;

public interface IGUI3DInteractiveObject
{
	UnityEngine.Vector3 Position();

	UnityEngine.Vector3 Size();

	bool CheckEventsEnabled();

	bool IsDraggeable();

	void OnMouseOver();

	void OnMouseOut();

	void OnClick(UnityEngine.Vector3 position);

	void OnDrag(UnityEngine.Vector3 relativePosition);

	void OnPress(UnityEngine.Vector3 position);

	void OnRelease();
}
