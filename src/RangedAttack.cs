/*
 * Settings for a directional attack that flies as a projectile or hits an area. They cover how
 * range drops per creature, item, decoration or wall bounce hit, and which kinds of things it
 * affects.
 */
using UnityEngine;

[System.Serializable]
public class RangedAttack : DirectionalAttack
{
	[System.Serializable]
	public enum HitTargettingType
	{
		Range,
		AreaOfEffect,
	}
	[System.Serializable]
	public enum HitLocationEffect
	{
		None,
		Bounces,
		BouncesAndFinal,
		BouncesElseFinal
	}
	public HitTargettingType targettingType = HitTargettingType.Range;
	
	public float rangeByWeight = 0;
	public float rangeDropPerCreatureHit = 2;
	public float rangeDropPerItemHit = 0.5f;
	public float rangeDropPerGroundItemHit = 0;
	public float rangeDropPerDecorationHit = 0.1f;
	public float rangeDropPerWallBounce = 1;
	public bool bounceOffDoors = true;
	
	public float areaOfEffectRadius = 2;
	public string targetHotSpot;
	
	public bool affectCreatures = true;
	public bool affectItems = true;
	public bool affectDecorations = true;
	public HitLocationEffect affectLocations = HitLocationEffect.None;
	
	public bool attachToCreatures;
	public bool maxOncePerCreature;
	public bool maxOncePerItem;
	public GameObject visualEffect;
	public bool alwaysIdenfify = false;
	
	/// <summary>
	/// Static, so this cap is shared by every ranged attack.
	/// </summary>
	[System.NonSerialized]public static float maxRange = 40;
	
	/// <summary>
	/// ShouldCast defers to the thrown item type's own weapon effect when that has EffectFunctions,
	/// otherwise falls back to the base rule.
	/// </summary>
	public override bool ShouldCast( EffectInput input )
	{
		if(input.itemType != null && input.itemType.weaponAttack.effect)
		{
			var derivedEffect = input.itemType.weaponAttack.effect.GetComponent<EffectFunctions>();
			if(derivedEffect)
				return derivedEffect.ShouldCast(input);
		}
		return base.ShouldCast( input );
	}
	
	public override float Range( Item item)
	{
		// A launcher counts only if it is the owner's first equipped weapon and fits this item;
		// its range then multiplies the item's range.
		var launcher = item.owner ? item.owner.FirstEquipped(ItemCategory.Weapon) as Weapon : null;
		if(launcher && !launcher.IsLauncherFor(item))
			launcher = null;
		var ret = item.type.weaponAttack.range;
		if(launcher)
			ret *= launcher.type.weaponAttack.range;
		else if(rangeByWeight != 0 && item.type.category != ItemCategory.Wand)
		{
			// Without a launcher, lighter items and stronger owners throw farther. With
			// rangeByWeight 20, item weight 10 and STR 16, range = 20 / 20 * 26 = 26. Unowned
			// items use strength 4, wands keep their own range, and the result is capped at
			// maxRange.
			ret = rangeByWeight / (10 + item.type.Weight()) * (10 + (item.owner ? item.owner.STR.Value() : 4));
			if(ret > maxRange)
				ret = maxRange;
		}
		return ret;
	}
}
