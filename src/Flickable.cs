using UnityEngine;

/// <summary>
/// A vertical scroll view that can be flicked: velocity (pixels a second) scrolls it and dies
/// away; MakeVisible scrolls a control drawn inside it into view.
/// </summary>
public class Flickable
{
	// Drawn, so it takes scrolling.
	public bool active;
	public Vector2 velocity;
	public Vector2 scrollPosition;
	float viewHeight;
	float target = -1;

	/// <summary>
	/// True while it slides towards a control that MakeVisible asked for.
	/// </summary>
	public virtual bool Focusing() { return target >= 0; }

	/// <summary>
	/// r is in the view's content, as GetLastRect gives it for a control inside the view.
	/// </summary>
	public virtual void MakeVisible(Rect r)
	{
		if (r.yMin < scrollPosition.y) target = r.yMin;
		else if (r.yMax > scrollPosition.y + viewHeight) target = r.yMax - viewHeight;
	}

	public virtual void Begin(GUILayoutOption opt)
	{
		active = true;
		if (Event.current.type == EventType.Layout) Scroll();
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, opt);
	}

	public virtual void End()
	{
		GUILayout.EndScrollView();
		if (Event.current.type == EventType.Repaint) viewHeight = GUILayoutUtility.GetLastRect().height;
	}

	// Once a frame: half the way to the control being made visible, else on by the velocity,
	// which dies away.
	void Scroll()
	{
		float y = scrollPosition.y;
		if (Focusing()) {
			y = Mathf.Lerp(y, target, 0.5f);
			if (Mathf.Abs(y - target) < 1) { y = target; target = -1; }
		} else {
			y += velocity.y * Time.deltaTime;
			velocity = velocity * 0.9f;
		}
		scrollPosition = new Vector2(0, Mathf.Max(0, y));
	}
}
