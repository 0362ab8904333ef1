using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level: its monster and item types, its rooms in a row along x, the branches and the shared
/// tables. One instance (Dungeon.instance), set on Awake.
/// </summary>
public class Dungeon : MonoBehaviour
{
	public static Dungeon instance;

	// Tables indexed by an enum: by Skill, by ItemCategory, and by talent level (0 to 3).
	public static string[] skillLabel = EnumTable<Skill, string>(s => s == Skill.None ? "a blow" : s.ToString().ToLower());
	public static bool[] categoryScaleWhenEquipped = EnumTable<ItemCategory, bool>(c =>
			c == ItemCategory.Helm || c == ItemCategory.Cloak || c == ItemCategory.Boots || c == ItemCategory.Gauntlets
			|| c == ItemCategory.Suit || c == ItemCategory.Robe || c == ItemCategory.Clothes);
	public static Vector3[] categoryShopFormRotation = EnumTable<ItemCategory, Vector3>(c =>
			c == ItemCategory.Weapon ? new Vector3(90, 0, 0) : Vector3.zero);
	public static float[] commerceServicePriceMultiplier = { 1f, 0.9f, 0.8f, 0.7f };
	// Commerce narrows the keeper's margin; at the top level buying and selling prices meet.
	public static float[] commerceMarginMultiplier = { 1f, 0.75f, 0.5f, 0f };

	public MonsterType[] monsterTypes = new MonsterType[0];
	public ItemType[] itemTypes = new ItemType[0];
	public PlayerClass[] classes = new PlayerClass[0];
	public Room[] rooms = new Room[0];
	public BranchInfo[] branches;
	public GnomishMines gnomishMines = new GnomishMines();
	// What carries a thrown item (Item.DoAction "Throw"), on an object of the scene.
	public RangedAttack throwAttack;
	// A trap index to build in every trap wall instead of a random allowed one; -1 when unset.
	public int debugTrapIndex = -1;
	public RandomStream rnd = new RandomStream(1);
	// The saved game this level was loaded from, or null for a new one.
	public TextTree saved;
	// The saved game kept in PlayerPrefs, loaded or not, which the menu offers to continue; null for none.
	public TextTree savedGame;

	static T[] EnumTable<E, T>(Func<E, T> f)
	{
		var values = (E[])Enum.GetValues(typeof(E));
		var table = new T[values.Length];
		foreach (var e in values) table[Convert.ToInt32(e)] = f(e);
		return table;
	}

	public virtual void Awake()
	{
		instance = this;
		if (branches == null) {
			branches = new BranchInfo[Enum.GetValues(typeof(Branch)).Length];
			for (int i = 0; i < branches.Length; i++) branches[i] = new BranchInfo();
		}
		if (PlayerPrefs.HasKey("save")) savedGame = TextTree.Parse(PlayerPrefs.GetString("save"));
		// Loaded only where the menu's Continue would load it: a game that needs the full version is
		// kept for it, and the level starts afresh.
		if (savedGame != null && (savedGame.Subtree("game").GetInt("depth") < Player.demoEndDepth || (UI.instance && UI.instance.LoggedIn())))
			saved = savedGame;
		if (saved != null)
			for (int i = 0; i < branches.Length; i++) branches[i].ruledByPlayer = saved.Subtree("branches").GetBoolean(i.ToString());
	}

	/// <summary>
	/// Keeps the player, the branches, each room's walls and interactives and what they refer to,
	/// then the living creatures and the items in each room that nothing else kept, in PlayerPrefs.
	/// </summary>
	public virtual void Save()
	{
		// A dead player's game is over: none is kept.
		if (Player.creature.IsDead()) {
			DeleteSave();
			return;
		}
		var t = new TextTree();
		TextTree.written.Clear();
		t.Add("player", Player.creature);
		var b = t.Add("branches");
		for (int i = 0; i < branches.Length; i++) b.Add(i.ToString(), branches[i].ruledByPlayer);
		for (int i = 0; i < rooms.Length; i++) {
			var r = t.Add(i.ToString());
			var walls = rooms[i].walls;
			for (int j = 0; j < walls.Length; j++) walls[j].SerializeTo(r.Add(j.ToString()));
			var interactives = rooms[i].GetComponentsInChildren<Interactive>(true);
			for (int j = 0; j < interactives.Length; j++) interactives[j].SerializeTo(r.Add("i" + j));
		}
		for (int i = 0; i < rooms.Length; i++) {
			var r = t.Subtree(i.ToString());
			var room = rooms[i];
			int k = 0;
			foreach (var c in Creature.AllInRange(room.transform.position, float.MaxValue, x => x.IsAlive() && x.CurrentRoom() == room && !TextTree.written.Contains(x)))
				r.Add("c" + k++, c);
			k = 0;
			foreach (var it in room.GetComponentsInChildren<Item>(true))
				if (it.transform.parent == room.transform && !TextTree.written.Contains(it)) r.Add("it" + k++, it);
		}
		// The menu's saved-game button shows this GameInfo.
		var game = t.Add("game");
		game.Add("name", Player.creature.characterName);
		game.Add("depth", Player.creature.CurrentRoom().depth);
		PlayerPrefs.SetString("save", t.ToString());
		PlayerPrefs.Save();
	}

	/// <summary>The saved game is deleted, and the menu offers it no more.</summary>
	public void DeleteSave()
	{
		PlayerPrefs.DeleteKey("save");
		PlayerPrefs.Save();
		savedGame = null;
	}

	public static MonsterType MonsterTypeNamed(string name)
	{
		foreach (var mt in instance.monsterTypes)
			if (mt.name == name) return mt;
		return null;
	}

	/// <summary>Every item type with that identified name, or null when there is none.</summary>
	public static ItemType[] ItemTypesNamed(string name)
	{
		var found = new List<ItemType>();
		foreach (var it in instance.itemTypes)
			if (it.identifiedName == name) found.Add(it);
		return found.Count > 0 ? found.ToArray() : null;
	}

	/// <summary>One of the item types with that name, picked with rnd; null when there is none.</summary>
	public static ItemType ItemTypeNamed(string name, RandomStream rnd)
	{
		var types = ItemTypesNamed(name);
		if (types == null) return null;
		return types.Length == 1 || rnd == null ? types[0] : rnd.Next(types);
	}

	public static string ItemMaterialTypeName(ItemMaterialType mat)
	{
		return mat.ToString().ToLower();
	}

	public static BranchInfo BranchInfoFor(Branch branch)
	{
		return instance.branches[(int)branch];
	}

	public virtual Room RoomAt(Vector3 pos)
	{
		foreach (var r in rooms)
			if (r && r.Contains(pos)) return r;
		return null;
	}

	public float FloorY(Room room)
	{
		return room.transform.position.y;
	}

	public Creature GenerateMonster(Vector3 pos, MonsterType mt, bool withInventory = true)
	{
		return GenerateCreature(pos, mt, rnd, withInventory, false, true);
	}

	/// <summary>A monster at a random place along the room's floor.</summary>
	public Creature GenerateMonster(Room room, MonsterType mt)
	{
		var pos = room.transform.position + new Vector3(room.width * (0.1f + 0.8f * rnd.NextSingle()), 0, 0);
		return GenerateMonster(pos, mt);
	}

	/// <summary>
	/// Makes a creature of the type at pos: with or without its inventory, asleep or awake, and
	/// with y put on the floor of the room at pos when onFloor; it acts by its MonsterAI.
	/// </summary>
	public Creature GenerateCreature(Vector3 pos, MonsterType mt, RandomStream rnd, bool withInventory, bool asleep, bool onFloor)
	{
		var room = RoomAt(pos);
		if (onFloor && room) pos.y = FloorY(room);
		var c = mt.Generate(pos, rnd, withInventory);
		if (c) c.sleep.Set(asleep);
		if (c) c.gameObject.AddComponent<MonsterAI>();
		return c;
	}

	/// <summary>
	/// Moves the creature to a place inside the rooms; hit when the place is outside them, or away
	/// from a creature it is stuck to or held by, and the creature stays. The walls of its room
	/// then get OnMonsterMoving, and entering another wall clears the creature's wall trigger state.
	/// </summary>
	public MoveResult TryMoveCreatureAt(Vector3 from, Vector3 to, Creature c)
	{
		MoveResult result;
		var room = RoomAt(to);
		result.hit = room == null;
		if (result.hit) return result;
		// A creature stuck to another, or held by one, cannot move away from it.
		foreach (var o in Creature.AllInRange(from, float.MaxValue, o => o.Stuck() && (o == c || o.stuckTo == c))) {
			var p = (o == c ? o.stuckTo : o).transform.position;
			result.hit = (to - p).sqrMagnitude > (from - p).sqrMagnitude;
			if (result.hit) return result;
		}
		var fromRoom = RoomAt(from);
		var fromWall = fromRoom ? fromRoom.SpecialWallsAt(from) : null;
		c.transform.position = to;
		if (room.SpecialWallsAt(to) != fromWall) c.specialWallTriggerState = 0;
		foreach (var w in room.walls) w.OnMonsterMoving(c);
		return result;
	}
}
