using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A monster's acting, on its own clock (Creature.time) until that catches up with the game clock:
/// an awake creature that is neither peaceful nor tame attacks the player within an attack's range,
/// else comes at it; while it flees it moves away along the row instead.
/// </summary>
public class MonsterAI : MonoBehaviour
{
	public float walkSpeed = 2;

	public virtual void Update()
	{
		var c = GetComponent<Creature>();
		var target = Player.creature;
		if (!target || target.IsDead() || c.IsDead() || c.sleep.On() || c.peace.On() || c.tame.On()) return;
		double now = target.time;
		// Time it could not act in (asleep, peaceful, just made) is not made up.
		c.time = Math.Max(c.time, now - Time.deltaTime);
		if (c.time >= now) return;
		var d = target.transform.position - c.transform.position;
		d.y = 0;
		var weapon = c.FirstEquipped(ItemCategory.Weapon);
		var input = new EffectInput { activator = c, target = target, item = weapon, itemType = weapon ? weapon.type : null };
		foreach (var attack in c.monsterType.attacks) {
			var a = weapon ? weapon.type.weaponAttack : attack;
			if (c.flee.On() || d.magnitude > attack.range || (a.effect && !a.effect.GetComponent<EffectFunctions>().ShouldAttack(input))) continue;
			target.BeAttacked(a, c, weapon, null);
			c.UseTime(a.duration);
			return;
		}
		float step = walkSpeed * (float)(now - c.time);
		c.time = now;
		// A fleeing creature runs along the row, keeping its depth (z); from the player's own x it runs
		// off towards lower x.
		if (c.flee.On()) { d.z = 0; if (d.x == 0) d.x = 1; }
		float m = d.magnitude;
		if (m == 0 || m < 1 && c.flee.Off()) return;
		Dungeon.instance.TryMoveCreatureAt(c.transform.position, c.transform.position + d * ((c.flee.On() ? -step : step) / m), c);
	}
}
