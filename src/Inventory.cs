using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of items (a creature's, a container's, or a temporary one such as a shop's goods) and,
/// in step with it, flags: flags[i] is the count chosen from items[i].
/// </summary>
public class Inventory
{
	public Item[] items = new Item[0];
	// The creature whose inventory this is, else null.
	public Creature owner;
	int[] flagCounts = new int[0];

	// Follows the length of items, whoever adds to them.
	public int[] flags {
		get {
			if (flagCounts.Length != items.Length) Array.Resize(ref flagCounts, items.Length);
			return flagCounts;
		}
		set { flagCounts = value ?? new int[0]; }
	}

	/// <summary>The items within range lying in the level's rooms (active, not carried by the living) or carried by the dead.</summary>
	public static Inventory FilteredInRange(Vector3 center, float range, Func<Item, bool> filter)
	{
		var r = new Inventory();
		if (Dungeon.instance)
			foreach (var room in Dungeon.instance.rooms)
				if (room)
					foreach (var it in room.GetComponentsInChildren<Item>(false))
						if (it.gameObject.activeInHierarchy && (!it.owner || it.owner.IsDead())
								&& (it.transform.position - center).magnitude <= range && (filter == null || filter(it)))
							r.AppendToTemporary(it);
		// What a dead creature carried stays inactive under its body, and is offered there: along the
		// row, whatever the body's depth, as the player walks along x only.
		foreach (var c in Creature.AllInRange(center, float.MaxValue, c => c.IsDead() && Mathf.Abs(c.transform.position.x - center.x) <= range))
			foreach (var it in c.inventory.items)
				if (filter == null || filter(it)) r.AppendToTemporary(it);
		return r;
	}

	static bool IsCoin(Item it) { return it && it.type.category == ItemCategory.Coin; }

	public int TotalCoins()
	{
		int n = 0;
		foreach (var it in items) if (IsCoin(it)) n += it.count;
		return n;
	}

	/// <summary>Onto the coins carried, or a new stack of the dungeon's coin type.</summary>
	public void AddCoins(int n)
	{
		if (n <= 0) return;
		foreach (var it in items)
			if (IsCoin(it)) {
				it.count += n;
				return;
			}
		var coins = ItemType.ChooseRandom(ItemCategory.Coin, Dungeon.instance.rnd).GenerateInactive(null);
		coins.count = n;
		// A creature's inventory makes the coins its own.
		if (owner) owner.AddToInventory(coins);
		else AppendToTemporary(coins);
	}

	/// <summary>Takes up to n coins; gives back how many it could not take.</summary>
	public int RemoveCoins(int n)
	{
		foreach (var it in (Item[])items.Clone())
			if (n > 0 && IsCoin(it)) {
				int take = Math.Min(n, it.count);
				it.count -= take;
				n -= take;
				if (it.count == 0) {
					Remove(it);
					it.UseUp();
				}
			}
		return n;
	}

	/// <summary>The flagged items; a stack of which fewer are flagged gives a split-off part.</summary>
	public Item[] FlaggedItems()
	{
		var its = items;
		var fl = flags;
		var r = new List<Item>();
		for (int i = 0; i < its.Length; i++)
			if (fl[i] > 0 && its[i]) r.Add(its[i].Unmerge(fl[i]));
		return r.ToArray();
	}

	/// <summary>How many items (stack counts summed) pass the filter.</summary>
	public int Count(Func<Item, bool> filter)
	{
		int n = 0;
		foreach (var it in items) if (it && filter(it)) n += it.count;
		return n;
	}

	/// <summary>Adds to the list only: the item's owner and place stay as they are.</summary>
	public void AppendToTemporary(Item it)
	{
		Array.Resize(ref items, items.Length + 1);
		items[items.Length - 1] = it;
	}

	public void Remove(Item it)
	{
		int i = Array.IndexOf(items, it);
		if (i < 0) return;
		var its = new List<Item>(items);
		var fl = new List<int>(flags);
		its.RemoveAt(i);
		fl.RemoveAt(i);
		items = its.ToArray();
		flagCounts = fl.ToArray();
	}

	/// <summary>The flagged counts go to c's inventory; onMoved is told of each item moved. Flags end cleared.</summary>
	public void MoveFlaggedTo(Creature c, Action<Item> onMoved)
	{
		var its = items;
		var fl = flags;
		flags = new int[items.Length];
		for (int i = 0; i < its.Length; i++)
			if (fl[i] > 0 && its[i]) {
				var it = its[i].Unmerge(fl[i]);
				it.RemoveFromInventories();
				Remove(it);
				c.AddToInventory(it);
				if (onMoved != null) onMoved(it);
			}
	}
}
