using System;
using UnityEngine;

/// <summary>
/// Unity's part for the start and the tests: builds one dungeon level in code, the objects and
/// field values a scene file would hold. The rooms lie in a row along x, room i from x = 10*i to
/// 10*i+10: room 0 the start (the player at x 2), room 1 a shop, room 2 a spawning wall, room 3 a
/// trap wall, room 4 a throne (its seat at x 46, z 3), room 5 the mine face (the valve at x 53,
/// the generators and a lamp), room 6 the mine train, room 7 a passage, room 8 the train's exit.
/// Each wall is 4 wide around x = 10*i+5.
/// </summary>
public static class Level
{
	public static Room[] rooms;
	public static Throne throne;
	public static TrainController train;
	public static ValveTap valve;
	public static VoltageGenerator generator;
	public static VoltageGeneratorAnimated drive;
	public static GameObject lamp;

	/// <summary>Builds the level; with keepPrefs a saved game in PlayerPrefs is loaded.</summary>
	public static Dungeon Build(bool keepPrefs = false)
	{
		if (keepPrefs) Host.ResetKeepPrefs();
		else Host.Reset();
		// The UI first: the dungeon asks it whether the player is signed in when it loads the save.
		var uiObject = new GameObject("UI");
		var ui = uiObject.AddComponent<UI>();
		ui.skin = new GUISkin();
		// Spent features (a sprung-out trap, a looted hole) are grey on the map.
		ui.unimportantMapIconColor = new Color(0.5f, 0.5f, 0.5f);
		uiObject.AddComponent<Minimap>();
		MenuObjects(ui);
		var dungeon = new GameObject("Dungeon").AddComponent<Dungeon>();
		dungeon.monsterTypes = new MonsterType[] {
			new MonsterType { name = "human", hpDice = "2d8+20" },
			new MonsterType { name = "gnome" },
			new MonsterType { name = "gnome lord" },
			new MonsterType { name = "dwarf" },
			new MonsterType { name = "jackal", hpDice = "1d4" },
			new MonsterType { name = "newt" },
			new MonsterType { name = "shopkeeper" },
		};
		dungeon.itemTypes = new ItemType[] {
			ItemTypeOf("dagger", ItemCategory.Weapon, 4, 10),
			ItemTypeOf("pickaxe", ItemCategory.Weapon, 50, 100),
			ItemTypeOf("bow", ItemCategory.Weapon, 60, 30),
			ItemTypeOf("arrow", ItemCategory.Weapon, 2, 1),
			ItemTypeOf("leather armor", ItemCategory.Suit, 5, 150),
			ItemTypeOf("helmet", ItemCategory.Helm, 10, 30),
			ItemTypeOf("small shield", ItemCategory.Shield, 3, 30),
			ItemTypeOf("amulet of life saving", ItemCategory.Amulet, 150, 20),
			ItemTypeOf("water", ItemCategory.Potion, 100, 20),
			ItemTypeOf("scroll of identify", ItemCategory.Scroll, 20, 5),
			ItemTypeOf("wand of striking", ItemCategory.Wand, 150, 7),
			ItemTypeOf("apple", ItemCategory.Food, 7, 2),
			ItemTypeOf("chest", ItemCategory.Container, 16, 350),
			ItemTypeOf("gold piece", ItemCategory.Coin, 1, 0.01f),
			ItemTypeOf("shield", ItemCategory.Shield, 0, 50),
			ItemTypeOf("pie", ItemCategory.Food, 20, 5),
			ItemTypeOf("ring(s) of protection", ItemCategory.Ring, 100, 3),
			new ItemType { identifiedName = "robe", category = ItemCategory.Robe, mainMaterial = ItemMaterialType.Cloth, cost = 50, weight = 15 },
		};
		// The monsters' attacks and the dagger's, with the objects holding their effects.
		var steal = new GameObject("Steal").AddComponent<Steal>();
		steal.preferences = new[] { ItemCategory.Weapon };
		steal.fleeTime = 10;
		Attacks("jackal", new GameObject("Bite").AddComponent<Poison>(), "1d2").duration = 2;
		Attacks("gnome lord", steal, "0");
		Attacks("shopkeeper", new GameObject("Grab").AddComponent<Sticky>(), "1d2");
		Attacks("dwarf", new GameObject("Explode").AddComponent<Suicide>(), "2d4");
		var dagger = dungeon.itemTypes[0];
		dagger.skillRequired = Skill.Dagger;
		dagger.weaponAttack = new Attack { effect = new GameObject("Stab").AddComponent<SkillBasedDamage>().gameObject, damageDice = "1d4", duration = 1, range = 1.5f };
		// The achievement shield's model: its "Visual" child shows the achievement's icon.
		var shield = new GameObject("achievement shield");
		shield.SetActive(false);
		shield.AddComponent<AchievementShield>();
		var visual = new GameObject("Visual");
		visual.transform.parent = shield.transform;
		visual.AddComponent<Renderer>().material = new Material();
		dungeon.itemTypes[14].prefab = shield;
		dungeon.itemTypes[4].mainMaterial = ItemMaterialType.Leather;
		dungeon.itemTypes[5].mainMaterial = ItemMaterialType.Iron;
		dungeon.classes = new PlayerClass[] { new PlayerClass { monsterType = "human" } };

		// Prefabs: kept under an inactive object, as assets are outside the scene.
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);

		rooms = new Room[0];
		for (int i = 0; i < 4; i++) AddRoom();

		var shop = Wall<Shop>(rooms[1], "Shop");
		shop.sell = new[] { ItemCategory.Wand, ItemCategory.Suit };
		shop.sellItemTypes = new string[] { "dagger", "apple", "water" };
		shop.sellCountDice = "4";
		shop.forbiddenToBuyOrSell = new string[0];
		shop.alsoNotGenerated = new string[0];
		shop.services = (Shop.ShopService[])Enum.GetValues(typeof(Shop.ShopService));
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

		// Room 4: a throne, its ruler asleep on the raised seat (a gnome lord, so the train's driver
		// is the level's one gnome).
		throne = Wall<Throne>(AddRoom(), "Throne");
		throne.monsterType = "gnome lord";
		throne.monsterName = "Grumble";
		throne.spawnPoint = Part(throne.transform, "Seat", new Vector3(46, 0, 3)).transform;
		throne.destroyOnClaim = new[] { Part(throne.transform, "Banner", new Vector3(45, 3, 4)) };

		// Room 5: the mine face (the train guarantees its pickaxe), the mine shaft's valve, two
		// generators and a lamp that leaves the room when it wakes.
		var mine = AddRoom();
		mine.gameObject.name = "MineFace";
		var pick = new InventorySpec { items = "pickaxe", chance = 0.1f };
		mine.extras = new[] { new RoomExtra { initialItems = new InventorySpecList { items = new[] { pick } } } };
		var valveObject = Part(mine.transform, "Valve", new Vector3(53, 1, 0));
		valveObject.AddComponent<Renderer>();
		valve = valveObject.AddComponent<ValveTap>();
		valve.onParticles = valve.offParticles = new ParticleSystem[0];
		valve.onObject = new[] { Part(valveObject.transform, "Steam", new Vector3(53, 2, 0)) };
		valve.offObject = new[] { Part(valveObject.transform, "Still", new Vector3(53, 2, 0)) };
		var rotor = Part(mine.transform, "Rotor", new Vector3(56, 1, 1)).AddComponent<Rigidbody>();
		generator = rotor.gameObject.AddComponent<VoltageGenerator>();
		generator.rotor = rotor;
		generator.voltsPerAngularVelocity = 2;
		var wheel = Part(mine.transform, "Wheel", new Vector3(58, 1, 1)).AddComponent<Animation>();
		wheel.clip = new AnimationClip { name = "spin" };
		drive = wheel.gameObject.AddComponent<VoltageGeneratorAnimated>();
		drive.driveFrom = wheel;
		valve.clickToToggle = wheel;
		lamp = Part(mine.transform, "Lamp", new Vector3(55, 3, 0));
		lamp.AddComponent<UnparentFromRoom>();

		// Rooms 6 to 8: the mine train, a passage, and the exit at the track's far end. The tunnels
		// and track are blank placeholders for the train's resources: the train with its clips,
		// the driver's seat and the cabin's killer collider.
		var left = Part(prefabs.transform, "LeftTunnel", Vector3.zero);
		var anim = Part(Part(left.transform, "TrainController", Vector3.zero).transform, "Train", Vector3.zero).AddComponent<Animation>();
		// The travel clip: out of the left tunnel, then from the track's end into the exit's room by
		// time 1.4, where the controller puts the rider off, and slowly on into the right tunnel.
		var travel = new AnimationClip();
		travel.SetCurve("", typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0), new Keyframe(1.4f, 10), new Keyframe(2, 12)));
		anim.AddClip(travel, "TrainTravel");
		anim.AddClip(new AnimationClip(), "WheelsTurn");
		var cabin = Part(anim.transform, "CabinBase", Vector3.zero);
		// The cabin's floor, on a wall layer as floors are, for what stands in it.
		cabin.layer = 8;
		var floor = cabin.AddComponent<BoxCollider>();
		floor.center = new Vector3(0, -0.25f, 0);
		floor.size = new Vector3(4, 0.5f, 2);
		Part(cabin.transform, "DriverPosition", new Vector3(1, 0.5f, 0));
		Part(cabin.transform, "KillerCollider", Vector3.zero).AddComponent<KillerCollider>().monsterKillBox = new Vector3(2, 1, 1);
		// The train starts hidden, as the controller's Advance shows it: its killer collider starts only
		// after the controller has excluded the driver, who is at his seat already in a loaded game.
		anim.gameObject.SetActive(false);
		Host.PlaceResource("Gnomish/Train/LeftTunnel", left);
		Host.PlaceResource("Gnomish/Train/RightTunnel", Part(prefabs.transform, "RightTunnel", Vector3.zero));
		Host.PlaceResource("Gnomish/Train/Track", Part(prefabs.transform, "Track", Vector3.zero));
		train = Wall<TrainController>(AddRoom(), "Train");
		train.leftTunnelResource = "Gnomish/Train/LeftTunnel";
		train.rightTunnelResource = "Gnomish/Train/RightTunnel";
		train.extraTrackResource = "Gnomish/Train/Track";
		train.driverInventory = new InventorySpec[0];
		AddRoom().isPassage = true;
		Wall<TrainExit>(AddRoom(), "Exit");
		ItemEffects(dungeon);

		var player = dungeon.GenerateCreature(new Vector3(2, 0, 0), Dungeon.MonsterTypeNamed("human"), dungeon.rnd, true, false, true);
		player.gameObject.name = "Player";
		player.characterName = "Ann";
		// Basic in the dagger's skill, as a character class would give.
		player.skills[(int)Skill.Dagger] = SkillLevel.Basic;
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

	/// <summary>
	/// What the scene holds for the menu: the controller icons, the help pages and their images, an
	/// object shown only off touch devices and one hidden where the game is sold through Desura, and
	/// the store's products and page. The UI is built for a touch device: the store lists the products.
	/// </summary>
	static void MenuObjects(UI ui)
	{
		UI.mobile = true;
		UI.supplier = "Google Play";
		var iconsObject = new GameObject("GeneratedIcons");
		iconsObject.SetActive(false);
		var icons = new System.Collections.Generic.List<Texture2D>();
		for (int i = 0; i < 20; i++) icons.Add(new Texture2D { name = "J" + i });
		for (int i = 1; i <= 10; i++) { icons.Add(new Texture2D { name = "+JA" + i }); icons.Add(new Texture2D { name = "-JA" + i }); }
		iconsObject.AddComponent<GeneratedIcons>().icons = icons.ToArray();
		iconsObject.SetActive(true);
		new GameObject("HelpTexts").AddComponent<HelpTexts>().helpTexts = new[] {
			new HelpText { page = "Keys", content = "<html><body><div class=\"content\">\n<h1>Keys</h1>\n<p>A and D walk, F interacts, Q drinks.<br>\nEscape shows the menu, M the map.</p></div></body></html>" },
			new HelpText { page = "Map", content = "<html><body><div class=\"content\">\n<h1>Map</h1>\n<p>The map names each room's feature:</p><img src=\"img/help/map.png\"></div></body></html>" },
		};
		new GameObject("HtmlImages").AddComponent<ResourcesObject>().objects = new UnityEngine.Object[] { new Texture2D { name = "map" } };
		new GameObject("Keyboard hints").AddComponent<IfMobile>();
		new GameObject("Store link").AddComponent<IfSupplier>();
		ui.cycleIcon = new Texture2D { name = "cycle" };
		ui.storeUrl = "https://example.com/store";
		ui.products = new[] {
			new ClassProductInfo { id = "class.wizard", classes = new[] { "wizard" }, icons = new Texture[] { new Texture2D { name = "wizard" }, new Texture2D { name = "staff" } }, label = "Wizard", description = "Casts spells", price = "$1.99" },
			new ClassProductInfo { id = "class.archer", classes = new[] { "archer" }, icons = new Texture[] { new Texture2D { name = "archer" }, new Texture2D { name = "bow" } }, label = "Archer", description = "Shoots from afar", price = "$1.99" },
		};
	}

	// The type's one attack: its effect and damage, a second of its time, reaching 1.2.
	static Attack Attacks(string type, EffectFunctions effect, string damage)
	{
		var a = new Attack { effect = effect.gameObject, damageDice = damage, duration = 1, range = 1.2f };
		Dungeon.MonsterTypeNamed(type).attacks = new[] { a };
		return a;
	}

	/// <summary>
	/// The effects that the item types' prefabs hold, more types to hold the rest, the throw attack;
	/// one of each such item lies on the first room's floor at x 4.75 with a dagger to wield, and three
	/// suits at x 9.6 to 9.8 (the wand of polymorph's recipe turns them into a dwarf, who explodes).
	/// For the shop's services, gold for the dearest, a ring, and a robe and a helmet too large lie
	/// at x 4.75 too. A loaded game has the floor items it saved.
	/// </summary>
	static void ItemEffects(Dungeon dungeon)
	{
		var types = new System.Collections.Generic.List<ItemType>(dungeon.itemTypes) {
			ItemTypeOf("mushroom", ItemCategory.Food, 5, 1),
			ItemTypeOf("scroll of remove curse", ItemCategory.Scroll, 80, 5),
			ItemTypeOf("scroll of teleportation", ItemCategory.Scroll, 100, 5),
			ItemTypeOf("potion of restore ability", ItemCategory.Potion, 100, 20),
			ItemTypeOf("wand of polymorph", ItemCategory.Wand, 200, 7),
			ItemTypeOf("wand of probing", ItemCategory.Wand, 150, 7),
			ItemTypeOf("unicorn horn", ItemCategory.Tool, 100, 20),
			ItemTypeOf("magic whistle", ItemCategory.Tool, 10, 3),
		};
		dungeon.itemTypes = types.ToArray();
		dungeon.throwAttack = Effect<RangedAttack>(e => e.rangeByWeight = 8);
		var zap = Effect<RangedAttack>();
		Use("water", Effect<Message>(e => e.messageYou = "This tastes like water.")).weaponAttack.effect = Effect<ThrownWater>().gameObject;
		Use("scroll of identify", Effect<NothingHappens>());
		Use("wand of striking", zap).weaponAttack = new Attack { damageDice = "2d6", range = 4 };
		Use("apple", Effect<Nutrition>()).useEffect.AddComponent<UseItemTime>();
		Use("mushroom", Effect<MushroomEffect>(e => e.negativeAttack = new Attack { damageDice = "1d6" }));
		Use("scroll of remove curse", Effect<RemoveCurse>());
		Use("scroll of teleportation", Effect<Teleport>());
		Use("potion of restore ability", Effect<RestoreStats>()).useEffect.AddComponent<RestoreLevel>();
		var recipe = new ItemPolymorphRecipe { creature = "dwarf", materials = new[] { new ItemPolymorphRecipe.Ingredient { material = ItemMaterialType.Leather } } };
		Use("wand of polymorph", zap).weaponAttack = new Attack { range = 4, effect = Effect<PolymorphTarget>(e => e.itemPolymorphRecipes = new[] { recipe }).gameObject };
		Use("wand of probing", zap).weaponAttack = new Attack { range = 4, effect = Effect<ShowAttributes>().gameObject };
		Use("unicorn horn", Effect<RemoveIntrinsic>(e => {
			e.sickness = e.blindness = e.hallucination = e.confusion = e.nothingHappensIfNothingHappens = true;
			e.extraMessageYou = "You feel better.";
		}));
		Use("magic whistle", Effect<TeleportTame>());
		if (dungeon.saved != null) return;
		foreach (var t in dungeon.itemTypes)
			if (t.useEffect || t.identifiedName == "leather armor" || t.category == ItemCategory.Amulet) {
				var it = t.Generate(new Vector3(4.75f, 0, 0), Quaternion.identity, rooms[0]);
				if (t.identifiedName == "water") {
					it.count = 2;
					it.buc = BUC.Blessed;
				} else if (t.identifiedName == "mushroom") it.enchantment = 1;
			}
		Dungeon.ItemTypeNamed("dagger", null).Generate(new Vector3(4.75f, 0, 0), Quaternion.identity, rooms[0]);
		for (int i = 0; i < 3; i++) Dungeon.ItemTypeNamed("leather armor", null).Generate(new Vector3(9.6f + i * 0.1f, 0, 0), Quaternion.identity, rooms[0]);
		var at = new Vector3(4.75f, 0, 0);
		Dungeon.ItemTypeNamed("gold piece", null).Generate(at, Quaternion.identity, rooms[0]).count = 6000;
		Dungeon.ItemTypeNamed("ring(s) of protection", null).Generate(at, Quaternion.identity, rooms[0]);
		foreach (var name in new[] { "robe", "helmet" })
			((Armour)Dungeon.ItemTypeNamed(name, null).Generate(at, Quaternion.identity, rooms[0])).size = ArmourSize.Large;
	}

	// The type named gets the effect's object as its use effect.
	static ItemType Use(string name, Component effect)
	{
		var t = Dungeon.ItemTypeNamed(name, null);
		t.useEffect = effect.gameObject;
		return t;
	}

	// An effect's object, as a prefab holds it: its fields are set before it wakes.
	static T Effect<T>(Action<T> set = null) where T : EffectFunctions
	{
		var go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		var e = go.AddComponent<T>();
		if (set != null) set(e);
		go.SetActive(true);
		return e;
	}

	static ItemType ItemTypeOf(string name, ItemCategory category, int cost, float weight)
	{
		return new ItemType { identifiedName = name, category = category, cost = cost, weight = weight };
	}

	// An object under parent, at pos in the world.
	static GameObject Part(Transform parent, string name, Vector3 pos)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = pos;
		return go;
	}
}
