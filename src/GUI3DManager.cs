using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the pointer each frame (the mouse, or the first touch, which Unity reports as the mouse) and hands a press
/// to the panels under it that take events when it begins: OnMouseIn(position) every frame it is held, then
/// OnMouseRelease() when it is lifted. With CheckEvents off it takes no input, and the press under way is dropped
/// (OnMouseReleaseOutside: no click, no release), as it is for a panel whose CheckEvents goes off.
/// </summary>
public class GUI3DManager : MonoBehaviour
{
	public bool CheckEvents = true;

	private List<GUI3DPanel> pressed = new List<GUI3DPanel>();

	private void Update()
	{
		bool down = Input.GetMouseButton(0);
		if (CheckEvents && Input.GetMouseButtonDown(0))
			pressed = new List<GUI3DPanel>(GetComponentsInChildren<GUI3DPanel>()).FindAll(p => p.CheckEvents);
		foreach (GUI3DPanel panel in pressed.ToArray())
		{
			if (!CheckEvents || !panel.CheckEvents)
			{
				panel.OnMouseReleaseOutside();
				pressed.Remove(panel);
			}
			else if (down)
				panel.OnMouseIn(Input.mousePosition);
			else
				panel.OnMouseRelease();
		}
		if (!down)
			pressed.Clear();
	}
}
