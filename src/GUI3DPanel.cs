using UnityEngine;

/// <summary>
/// Holds the interactive objects under it (those whose nearest panel it is) and hands them the pointer that its
/// manager passes on, hit-testing Position() and Size() in screen pixels (see GUI3DObject). For one press the order
/// is: OnMouseOver when the pointer comes onto an object; every frame it is held there OnDrag(delta) if it is
/// draggable (it then keeps the pointer until the lift) and OnPress(position); OnMouseOut when the pointer leaves
/// it; lifted on it, OnClick(position), then OnRelease(), then OnMouseOut. A lift elsewhere, or a press dropped,
/// gives only OnMouseOut.
/// </summary>
public class GUI3DPanel : GUI3DObject, IGUI3DPanel
{
	public bool CheckEvents = true;
	/// <summary>
	/// Shown or not; a panel not Visible at Start hides its renderers. The easing keeps it up to date, SetVisible
	/// does not.
	/// </summary>
	public bool Visible = true;
	/// <summary>
	/// Easing scales the panel up from nothing or down to nothing in half a second; without EaseIn or EaseOut it
	/// shows or hides at once.
	/// </summary>
	public bool EaseIn = true;
	public bool EaseOut = true;
	public bool EaseInOnStart;

	private IGUI3DInteractiveObject over;
	private Vector3 last;
	private Vector3 scale;
	private int easing;
	private float time;

	public bool IsEasingIn { get { return easing > 0; } }
	public bool IsEasingOut { get { return easing < 0; } }
	public bool IsShowing { get { return Visible && easing == 0; } }

	protected override void Awake()
	{
		base.Awake();
		scale = transform.localScale;
	}

	private void Start()
	{
		if (!Visible)
			SetVisible(false);
		if (EaseInOnStart)
			StartEaseIn();
	}

	private void Update()
	{
		if (easing == 0)
			return;
		time += Time.deltaTime;
		float f = Mathf.Min(time * 2f, 1f);
		transform.localScale = scale * (easing > 0 ? f : 1f - f);
		if (f < 1f)
			return;
		transform.localScale = scale;
		if (easing < 0)
			Hide();
		easing = 0;
	}

	public void SetVisible(bool visible)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
			r.enabled = visible;
	}

	public void StartEaseIn()
	{
		Visible = true;
		SetVisible(true);
		easing = EaseIn ? 1 : 0;
		time = 0f;
	}

	public void StartEaseOut()
	{
		easing = EaseOut ? -1 : 0;
		time = 0f;
		if (!EaseOut)
			Hide();
	}

	private void Hide()
	{
		Visible = false;
		SetVisible(false);
	}

	public void OnMouseIn(Vector3 position)
	{
		IGUI3DInteractiveObject hit = over != null && over.IsDraggeable() ? over : Hit(position);
		if (hit != over)
		{
			OnMouseOut();
			over = hit;
			if (hit != null)
				hit.OnMouseOver();
		}
		else if (hit != null && hit.IsDraggeable())
			hit.OnDrag(position - last);
		if (hit != null)
			hit.OnPress(position);
		last = position;
	}

	public void OnMouseRelease()
	{
		if (over != null)
		{
			over.OnClick(last);
			over.OnRelease();
		}
		OnMouseOut();
	}

	public void OnMouseReleaseOutside()
	{
		OnMouseOut();
	}

	public void OnMouseOut()
	{
		if (over != null)
			over.OnMouseOut();
		over = null;
	}

	private IGUI3DInteractiveObject Hit(Vector3 position)
	{
		foreach (GUI3DObject m in GetComponentsInChildren<GUI3DObject>())
		{
			IGUI3DInteractiveObject o = m as IGUI3DInteractiveObject;
			if (o == null || !o.CheckEventsEnabled())
				continue;
			Transform t = m.transform;
			while (t.GetComponent<GUI3DPanel>() == null)
				t = t.parent;
			Vector3 p = o.Position(), s = o.Size();
			if (t == transform && Mathf.Abs(position.x - p.x) <= s.x / 2f && Mathf.Abs(position.y - p.y) <= s.y / 2f)
				return o;
		}
		return null;
	}
}
