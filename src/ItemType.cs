using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A kind of item: its category, material, attack, name and appearance, weight, price and the
/// prefab its items are cloned from.
/// </summary>
public class ItemType
{
	public ItemCategory category;
	public ItemMaterialType mainMaterial;
	public Attack weaponAttack = new Attack();
	public Skill skillRequired;
	// Known for every item of the type once one is identified.
	public bool identified;
	public bool unique;
	public string identifiedName;
	// Never null, as the engine's serialized field; an empty name is no appearance.
	public ItemAppearance appearance = new ItemAppearance { name = "" };
	// Not 0 when items of the type stack.
	public int multiple;
	// Fired from a launcher that needs the same skill.
	public bool projectile;
	public float weight;
	public int cost;
	public Texture icon;
	public GameObject prefab;
	// The effect object whose EffectFunctions run when an item of the type is used (Item.DoAction).
	public GameObject useEffect;

	public static ItemType ChooseRandom(ItemCategory category, RandomStream rnd)
	{
		var found = new List<ItemType>();
		foreach (var t in Dungeon.instance.itemTypes)
			if (t.category == category && !t.unique) found.Add(t);
		return found.Count > 0 ? rnd.Next(found.ToArray()) : null;
	}

	/// <summary>Lying on the floor: turned by f (0 to 1, 0.5 straight) around y; weapons lie flat.</summary>
	public static Quaternion InitialRotation(ItemCategory category, float f)
	{
		return Quaternion.Euler(new Vector3(category == ItemCategory.Weapon ? 90 : 0, (f - 0.5f) * 90, 0));
	}

	public float Weight() { return weight; }

	public bool IsArmour()
	{
		switch (category) {
			case ItemCategory.Helm: case ItemCategory.Cloak: case ItemCategory.Boots: case ItemCategory.Gauntlets:
			case ItemCategory.Suit: case ItemCategory.Shield: case ItemCategory.Robe: case ItemCategory.Clothes:
			case ItemCategory.EyeWear:
				return true;
		}
		return false;
	}

	public bool IsMetal()
	{
		var m = mainMaterial;
		return m == ItemMaterialType.Iron || m == ItemMaterialType.Copper || m == ItemMaterialType.Silver
			|| m == ItemMaterialType.Gold || m == ItemMaterialType.Mithril;
	}

	public bool IsMineral()
	{
		var m = mainMaterial;
		return m == ItemMaterialType.Mineral || m == ItemMaterialType.Glass || m == ItemMaterialType.Gemstone;
	}

	public Texture Icon() { return icon; }

	public Item Generate(Vector3 pos, Quaternion rot, Room room)
	{
		var it = GenerateInactive(room);
		it.transform.position = pos;
		it.transform.rotation = rot;
		it.SetActive(true);
		return it;
	}

	/// <summary>A clone of the prefab, in the room (or nowhere), inactive, owned by none.</summary>
	public Item GenerateInactive(Room room)
	{
		if (!prefab) MakePrefab();
		var go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.SetActive(false);
		go.transform.parent = room ? room.transform : null;
		var it = go.GetComponent<Item>();
		it.type = this;
		it.owner = null;
		return it;
	}

	// A type given without a model gets a bare one, with the item class of its category.
	void MakePrefab()
	{
		prefab = new GameObject(identifiedName);
		prefab.SetActive(false);
		if (category == ItemCategory.Amulet) prefab.AddComponent<Amulet>();
		else if (category == ItemCategory.Weapon) prefab.AddComponent<Weapon>();
		else if (category == ItemCategory.Food) prefab.AddComponent<Food>();
		else if (category == ItemCategory.Container) prefab.AddComponent<Container>();
		else if (IsArmour()) prefab.AddComponent<Armour>();
		else prefab.AddComponent<Item>();
	}
}
