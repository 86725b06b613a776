/*
 * Turns a press on a progress bar into a Progress value that snaps to half-segment steps; the
 * other interaction callbacks do nothing.
 */
using UnityEngine;

public class GUI3DSlider : GUI3DProgressBar, IGUI3DInteractiveObject {
	
	public bool Draggeable = false;
	public bool CheckEvents = true;
	
	public bool CheckEventsEnabled() {return CheckEvents;}

	public bool IsDraggeable() {return Draggeable;}

	public virtual void OnMouseOver() {
	}
	
	public virtual void OnMouseOut() {
	}
	
	public virtual void OnClick(Vector3 position) {
	}
	
	public virtual void OnPress(Vector3 position) {
		float step = this.Size().x/SegmentsCount/2f;
		float xPos = position.x - this.Position().x + this.Size().x/2f;
		// With width 200 and 4 segments, step is 25; a press 60 from the left edge rounds to 50,
		// giving Progress 25, clamped to 0–100.
		xPos = Mathf.RoundToInt(xPos/step)*step;
		Progress = Mathf.Max(0,Mathf.Min(Mathf.FloorToInt(xPos*100f/this.Size().x),100));
	}
	
	public virtual void OnRelease() {
	}
	
	public virtual void OnDrag(Vector3 relativePosition) {
	}
}
