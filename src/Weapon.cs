using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Weapon : Equipment
{
	/// <summary>Beside the item's actions, a weapon is wielded with "Equip" and put away with "Unequip".</summary>
	public override string[] GetValidInventoryActions(bool userActionsOnly)
	{
		return base.GetValidInventoryActions(userActionsOnly).Concat(new[] { !equipped ? "Equip" : "Unequip" }).ToArray();
	}

	/// <summary>A launcher fires the projectiles that need its skill (a bow, arrows).</summary>
	public bool IsLauncherFor(Item ammo)
	{
		return ammo && ammo.IsProjectile() && !IsProjectile() && ammo.type.skillRequired == type.skillRequired;
	}
}
