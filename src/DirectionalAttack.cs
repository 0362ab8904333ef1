using System;
using UnityEngine;

/// <summary>An effect sent off in a direction, reaching as far as Range.</summary>
public class DirectionalAttack : EffectFunctions
{
	public virtual float Range(Item item) { return item.type.weaponAttack.range; }

	public override void ActivateEffect(EffectInput input) { Fly(input); }

	/// <summary>
	/// From the activator along its facing up to Range(input.item): each living creature met gets
	/// the item type's weapon attack, so its hit effect runs; with affectItems the items lying in the
	/// way get that effect's ActivateEffectOnItem. Gives where it stops, pulled back into the rooms.
	/// </summary>
	public Vector3 Fly(EffectInput input)
	{
		var a = input.activator;
		var p = a.transform.position;
		float range = Range(input.item), dir = Dir(a);
		var hit = input.itemType.weaponAttack;
		foreach (var c in Ahead(a, range)) c.BeAttacked(hit, a, input.item, null);
		var r = this as RangedAttack;
		if (hit.effect && r && r.affectItems)
			foreach (var it in Inventory.FilteredInRange(p, range, i => (i.transform.position.x - p.x) * dir > 0).items)
				foreach (var e in hit.effect.GetComponentsInChildren<EffectFunctions>())
					// An item an effect before has used up or given to a creature is out of the way.
					if (it && it.gameObject.activeInHierarchy)
						e.ActivateEffectOnItem(new EffectInput { activator = a, item = input.item, itemType = input.itemType, targetItem = it });
		var end = p + new Vector3(dir * range, 0, 0);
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
