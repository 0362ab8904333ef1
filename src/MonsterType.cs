using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A kind of creature: its name, race, armour sizes, level, hit dice, magic resistance, inventory and attacks.</summary>
[Serializable]
public class MonsterType
{
	public string name;
	// Left empty when the plural is the name with the plural ending.
	public string plural;
	public Race race;
	public ArmourSize helmetSize;
	public ArmourSize armourSize;
	public int level = 1;
	public string hpDice = "2d8";
	// Percent chance to resist another's magic.
	public int magicResistance;
	public InventorySpec[] inventory;
	public Attack[] attacks = new Attack[0];

	public string Label1() { return name; }
	public string LabelPlural() { return string.IsNullOrEmpty(plural) ? Util.Plural(name, true) : plural; }

	/// <summary>A new creature of this type at pos, awake, with its own random stream (and inventory if asked).</summary>
	public Creature Generate(Vector3 pos, RandomStream rnd, bool withInventory)
	{
		var go = new GameObject(name);
		go.transform.position = pos;
		var c = go.AddComponent<Creature>();
		c.monsterType = this;
		c.rnd = new RandomStream(rnd.Next(int.MaxValue));
		c.xpLevel = c.xpLevelBest = level;
		c.hp = c.hpMax = Math.Max(1, c.rnd.Dice(hpDice));
		if (withInventory) c.AddInventory(inventory, true);
		return c;
	}
}
