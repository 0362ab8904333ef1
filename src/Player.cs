using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
	public static Creature creature;
	// Set by a wall's interaction that did something; the player's turn then takes time.
	public static bool didInteract;
	// Games this deep need the full version.
	public static int demoEndDepth = 5;
	// The player senses traps (from an item or an intrinsic); see DetectsTraps.
	public static bool detectTraps;
	public static Talent gastronomy = new Talent();
	public static Talent commerce = new Talent();
	public static Talent larceny = new Talent();
	public static AchievementProgress achieve = new AchievementProgress();
	/// <summary>The player sees itself; others when not blind, they are visible (or it sees invisible) and in a room it sees.</summary>
	public static bool CanSee(Creature c)
	{
		if (!c || !creature) return false;
		if (c == creature) return true;
		if (!c.gameObject.activeInHierarchy || (c.invisibility.On() && !creature.seeInvisible.On())) return false;
		return CanSee(c.CurrentRoom());
	}
	/// <summary>A carried item when its owner is seen; one on the floor when its room is.</summary>
	public static bool CanSee(Item it)
	{
		if (!it) return false;
		if (it.owner) return CanSee(it.owner);
		return Dungeon.instance && CanSee(Dungeon.instance.RoomAt(it.transform.position));
	}
	/// <summary>The player's room and those seen from it along the row, when not blind.</summary>
	public static bool CanSee(Room r)
	{
		if (!r || !creature || creature.blindness.On()) return false;
		var here = creature.CurrentRoom();
		return here && here.IsVisiblyXConnectedTo(r);
	}
	public static bool DetectsTraps() { return detectTraps && creature && !creature.blindness.On(); }
	/// <summary>A dialog titled with the item used: it gives only a strange feeling.</summary>
	public static void NothingHappens(Item it)
	{
		if (it) UI.DoMessage(it.LabelX(), "You have a strange feeling for a moment, then it passes.");
		else QuickNothingHappens();
	}
	public static void QuickNothingHappens() { UI.DoQuickMessage("Nothing happens."); }
	/// <summary>The player chooses one of c's items and takes it.</summary>
	public static void DoStealFrom(Creature c)
	{
		IEnumerator Choose()
		{
			UI.inventorySelectedItem = null;
			yield return UI.DoInventorySelectOneFiltered(c.inventory, "Steal", it => true);
			var item = UI.inventorySelectedItem;
			if (!item || item.owner != c) yield break;
			UI.DoQuickMessage(creature.I(c.IsDead() ? "take" : "steal") + " " + c.My() + " " + item.LabelX() + ".");
			item.RemoveFromInventories();
			creature.AddToInventory(item);
		}
		creature.StartCoroutine(Choose());
	}
	/// <summary>
	/// The item keys: quaff (when no wall at hand is quaffable), read, eat, zap and throw choose an
	/// item with that action; inventory and equip choose an item, then one of its actions; pick up.
	/// </summary>
	void ItemKeys(GameInput input)
	{
		string act = input.quaff.Down() && !(wall && wall.Quaffable()) ? "Quaff" : input.read.Down() ? "Read"
			: input.eat.Down() ? "Eat" : input.zap.Down() ? "Zap" : input.thro.Down() ? "Throw" : null;
		if (act != null) StartCoroutine(ChooseItem(act, it => Array.IndexOf(it.GetValidInventoryActions(true), act) >= 0, act));
		else if (input.inventory.Down()) StartCoroutine(ChooseItem("Use", null, null));
		else if (input.equip.Down()) StartCoroutine(ChooseItem("Equip", it => it is Equipment, null));
		else if (input.pickUp.Down()) PickUp();
	}

	IEnumerator ChooseItem(string title, Func<Item, bool> filter, string action)
	{
		var y = UI.DoInventorySelectOneFiltered(creature.inventory, title, filter);
		if (y == null) {
			UI.DoQuickMessage("You have nothing to " + title.ToLower() + ".");
			yield break;
		}
		yield return y;
		var it = UI.inventorySelectedItem;
		if (!it) yield break;
		if (action == null) {
			var actions = it.GetValidInventoryActions(true);
			yield return UI.DoList(actions, null, UI.Capitalize(it.LabelX()), it.SecondLineDetails());
			if (UI.messageAnswer < 0 || UI.messageAnswer >= actions.Length) yield break;
			action = actions[UI.messageAnswer];
		}
		it.DoAction(action);
	}

	/// <summary>The items lying within reach (1) are picked up; a shop's goods stay the shop's, unpaid.</summary>
	void PickUp()
	{
		var near = Inventory.FilteredInRange(creature.transform.position, 1, null).items;
		foreach (var it in near) {
			creature.AddToInventory(it);
			UI.DoQuickMessage("You pick up " + it.LabelA() + ".");
		}
		if (near.Length > 0) creature.UseTime(1);
		else UI.DoQuickMessage("There is nothing here to pick up.");
	}

	/// <summary>Trading with a shop's keeper: buying flagged goods, selling, or its services.</summary>
	public static IEnumerator DoShop(Shop shop)
	{
		if (!shop.ShopKeeperPresent()) {
			UI.DoQuickMessage("There is nobody here to serve you.");
			yield break;
		}
		var choices = shop.services != null && shop.services.Length > 0 ? new[] { "Buy", "Sell", "Services" } : new[] { "Buy", "Sell" };
		yield return UI.DoList(choices, null, shop.shopKeeper.characterName, "\"What would you like?\"");
		int choice = UI.messageAnswer;
		if (choice == 1) yield return SellToShop(shop);
		else if (choice == 2) yield return shop.DoServices();
		if (choice != 0) yield break;
		var goods = shop.GetInventory();
		var y = UI.DoInventorySelectMultipleFiltered(goods, shop.description, "Buy", null);
		if (y == null) {
			UI.DoQuickMessage("\"I have nothing left to sell.\"");
			yield break;
		}
		UI.inventoryShop = shop;
		UI.inventoryShopMode = ShopMode.Buy;
		yield return y;
		if (!Array.Exists(goods.flags, n => n > 0)) yield break;
		didInteract = true;
		shop.SellFlagged(goods);
	}
	/// <summary>Asks the wall's question, if it has one, and on the answer does its result.</summary>
	public static IEnumerator DoSpawningWall(SpawningWall wall)
	{
		if (!string.IsNullOrEmpty(wall.interactQuestion)) {
			yield return UI.DoModalDialog(UI.Capitalize(wall.label), wall.interactQuestion, new[] { "Leave", wall.interactAnswer });
			if (UI.messageAnswer != 1) yield break;
		}
		wall.DoInteractResult();
	}
	/// <summary>The player flags what the shop will buy (its own goods too: returning them) and is paid.</summary>
	public static IEnumerator SellToShop(Shop shop)
	{
		var y = UI.DoInventorySelectMultipleFiltered(creature.inventory, shop.description, "Sell", shop.WillBuy);
		if (y == null) {
			UI.DoQuickMessage("\"I would not buy anything of yours.\"");
			yield break;
		}
		UI.inventoryShop = shop;
		UI.inventoryShopMode = ShopMode.Sell;
		yield return y;
		if (!Array.Exists(creature.inventory.flags, n => n > 0)) yield break;
		didInteract = true;
		shop.BuyFlagged();
	}

	// The Player component on the player's creature: the game clock, walking, entering and
	// leaving rooms and walls, interacting and quaffing.
	public float walkSpeed = 5;
	Room room;
	SpecialWalls wall;

	public virtual void Awake()
	{
		creature = GetComponent<Creature>();
		// The player acts by the keys, not by a MonsterAI.
		Destroy(GetComponent<MonsterAI>());
		// A loaded game gives the player back as saved, in the room and wall he had entered.
		if (Dungeon.instance && Dungeon.instance.saved != null) {
			Dungeon.instance.saved.GetCreature("player", creature);
			room = creature.CurrentRoom();
			wall = room ? room.SpecialWallsAt(creature.transform.position) : null;
		}
		detectTraps = false;
		didInteract = false;
	}

	public virtual void Update()
	{
		if (!creature || !creature.IsAlive() || !Dungeon.instance) return;
		// The game is paused while a dialog, list or inventory selection is open.
		var input = UI.instance ? UI.instance.input : null;
		bool free = UI.mode == UIMode.None && input != null;
		if (UI.mode == UIMode.None) creature.time += Time.deltaTime;
		if (free) {
			int dir = (input.moveRight.Pressed() ? 1 : 0) - (input.moveLeft.Pressed() ? 1 : 0);
			if (dir != 0) {
				var pos = creature.transform.position;
				creature.FaceDirection(new Vector3(dir, 0, 0));
				Dungeon.instance.TryMoveCreatureAt(pos, pos + new Vector3(dir * walkSpeed * Time.deltaTime, 0, 0), creature);
			}
			if (input.attack.Down()) Attack();
		}
		// Made to jump off (the train does so near its ride's end): one step along its facing, and what it
		// stood on no longer carries it.
		if (creature.controlJump) {
			creature.controlJump = false;
			creature.standingOnObject = null;
			var at = creature.transform.position;
			Dungeon.instance.TryMoveCreatureAt(at, at + creature.facing * walkSpeed * Time.deltaTime, creature);
		}
		UpdateRoomAndWall();
		if (free) ItemKeys(input);
		if (free && input.interact.Down()) {
			if (wall) StartCoroutine(InteractWith(wall));
			else {
				var it = Interactive.InRangeOf(creature);
				if (it && it.Interact(creature)) creature.UseTime(1);
			}
		}
		if (free && input.quaff.Down() && wall && wall.Quaffable()) {
			wall.QuaffBy(creature);
			creature.UseTime(1);
		}
	}

	/// <summary>The equipped weapon's attack on the nearest living creature ahead within its range.</summary>
	public virtual void Attack()
	{
		var weapon = creature.FirstEquipped(ItemCategory.Weapon);
		if (!weapon) return;
		var a = weapon.type.weaponAttack;
		var ahead = DirectionalAttack.Ahead(creature, a.range);
		if (ahead.Length == 0) return;
		ahead[0].BeAttacked(a, creature, weapon, null);
		creature.UseTime(a.duration);
	}

	/// <summary>
	/// Leaving a wall starts its PlayerExit; leaving a room sends PlayerExitRoom to its walls and
	/// entering one PlayerEnterRoom; then the wall entered gets PlayerEnter.
	/// </summary>
	public virtual void UpdateRoomAndWall()
	{
		var pos = creature.transform.position;
		var newRoom = Dungeon.instance.RoomAt(pos);
		var newWall = newRoom ? newRoom.SpecialWallsAt(pos) : null;
		var oldWall = wall;
		if (newWall != oldWall && oldWall) StartCoroutine(oldWall.PlayerExit());
		if (newRoom != room) {
			if (room)
				foreach (var w in room.walls) w.PlayerExitRoom();
			room = newRoom;
			if (room)
				foreach (var w in room.walls) w.PlayerEnterRoom();
		}
		wall = newWall;
		if (newWall != oldWall && newWall) newWall.PlayerEnter();
	}

	IEnumerator InteractWith(SpecialWalls w)
	{
		didInteract = false;
		yield return w.Interact();
		if (didInteract) creature.UseTime(1);
	}
}
