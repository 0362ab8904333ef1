using System;
using UnityEngine;

/// <summary>
/// A condition of a creature (tame, asleep, sick, ...): on for good after Set(true), or for a time
/// that AddTime gives. A timed condition runs out when the game clock (Player.creature.time)
/// passes its end time.
/// </summary>
[Serializable]
public class Status
{
	public bool permanent;
	public double endTime;

	public static double Clock() { return Player.creature ? Player.creature.time : 0; }

	public bool On() { return permanent || endTime > Clock(); }
	public bool Off() { return !On(); }
	public void Set(bool on) { permanent = on; if (!on) endTime = 0; }
	// The item that sets or clears the condition changes nothing more here.
	public void Set(bool on, Item source) { Set(on); }
	// The time adds to what is left, or starts now when the condition is off.
	public void AddTime(float t) { endTime = Math.Max(endTime, Clock()) + t; }
}
