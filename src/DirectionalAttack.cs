using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>An effect sent off in a direction, reaching as far as Range.</summary>
public class DirectionalAttack : EffectFunctions
{
	public virtual float Range(Item item) { return item.type.weaponAttack.range; }

	public override void ActivateEffect(EffectInput input) { Fly(input); }

	/// <summary>
	/// From the activator along its facing up to Range(input.item), nearest first: each living
	/// creature met (unless a RangedAttack's affectCreatures is off) gets the item type's weapon
	/// attack, so its hit effect runs; with affectItems the items lying in the way get that effect's
	/// ActivateEffectOnItem. A RangedAttack's range drops by rangeDropPerCreatureHit for each creature
	/// hit and rangeDropPerItemHit for each item; what lies beyond the range left is not reached.
	/// Gives where it stops, pulled back into the rooms.
	/// </summary>
	public Vector3 Fly(EffectInput input)
	{
		var a = input.activator;
		var p = a.transform.position;
		float range = Range(input.item), dir = Dir(a), reached = 0;
		var hit = input.itemType.weaponAttack;
		var r = this as RangedAttack;
		var met = new List<Component>();
		if (!r || r.affectCreatures) met.AddRange(Ahead(a, range));
		if (hit.effect && r && r.affectItems)
			met.AddRange(Inventory.FilteredInRange(p, range, i => (i.transform.position.x - p.x) * dir > 0).items);
		met.Sort((x, y) => (x.transform.position - p).magnitude.CompareTo((y.transform.position - p).magnitude));
		foreach (var m in met) {
			float d = (m.transform.position - p).magnitude;
			if (d > range) break;
			var c = m as Creature;
			var it = m as Item;
			// An item an effect before has used up or given to a creature is out of the way.
			if (!c && !(it && it.gameObject.activeInHierarchy)) continue;
			reached = d;
			if (c) c.BeAttacked(hit, a, input.item, null);
			else
				foreach (var e in hit.effect.GetComponentsInChildren<EffectFunctions>())
					if (it && it.gameObject.activeInHierarchy)
						e.ActivateEffectOnItem(new EffectInput { activator = a, item = input.item, itemType = input.itemType, targetItem = it });
			if (r) range -= c ? r.rangeDropPerCreatureHit : r.rangeDropPerItemHit;
		}
		var end = p + new Vector3(dir * Mathf.Max(range, reached), 0, 0);
		while (!Dungeon.instance.RoomAt(end) && (end.x - p.x) * dir > 0) end.x -= dir * 0.5f;
		return end;
	}

	// Along x: left when facing left, else right.
	static float Dir(Creature c) { return c.facing.x < 0 ? -1 : 1; }

	/// <summary>The living creatures other than c ahead of it within range, nearest first.</summary>
	public static Creature[] Ahead(Creature c, float range)
	{
		var p = c.transform.position;
		float dir = Dir(c);
		var found = c.OthersInRange(range, o => o.IsAlive() && (o.transform.position.x - p.x) * dir > 0);
		Array.Sort(found, (x, y) => x.DistanceTo(p).CompareTo(y.DistanceTo(p)));
		return found;
	}
}
