using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Container : Item
{
	public Inventory inventory;
	public void Add(Item it) { throw new System.NotImplementedException(); }
	public void DestroyContents() { throw new System.NotImplementedException(); }
	public bool ContainsStolenItems(Shop shop) { throw new System.NotImplementedException(); }
}
