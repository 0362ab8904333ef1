using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InventorySpec
{
	public string items;
	public float chance;
	public static Item[] Generate(InventorySpec[] specs, RandomStream rnd, Room room) { throw new System.NotImplementedException(); }
}
