using System;
using UnityEngine;

/// <summary>
/// Unity's part for the start and the tests: builds one dungeon level in code, the objects and
/// field values a scene file would hold. The rooms lie in a row along x, room i from x = 10*i to
/// 10*i+10: room 0 the start (the player at x 2), room 1 a shop, room 2 a spawning wall, room 3 a
/// trap wall; each wall is 4 wide around x = 10*i+5.
/// </summary>
public static class Level
{
	public static Room[] rooms;

	public static Dungeon Build()
	{
		Host.Reset();
		var dungeon = new GameObject("Dungeon").AddComponent<Dungeon>();
		dungeon.monsterTypes = new MonsterType[] {
			new MonsterType { name = "human" },
			new MonsterType { name = "gnome" },
			new MonsterType { name = "gnome lord" },
			new MonsterType { name = "dwarf" },
			new MonsterType { name = "jackal" },
			new MonsterType { name = "newt" },
			new MonsterType { name = "shopkeeper" },
		};
		dungeon.itemTypes = new ItemType[] {
			ItemTypeOf("dagger", ItemCategory.Weapon),
			ItemTypeOf("pick-axe", ItemCategory.Weapon),
			ItemTypeOf("bow", ItemCategory.Weapon),
			ItemTypeOf("arrow", ItemCategory.Weapon),
			ItemTypeOf("leather armor", ItemCategory.Suit),
			ItemTypeOf("helmet", ItemCategory.Helm),
			ItemTypeOf("small shield", ItemCategory.Shield),
			ItemTypeOf("amulet of life saving", ItemCategory.Amulet),
			ItemTypeOf("water", ItemCategory.Potion),
			ItemTypeOf("scroll of identify", ItemCategory.Scroll),
			ItemTypeOf("wand of striking", ItemCategory.Wand),
			ItemTypeOf("apple", ItemCategory.Food),
			ItemTypeOf("chest", ItemCategory.Container),
			ItemTypeOf("gold piece", ItemCategory.Coin),
		};
		dungeon.itemTypes[4].mainMaterial = ItemMaterialType.Leather;
		dungeon.classes = new PlayerClass[] { new PlayerClass { monsterType = "human" } };

		var uiObject = new GameObject("UI");
		var ui = uiObject.AddComponent<UI>();
		if (ui.input == null) ui.input = new GameInput();
		uiObject.AddComponent<Minimap>();

		// Prefabs: kept under an inactive object, as assets are outside the scene.
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);

		rooms = new Room[0];
		for (int i = 0; i < 4; i++) AddRoom();

		var shop = Wall<Shop>(rooms[1], "Shop");
		shop.sell = new ItemCategory[0];
		shop.sellItemTypes = new string[] { "dagger", "apple", "water" };
		shop.sellCountDice = "4";
		shop.forbiddenToBuyOrSell = new string[0];
		shop.alsoNotGenerated = new string[0];
		shop.services = new Shop.ShopService[] { Shop.ShopService.WeaponAppraisal, Shop.ShopService.Protection };
		shop.shopKeeperExtraInventory = new InventorySpec[0];
		shop.chestType = "chest";
		shop.fallbackStockToChest = true;
		shop.shopKeeperStartPosition = new Vector3(1.5f, 0, 0);
		for (int i = 0; i < 3; i++) {
			var place = new GameObject("Place " + i).AddComponent<ShopItemPlace>();
			place.transform.parent = shop.transform;
			place.transform.position = shop.transform.position + new Vector3(i - 1, 0, 0.5f);
			place.itemTypeNames = new string[0];
		}

		var spawning = Wall<SpawningWall>(rooms[2], "Hole");
		spawning.label = "hole";
		spawning.interactQuestion = "Look into the hole?";
		spawning.interactAnswer = "Look";
		spawning.spawns = new CreatureSpawn[] {
			new CreatureSpawn { creature = "jackal", depth = 0, count = 2, max = 4, addInventory = new InventorySpec[0] },
		};
		spawning.spawnPoint = spawning.transform;
		spawning.spawnRate = 1;
		spawning.firstSpawnMessage = "%c {comes|come} out of the hole!";
		spawning.noSpawnUnlessFriends = new string[0];
		spawning.unkinematicWhenSpawned = new Rigidbody[0];
		spawning.loot = new InventorySpec[] { new InventorySpec { items = "apple", chance = 1 } };
		spawning.interactMessage = "The hole is empty.";

		var trap = new GameObject("Dart trap").AddComponent<Trap>();
		trap.transform.parent = prefabs.transform;
		trap.label = "dart trap";
		trap.activations = 3;
		trap.damage = "1d3";
		var trapWall = Wall<TrapWall>(rooms[3], "Trap");
		trapWall.traps = new TrapSpec[] { new TrapSpec { trap = trap, depthMin = 0, depthMax = 100 } };

		var player = dungeon.GenerateCreature(new Vector3(2, 0, 0), Dungeon.MonsterTypeNamed("human"), dungeon.rnd, true, false, true);
		player.gameObject.name = "Player";
		player.gameObject.layer = 10;
		player.gameObject.AddComponent<Player>();

		foreach (var r in rooms) r.gameObject.SetActive(true);
		Host.Frame();
		return dungeon;
	}

	/// <summary>A creature of that type, awake, at x from the room's left end.</summary>
	public static Creature Monster(string type, Room room, float x)
	{
		var pos = room.transform.position + new Vector3(x, 0, 0);
		return Dungeon.instance.GenerateCreature(pos, Dungeon.MonsterTypeNamed(type), Dungeon.instance.rnd, true, false, true);
	}

	/// <summary>An item of that type and count, made and put in c's inventory.</summary>
	public static Item Give(Creature c, string type, int count)
	{
		var it = Dungeon.ItemTypeNamed(type, c.rnd).Generate(c.transform.position, Quaternion.identity, c.CurrentRoom());
		it.count = count;
		c.AddToInventory(it);
		return it;
	}

	/// <summary>
	/// A new room at the end of the row, still inactive: add its walls, then SetActive(true) starts
	/// them.
	/// </summary>
	public static Room AddRoom()
	{
		int i = rooms.Length;
		var go = new GameObject("Room " + i);
		go.SetActive(false);
		go.transform.position = new Vector3(10 * i, 0, 0);
		var room = go.AddComponent<Room>();
		room.depth = 1;
		room.rnd = new RandomStream(100 + i);
		room.crnd = new RandomStream(200 + i);
		Array.Resize(ref rooms, i + 1);
		rooms[i] = room;
		Dungeon.instance.rooms = rooms;
		return room;
	}

	/// <summary>A special wall of type T in the room, centred on its middle, with a map type.</summary>
	public static T Wall<T>(Room room, string label) where T : SpecialWalls
	{
		var go = new GameObject(label);
		go.transform.parent = room.transform;
		go.transform.position = room.transform.position + new Vector3(room.width / 2, 0, 0);
		var wall = go.AddComponent<T>();
		wall.type = new SpecialWallType { mapLabel = label };
		return wall;
	}

	static ItemType ItemTypeOf(string name, ItemCategory category)
	{
		return new ItemType { identifiedName = name, category = category };
	}
}
