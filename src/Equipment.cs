/*
 * Item.DoAction equips and unequips this kind of item, checking WillFit and FitProblem against the
 * owner's monster type and using equipVerb and unequipVerb in its messages; these base sizing
 * hooks fit every creature and change nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>An item a creature equips (Item.DoAction "Equip"/"Unequip"); sized equipment is Armour.</summary>
public class Equipment : Item
{
	public string equipVerb = "equip";
	public string unequipVerb = "unequip";
	public virtual bool IsAdjustable() { return false; }
	public virtual void ResizeForCreature(MonsterType mt) { }
	public virtual bool WillFit(MonsterType mt) { return true; }
	public virtual int RelativeCount(MonsterType mt) { return 1; }
	public virtual float RelativeScale(MonsterType mt) { return 1; }
	public virtual string FitProblem(MonsterType mt) { return string.Empty; }
	public virtual void ScaleToSize() { }
}
