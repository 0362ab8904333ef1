using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Room : MonoBehaviour
{
	public int depth;
	public RandomStream rnd;
	public RandomStream crnd;
	public bool magicMapped;
	public bool isPassage;
	public RoomExtra[] extras;
	public Room PathLeft() { throw new System.NotImplementedException(); }
	public Room PathRight() { throw new System.NotImplementedException(); }
	public SpecialWalls SpecialWallsAtIndex(int i) { throw new System.NotImplementedException(); }
	public bool IsDirectlyConnectedTo(Room r) { throw new System.NotImplementedException(); }
	public bool IsDirectlyXConnectedTo(Room r) { throw new System.NotImplementedException(); }
	public bool IsVisiblyXConnectedTo(Room r) { throw new System.NotImplementedException(); }
}
