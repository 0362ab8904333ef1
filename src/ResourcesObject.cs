using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourcesObject : MonoBehaviour
{
	public UnityEngine.Object Find(string name) { throw new System.NotImplementedException(); }
	// ?? Uncursed, Blessed, Cursed PolymorphTarget.cs, RemoveCurse.cs, Shop.cs, ThrownWater.cs
	// ?? Potion, Scroll, Spellbook, Wand, Ring, Amulet, Helm, Cloak, Boots, Gauntlets, Suit, Shield, Weapon, Robe, Container, Tool, Food, Clothes, EyeWear, Coin, Gem Armour.cs, PolymorphTarget.cs, RangedAttack.cs, Shop.cs, ShopItemPlace.cs, Steal.cs
	// ?? Unknown, Cloth, Leather PolymorphTarget.cs, Shop.cs, Steal.cs
	// ?? Regular, Same Armour.cs
	// ?? Any, All, None RestoreStats.cs
	// ?? None SkillBasedDamage.cs
	// ?? Basic, Skilled, Expert, Master, GrandMaster SkillBasedDamage.cs
	// ?? Vortex KillerCollider.cs
	// ?? None, Main, FortLudios SpawningWall.cs, Throne.cs
	// ?? Front TrainController.cs
	// ?? Target Steal.cs
	// ?? Unmet, Neutral, Good, Bad Shop.cs
	// ?? Anything, Nothing, SameTypes Shop.cs
	// ?? Services Shop.cs
	// ?? None Shop.cs
	// ?? Store UI.cs
	// ?? AutoOn, AutoOnThenStayOn, AlwaysOn GameInput.cs
	// ?? Unknown, Available, NotAvailable UI.cs
	// ?? (none) AchievementShield.cs
}
