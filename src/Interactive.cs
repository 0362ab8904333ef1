using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A thing in the level that a creature can work (a valve, ...). The enabled ones are listed in
/// all; the player's interact key works the one in range.
/// </summary>
public class Interactive : MonoBehaviour
{
	public static List<Interactive> all = new List<Interactive>();

	public virtual void Awake() {}
	public virtual void OnEnable() { all.Add(this); }
	public virtual void OnDisable() { all.Remove(this); }
	public virtual void Update() {}
	public virtual void SerializeTo(TextTree t) {}
	public virtual void Deserialize(TextTree t) {}
	public virtual bool Interact(Creature c) { return false; }
	public virtual void UpdateEnablements() {}

	/// <summary>Within a valve's range along x, else within 0.5.</summary>
	public virtual bool InRange(Creature c)
	{
		var valve = this as ValveTap;
		float range = valve ? valve.range : 0.5f;
		return Mathf.Abs(c.transform.position.x - transform.position.x) <= range;
	}

	/// <summary>The first live, enabled interactive with c in its range, or null.</summary>
	public static Interactive InRangeOf(Creature c)
	{
		all.RemoveAll(i => !i);
		foreach (var i in all)
			if (i.enabled && i.gameObject.activeInHierarchy && i.InRange(c)) return i;
		return null;
	}
}
