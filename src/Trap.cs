using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A trap on the floor of a trap wall. It goes off when a creature steps within range, as long
/// as it has activations left; then it is revealed.
/// </summary>
public class Trap : MonoBehaviour
{
	public bool isDetected;
	public bool isRevealed;
	public string label = "trap";
	// Times it can still go off.
	public int activations = 1;
	public Texture texture;
	public float offScreenHitChance = 0.5f;
	public float range = 0.5f;
	public string damage = "1d6";
	int depth;
	RandomStream rnd;

	public void Initialize(int depth, RandomStream rnd)
	{
		this.depth = depth;
		this.rnd = rnd;
	}

	public void SerializeTo(TextTree t)
	{
		t.Add("detected", isDetected);
		t.Add("revealed", isRevealed);
		t.Add("activations", activations);
	}

	public void Deserialize(TextTree t)
	{
		isDetected = t.GetBoolean("detected");
		isRevealed = t.GetBoolean("revealed");
		activations = t.GetInt("activations");
	}

	public bool InRange(Creature c)
	{
		return Mathf.Abs(c.transform.position.x - transform.position.x) <= range;
	}

	/// <summary>Damage is the dice plus one for every 5 levels of depth.</summary>
	public void Activate(Creature c)
	{
		if (activations <= 0) return;
		activations--;
		isRevealed = true;
		if (Player.CanSee(c)) UI.DoQuickMessage(c.I("set") + " off a " + label + "!");
		c.LoseHP(rnd.Dice(damage) + depth / 5, "a " + label);
		if (Minimap.instance) Minimap.instance.UpdateSpecialWalls();
	}
}
