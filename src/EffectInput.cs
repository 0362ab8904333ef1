using System;
using UnityEngine;

/// <summary>What an effect works with: who activates it, on whom or what, and with which item.</summary>
public class EffectInput
{
	public Creature activator;
	public Creature target;
	public Item item;
	public ItemType itemType;
	public Item targetItem;

	/// <summary>The activator's skill with the item type, 0 to 4 (Master and above give 4).</summary>
	public float SkillPower()
	{
		return activator && itemType != null ? activator.SkillPower(itemType) * 4 : 0;
	}
}
