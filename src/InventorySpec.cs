using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Items to make: one of the names in items (comma separated, picked at random), count of them
/// (dice), with the chance (0 to 1).
/// </summary>
[Serializable]
public class InventorySpec
{
	public string items;
	public string count = "1";
	public float chance = 1;

	/// <summary>The items of the specs, made inactive in the room, owned by none.</summary>
	public static Item[] Generate(InventorySpec[] specs, RandomStream rnd, Room room)
	{
		var made = new List<Item>();
		foreach (var s in specs) {
			if (s.chance < 1 && rnd.NextSingle() >= s.chance) continue;
			var type = Dungeon.ItemTypeNamed(rnd.Next(s.items.Split(',')).Trim(), rnd);
			if (type == null) continue;
			int n = rnd.Dice(s.count);
			if (type.multiple != 0 && n > 0) {
				var it = type.GenerateInactive(room);
				it.count = n;
				made.Add(it);
			} else
				for (int i = 0; i < n; i++) made.Add(type.GenerateInactive(room));
		}
		return made.ToArray();
	}
}
