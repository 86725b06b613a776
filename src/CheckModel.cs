/*
 * Each frame, this draws four labels on the immediate-mode GUI showing the device model, name,
 * system name and generation reported by iPhoneSettings. The rect is reset to 100,100 on every
 * call and moves 20 pixels down per label.
 */
using UnityEngine;

public class CheckModel : UnityEngine.MonoBehaviour
{
	private UnityEngine.Rect rect;

	public CheckModel() : base()
	{
	}
	
	private void Start()
	{
		this.rect = default(UnityEngine.Rect);
	}
	
	private void Update()
	{
	}
	
	private void OnGUI()
	{
		this.rect.x = 100f;
		this.rect.y = 100f;
		this.rect.width = 654f;
		this.rect.height = 380f;
		UnityEngine.GUI.Label(this.rect, "Model: " + UnityEngine.iPhoneSettings.model);
		this.rect.y += 20f;
		UnityEngine.GUI.Label(this.rect, "Name: " + UnityEngine.iPhoneSettings.name);
		this.rect.y += 20f;
		UnityEngine.GUI.Label(this.rect, "System Name: " + UnityEngine.iPhoneSettings.systemName);
		this.rect.y += 20f;
		UnityEngine.GUI.Label(this.rect, "Generation: " + UnityEngine.iPhoneSettings.generation);
	}
}
