/*
 * Base for GUI objects that take pointer input. It exposes the Draggeable and CheckEvents flags
 * through the interface methods and gives every handler an empty default for subclasses to
 * override.
 */
using UnityEngine;

public class GUI3DInteractiveObject : GUI3DObject, IGUI3DInteractiveObject
{
	public bool Draggeable = false;
	public bool CheckEvents = true;

    public bool CheckEventsEnabled() { return CheckEvents; }
    public bool IsDraggeable() { return Draggeable; }
    public virtual void OnMouseOver() {}
    public virtual void OnMouseOut() {}
    public virtual void OnClick(Vector3 position) {}
    public virtual void OnPress(Vector3 position) {}
    public virtual void OnRelease() {}
    public virtual void OnDrag(Vector3 relativePosition) {}
}
