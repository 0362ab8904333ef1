using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Inventory
{
	public Item[] items;
	public int[] flags;
	public static Inventory FilteredInRange(Vector3 center, float range, Func<Item, bool> filter) { throw new System.NotImplementedException(); }
	public int TotalCoins() { throw new System.NotImplementedException(); }
	public void AddCoins(int n) { throw new System.NotImplementedException(); }
	public int RemoveCoins(int n) { throw new System.NotImplementedException(); }
	public Item[] FlaggedItems() { throw new System.NotImplementedException(); }
	public int Count(Func<Item, bool> filter) { throw new System.NotImplementedException(); }
	public void AppendToTemporary(Item it) { throw new System.NotImplementedException(); }
	public void MoveFlaggedTo(Creature c, Action<Item> onMoved) { throw new System.NotImplementedException(); }
}
