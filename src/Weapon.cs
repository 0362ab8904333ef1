using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : Equipment
{
	/// <summary>A launcher fires the projectiles that need its skill (a bow, arrows).</summary>
	public bool IsLauncherFor(Item ammo)
	{
		return ammo && ammo.IsProjectile() && !IsProjectile() && ammo.type.skillRequired == type.skillRequired;
	}
}
