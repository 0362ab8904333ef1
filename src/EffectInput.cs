using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectInput
{
	public Creature activator;
	public Creature target;
	public Item item;
	public ItemType itemType;
	public Item targetItem;
	public float SkillPower() { throw new System.NotImplementedException(); }
}
