/*
 * Marks a spot where a shop item is placed, holding its allowed item categories and type names
 * plus run-time-only resolved types and the last item placed, and draws a small green cube in the
 * editor.
 */
using UnityEngine;

public class ShopItemPlace : MonoBehaviour {
	public ItemCategory[] categories = {
		ItemCategory.Potion, ItemCategory.Scroll,
		ItemCategory.Spellbook, ItemCategory.Wand,
		ItemCategory.Ring, ItemCategory.Amulet, ItemCategory.Helm,
		ItemCategory.Cloak, ItemCategory.Boots, ItemCategory.Gauntlets,
		ItemCategory.Suit, ItemCategory.Shield, ItemCategory.Weapon, ItemCategory.Robe,
		ItemCategory.Container, ItemCategory.Tool, ItemCategory.Food,
		ItemCategory.Clothes
	};
	public bool deleteParentIfUnused;
	public string[] itemTypeNames;
	[System.NonSerialized] public ItemType[] itemTypes;
	[System.NonSerialized] public Item lastItemPlaced;

	public void OnDrawGizmos() {
		Gizmos.color = Color.green;
		// The 0.2-unit cube is raised 0.1 so its bottom face rests on the transform position.
		Gizmos.DrawCube(transform.position + new Vector3(0, 0.1f, 0), new Vector3(0.2f, 0.2f, 0.2f));
	}
}
