using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dungeon : MonoBehaviour
{
	public static Dungeon instance;
	public static string[] skillLabel;
	public static bool[] categoryScaleWhenEquipped;
	public static Vector3[] categoryShopFormRotation;
	public static float[] commerceServicePriceMultiplier;
	public static float[] commerceMarginMultiplier;
	public static MonsterType MonsterTypeNamed(string name) { throw new System.NotImplementedException(); }
	public static ItemType ItemTypeNamed(string name, RandomStream rnd) { throw new System.NotImplementedException(); }
	public static ItemType[] ItemTypesNamed(string name) { throw new System.NotImplementedException(); }
	public static string ItemMaterialTypeName(ItemMaterialType mat) { throw new System.NotImplementedException(); }
	public static BranchInfo BranchInfoFor(Branch branch) { throw new System.NotImplementedException(); }
	public PlayerClass[] classes;
	public ItemType[] itemTypes;
	public int debugTrapIndex;
	public GnomishMines gnomishMines;
	public Creature GenerateMonster(Vector3 pos, MonsterType mt, bool withInventory = true) { throw new System.NotImplementedException(); }
	public Creature GenerateMonster(Room room, MonsterType mt) { throw new System.NotImplementedException(); }
	public Creature GenerateCreature(Vector3 pos, MonsterType mt, RandomStream rnd, bool a, bool b, bool c) { throw new System.NotImplementedException(); }
	public MoveResult TryMoveCreatureAt(Vector3 from, Vector3 to, Creature c) { throw new System.NotImplementedException(); }
	public float FloorY(Room room) { throw new System.NotImplementedException(); }
}
