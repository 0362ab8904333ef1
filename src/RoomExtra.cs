/*
 * Holds the items Room.Start generates and scatters in a room; a null list adds none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoomExtra
{
	public InventorySpecList initialItems;
}
