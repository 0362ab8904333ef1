using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemType
{
	public ItemCategory category;
	public ItemMaterialType mainMaterial;
	public Attack weaponAttack;
	public Skill skillRequired;
	public bool identified;
	public bool unique;
	public string identifiedName;
	public ItemAppearance appearance;
	public int multiple;
	public static ItemType ChooseRandom(ItemCategory category, RandomStream rnd) { throw new System.NotImplementedException(); }
	public static Quaternion InitialRotation(ItemCategory category, float f) { throw new System.NotImplementedException(); }
	public float Weight() { throw new System.NotImplementedException(); }
	public bool IsArmour() { throw new System.NotImplementedException(); }
	public bool IsMetal() { throw new System.NotImplementedException(); }
	public bool IsMineral() { throw new System.NotImplementedException(); }
	public Texture Icon() { throw new System.NotImplementedException(); }
	public Item Generate(Vector3 pos, Quaternion rot, Room room) { throw new System.NotImplementedException(); }
	public Item GenerateInactive(Room room) { throw new System.NotImplementedException(); }
}
