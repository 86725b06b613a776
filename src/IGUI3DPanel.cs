/*
 * Callbacks a panel receives as the pointer enters, releases inside or outside, and leaves.
 */
using UnityEngine;

public interface IGUI3DPanel
{
	void OnMouseIn(UnityEngine.Vector3 position);

	void OnMouseRelease();

	void OnMouseReleaseOutside();

	void OnMouseOut();
}
