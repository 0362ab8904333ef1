/*
 * Saving and loading mirror each other: SerializeTo writes the contents under keys 0, 1, 2 and so
 * on, and Deserialize reads them back from key 0 on, putting each one in again through Add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>An item holding others: they are its children, inactive, and in its inventory.</summary>
public class Container : Item
{
	public Inventory inventory = new Inventory();

	public override void SerializeTo(TextTree t, int n, bool equip)
	{
		base.SerializeTo(t, n, equip);
		var contents = t.Add("contents");
		for (int i = 0; i < inventory.items.Length; i++) contents.Add(i.ToString(), inventory.items[i]);
	}

	public override void Deserialize(TextTree t)
	{
		base.Deserialize(t);
		var contents = t.Subtree("contents");
		// The loop stops at the first missing key; for example, saved keys 0 and 1 load two items.
		for (int i = 0; contents.Subtree(i.ToString()) != null; i++) Add(contents.GetItem(i.ToString()));
	}

	public void Add(Item it)
	{
		it.RemoveFromInventories();
		it.SetActive(false);
		it.transform.parent = transform;
		inventory.AppendToTemporary(it);
	}

	public void DestroyContents()
	{
		foreach (var it in inventory.items)
			if (it) Destroy(it.gameObject);
		inventory = new Inventory();
	}

	public bool ContainsStolenItems(Shop shop)
	{
		foreach (var it in inventory.items) {
			if (!it) continue;
			var c = it as Container;
			// Nested containers are searched too, so a stolen item in a chest inside this one
			// still counts.
			if (it.shopOwner == shop || (c && c.ContainsStolenItems(shop))) return true;
		}
		return false;
	}
}
