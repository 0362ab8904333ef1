using System;
using UnityEngine;

/// <summary>An effect sent off in a direction, reaching as far as Range.</summary>
public class DirectionalAttack : EffectFunctions
{
	public virtual float Range(Item item) { return item.type.weaponAttack.range; }
}
