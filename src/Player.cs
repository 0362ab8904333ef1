using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
	public static Creature creature;
	public static bool didInteract;
	public static int demoEndDepth;
	public static Talent gastronomy;
	public static Talent commerce;
	public static Talent larceny;
	public static AchievementProgress achieve;
	public static bool CanSee(Creature c) { throw new System.NotImplementedException(); }
	public static bool CanSee(Item it) { throw new System.NotImplementedException(); }
	public static bool CanSee(Room r) { throw new System.NotImplementedException(); }
	public static bool DetectsTraps() { throw new System.NotImplementedException(); }
	public static void NothingHappens(Item it) { throw new System.NotImplementedException(); }
	public static void QuickNothingHappens() { throw new System.NotImplementedException(); }
	public static void DoStealFrom(Creature c) { throw new System.NotImplementedException(); }
	public static IEnumerator DoShop(Shop shop) { throw new System.NotImplementedException(); }
	public static IEnumerator DoSpawningWall(SpawningWall wall) { throw new System.NotImplementedException(); }
	public static Coroutine SellToShop(Shop shop) { throw new System.NotImplementedException(); }
}
