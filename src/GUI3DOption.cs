using UnityEngine;

/// <summary>
/// A radio group over the GUI3DCheckbox objects under it: the clicked one is checked, the others unchecked, then
/// OnOptionChanged is called. It has no Start or Update, which subclasses declare for themselves.
/// </summary>
public class GUI3DOption : MonoBehaviour
{
	public void Select(GUI3DCheckbox current)
	{
		foreach (GUI3DCheckbox checkbox in GetComponentsInChildren<GUI3DCheckbox>())
		{
			checkbox.Checked = checkbox == current;
			checkbox.UpdateState();
		}
		OnOptionChanged(current);
	}

	protected virtual void OnOptionChanged(GUI3DCheckbox current)
	{
	}
}
