using System;
using UnityEngine;

/// <summary>
/// An attack: its damage dice, the effect (an object holding EffectFunctions) it carries to the
/// creature it hits, its duration in game time and its range.
/// </summary>
[Serializable]
public class Attack
{
	public GameObject effect;
	public string damageDice;
	public float duration;
	public float range;
}
