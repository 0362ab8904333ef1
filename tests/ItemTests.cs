/*
 * Each test builds a fresh level and works on the player through Player.creature. It either calls
 * item methods directly or presses keys with Host.Frame and answers menus with RoomFeatureTests
 * helpers. The key-driven tests first run PickUpFloorItems; after that, inventory index 2 is the
 * water and index 3 the scroll. Time costs are checked by comparing P.time before and after an
 * action.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Items: armour, amulets, achievement shields and the item model, through the level.
public class ItemTests
{
	static Creature P { get { return Player.creature; } }
	static string LastMessage { get { return UI.messages[UI.messages.Count - 1]; } }

	[Fact]
	public void ArmourFitsScalesWeighsAndIsWornForHalfATurnOnlyWhenItFits()
	{
		Level.Build();
		var mt = P.monsterType;
		mt.armourSize = ArmourSize.Small;
		var type = Dungeon.ItemTypeNamed("leather armor", null);
		type.identifiedName = "suit of leather armor";
		type.weight = 150;
		// The suit is generated in room 0 at the player's position, and its size is then set to
		// Large.
		var a = (Armour)type.Generate(P.transform.position, Quaternion.identity, Level.rooms[0]);
		a.size = ArmourSize.Large;
		// The scale is read only after two frames.
		Host.Frame();
		Host.Frame();
		Assert.Equal(1.4f, a.transform.localScale.x, 3);
		P.AddToInventory(a);
		Assert.False(a.WillFit(mt));
		// The Large scale of 1.4 over the Small scale of 0.6 gives about 2.333.
		Assert.Equal(1.4f / 0.6f, a.RelativeScale(mt), 3);
		Assert.Equal("much too big", a.FitProblem(mt));
		Assert.Equal(1, a.RelativeCount(mt));
		double t = P.time;
		// A suit that does not fit is refused without costing time, and the fit problem is given
		// as the reason.
		Assert.False(a.DoAction("Wear", true));
		Assert.Equal(t, P.time);
		Assert.Equal("Your suit of leather armor is much too big.", LastMessage);

		// Resizing to Small takes the weight from 150 to 37.5, and the suit can then be worn.
		a.ResizeForCreature(mt);
		Assert.Equal(37.5f, a.Weight());
		t = P.time;
		Assert.True(a.DoAction("Wear", true));
		// Wearing costs 0.5 turns, and taking it off costs another 0.5.
		Assert.Equal(t + 0.5, P.time, 5);
		Assert.Equal("You wear your suit of leather armor.", LastMessage);
		Assert.Equal("small size, equipped", a.SecondLineDetails());
		// Once equipped, the only user action offered is Take off.
		Assert.Equal(new[] { "Take off" }, a.GetValidInventoryActions(true));
		Assert.True(a.DoAction("Take off", true));
		Assert.Equal(t + 1, P.time, 5);

		var amulet = Level.Give(P, "amulet of life saving", 1);
		amulet.type.identifiedName = "amulet(s) of life saving";
		// The amulet is merged into the suit: its "of life saving" joins the suit's labels, and
		// the amulet leaves the inventory.
		a.CompoundWith(amulet, 1);
		Assert.Equal("suit of leather armor of life saving", a.LabelX());
		Assert.Equal("a suit of life saving, leather armor", a.LabelA());
		Assert.DoesNotContain(amulet, P.inventory.items);
	}

	[Fact]
	public void AmuletWearAndTakeOffAreUserActionsThatCostTimeEquipAndUnequipAreFree()
	{
		Level.Build();
		var am = Level.Give(P, "amulet of life saving", 1);
		// With true only Wear is offered; with false, Equip is offered as well.
		Assert.Equal(new[] { "Throw", "Wear" }, am.GetValidInventoryActions(true));
		Assert.Equal(new[] { "Throw", "Wear", "Equip" }, am.GetValidInventoryActions(false));
		double t = P.time;
		Assert.True(am.DoAction("Wear", true));
		Assert.Equal(t + 0.5, P.time, 5);
		Assert.Equal(new[] { "Take off", "Unequip" }, am.GetValidInventoryActions(false));
		Assert.True(am.DoAction("Unequip", true));
		Assert.True(am.DoAction("Equip", true));
		// Unequip and Equip cost nothing, so the time still shows only the Wear.
		Assert.Equal(t + 0.5, P.time, 5);
		Assert.True(am.DoAction("Take off", true));
		Assert.Equal(t + 1, P.time, 5);
	}

	[Fact]
	public void AchievementShieldTakesItsTitleDescriptionAndIcon()
	{
		Level.Build();
		var type = Dungeon.ItemTypeNamed("shield", null);
		var icon = new Texture2D();
		// The icon is registered under the resource path that the shopper achievement below loads
		// its icon from.
		Host.PlaceResource("Achievements/shopper-2", icon);

		var s = (AchievementShield)type.Generate(Vector3.zero, Quaternion.identity, Level.rooms[0]);
		Assert.Equal("a shield", s.LabelA());
		// The second line uses the second form of "{bought|buy}".
		s.SetAchievement("shopper", 1, 2, "Big Spender", "You {bought|buy} a lot.");
		// Another shield's icon is its own.
		((AchievementShield)type.Generate(Vector3.zero, Quaternion.identity, Level.rooms[0])).SetAchievement("thief", 1, 1, "Thief", "");
		// Once set, the title appears as the shield's name.
		Assert.Equal("shield named Big Spender", s.LabelA());
		Assert.Equal("You buy a lot.", s.SecondLineDetails());
		// The icon is applied both to the Visual child's material and to Icon().
		Assert.Same(icon, s.transform.Find("Visual").GetComponent<Renderer>().material.mainTexture);
		Assert.Same(icon, s.Icon());
		// CompareLabel returns the achievement's name.
		Assert.Equal("shopper", s.CompareLabel());
	}

	[Fact]
	public void LabelsShowCountBucEnchantmentAndTheNameOnceIdentified()
	{
		Level.Build();
		var d = Level.Give(P, "dagger", 3);
		// Unknown BUC and enchantment are left out of the label.
		Assert.Equal("3 daggers", d.LabelX());
		d.bucKnown = d.enchantmentKnown = true;
		d.buc = BUC.Cursed;
		d.enchantment = -1;
		// Once known, the count, BUC and enchantment appear in that order.
		Assert.Equal("the 3 cursed -1 daggers", d.LabelThe());
		Assert.Equal("your 3 -1 daggers", d.LabelYourNoBuc());
		d.Uncurse();
		Assert.False(d.Bless());
		Assert.True(d.Bless());
		Assert.Equal("your 3 blessed -1 daggers", d.LabelYour());

		var w = Level.Give(P, "wand of striking", 1);
		w.type.appearance = new ItemAppearance { name = "oak wand" };
		// The appearance name is used until identified, with "an" before a vowel and an s for a
		// count above 1.
		Assert.Equal("an oak wand", w.LabelA());
		w.count = 2;
		Assert.Equal("2 oak wands", w.LabelA());
		w.IdentifySilently();
		Assert.Equal("2 wands of striking", w.LabelX());
		w.type.identified = false;
		w.count = 1;
		// Identifying after use names the item in a message.
		w.IdentifyAfterUse();
		Assert.Equal("That is a wand of striking.", LastMessage);
	}

	[Fact]
	public void UnmergeSplitsAStackInPlaceAndInventoryKeepsItemsFlagsAndCoinsInStep()
	{
		Level.Build();
		var inv = P.inventory;
		var arrows = Level.Give(P, "arrow", 5);
		// Splitting 2 off a stack of 5 leaves 3 and gives a second stack owned by the same player.
		var part = arrows.Unmerge(2);
		Assert.Equal(3, arrows.count);
		Assert.Equal(2, part.count);
		Assert.Same(P, part.owner);
		// Unmerging the whole count returns the same item.
		Assert.Same(arrows, arrows.Unmerge(3));
		Assert.Equal(2, inv.Count(arrows.IsSameItemType));

		// Flagging one of the 3 arrows makes FlaggedItems split it off, leaving 2. flags stays as
		// long as items.
		inv.flags[System.Array.IndexOf(inv.items, arrows)] = 1;
		var flagged = inv.FlaggedItems();
		Assert.Equal(1, flagged[0].count);
		Assert.Equal(2, arrows.count);
		Assert.Equal(inv.items.Length, inv.flags.Length);

		// Dropping clears the owner and removes the item from the inventory.
		part.DropNear(P);
		Assert.Null(part.owner);
		Assert.DoesNotContain(part, inv.items);
		// This collects the unowned items within 2 of the player into an inventory of their own.
		var near = Inventory.FilteredInRange(P.transform.position, 2, null);
		Assert.Equal(new[] { part }, near.items);
		near.flags[0] = 1;
		var moved = new List<Item>();
		// Moving the flagged part gives the player one arrow and leaves 1 of part's 2 on the
		// floor.
		near.MoveFlaggedTo(P, moved.Add);
		Assert.Equal(1, moved[0].count);
		Assert.Same(P, moved[0].owner);
		Assert.Equal(1, part.count);

		inv.AddCoins(10);
		inv.AddCoins(5);
		Assert.Equal(15, inv.TotalCoins());
		// Asking for 20 of 15 coins empties them and returns 5, the amount asked minus the amount
		// held.
		Assert.Equal(5, inv.RemoveCoins(20));
		Assert.Equal(0, inv.TotalCoins());
		Assert.Equal(inv.items.Length, inv.flags.Length);
	}

	[Fact]
	public void EquippingNeedsTheCategoryFreeAndCursedItemsStayOn()
	{
		Level.Build();
		var h1 = Level.Give(P, "helmet", 1);
		var h2 = Level.Give(P, "helmet", 1);
		Assert.True(h1.DoAction("Equip"));
		// A second helmet cannot be equipped while the first one is.
		Assert.False(h2.DoAction("Equip"));
		Assert.Equal("You must take off your helmet first.", LastMessage);
		h1.buc = BUC.Cursed;
		// A cursed helmet stays on, and its BUC becomes known.
		Assert.False(h1.DoAction("Unequip"));
		Assert.Equal("You can't. Your helmet is cursed.", LastMessage);
		Assert.True(h1.bucKnown && h1.equipped);
		h1.Uncurse();
		Assert.True(h1.DoAction("Unequip"));
		// An apple cannot be equipped, and neither can a helmet on the floor.
		Assert.False(Level.Give(P, "apple", 1).DoAction("Equip"));
		var floor = Dungeon.ItemTypeNamed("helmet", null).Generate(Vector3.zero, Quaternion.identity, Level.rooms[0]);
		Assert.False(floor.DoAction("Equip"));
	}

	[Fact]
	public void SpecsAndTypesMakeUnownedInactiveItems()
	{
		Level.Build();
		// With multiple set to 1, count "4" of arrows becomes one stack of 4.
		Dungeon.ItemTypeNamed("arrow", null).multiple = 1;
		var made = InventorySpec.Generate(new[] {
			new InventorySpec { items = "arrow", count = "4" },
			new InventorySpec { items = "dagger, pickaxe", count = "2" },
			new InventorySpec { items = "apple", chance = 0 },
		}, new RandomStream(1), Level.rooms[0]);
		// The dagger-or-pickaxe entry with count 2 gives two items of one type, and chance 0 drops
		// the apple, so 3 items are made.
		Assert.Equal(3, made.Length);
		Assert.Equal("4 arrows", made[0].LabelX());
		Assert.Equal(made[1].type, made[2].type);
		// Every generated item is unowned, inactive and a Weapon.
		foreach (var it in made) Assert.True(!it.owner && !it.gameObject.activeSelf && it is Weapon);
		// With seed 1, the random Suit choice is leather armor.
		Assert.Equal("leather armor", ItemType.ChooseRandom(ItemCategory.Suit, new RandomStream(1)).identifiedName);
	}

	// Walks to the first room's floor items and picks them up (G); the player faces right.
	static void PickUpFloorItems() { RoomFeatureTests.Walk(4.75f); Host.Frame(KeyCode.G); }
	// Presses the key, then picks entry n of the selection it opens.
	static void Choose(KeyCode k, int n) { Host.Frame(k); RoomFeatureTests.Answer(n); }

	[Fact]
	public void QuaffingUsesUpOneOfTheStackRunsItsUseEffectAndTakesTime()
	{
		Level.Build();
		PickUpFloorItems();
		var water = P.inventory.items[2];
		double t = P.time;
		// Q, then the first entry, quaffs the water.
		Choose(KeyCode.Q, 0);
		// One of the stack of 2 is used up.
		Assert.Equal(1, water.count);
		Assert.Contains("This tastes like water.", UI.messages);
		Assert.True(P.time > t + 1);
	}

	[Fact]
	public void ZappingAWandOfPolymorphAtACreaturePolymorphsIt()
	{
		Level.Build();
		PickUpFloorItems();
		var gnome = Level.Monster("gnome", Level.rooms[0], 7);
		// Z, then the second entry, zaps the wand of polymorph at the gnome at 7.
		Choose(KeyCode.Z, 1);
		Assert.Equal("gnome", gnome.polymorphedFrom.name);
	}

	[Fact]
	public void ZappingAWandOfPolymorphAtAPileTurnsItIntoACreature()
	{
		Level.Build();
		PickUpFloorItems();
		// Standing at 7.5, the player zaps a pile instead of a creature.
		RoomFeatureTests.Walk(7.5f);
		Choose(KeyCode.Z, 1);
		Assert.Contains("The items turn into a dwarf!", UI.messages);
		// The dwarf comes at the player and explodes.
		for (int i = 0; i < 30; i++) Host.Frame();
		Assert.Contains("The dwarf dies!", UI.messages);
	}

	[Fact]
	public void GBesideADeadCreatureAtAnyDepthPicksUpWhatItCarried()
	{
		Level.Build();
		var gnome = Level.Monster("gnome", Level.rooms[0], 2.8f);
		// The gnome is moved 1.2 along z, off the player's line.
		gnome.transform.position += new Vector3(0, 0, 1.2f);
		var dagger = Level.Give(gnome, "dagger", 1);
		gnome.LoseHP(1000, "a test");
		// G next to the corpse takes what the gnome carried.
		Host.Frame(KeyCode.G);
		Assert.Same(P, dagger.owner);
		Assert.Equal("You pick up a dagger.", LastMessage);
	}

	// Each creature hit spends 2 of the wand's range of 4; with affectCreatures off none is hit.
	[Fact]
	public void AStrikingBoltStopsAfterTheCreaturesItsRangePaysFor()
	{
		Level.Build();
		var wand = Level.Give(P, "wand of striking", 1);
		var newts = new List<Creature>();
		foreach (var x in new[] { 3, 3.5f, 4 }) {
			var newt = Level.Monster("newt", Level.rooms[0], x);
			// The newts are put to sleep and given 100 hp, so hp under 100 afterwards means the
			// bolt hit.
			newt.sleep.Set(true);
			newt.hp = newt.hpMax = 100;
			newts.Add(newt);
		}
		Choose(KeyCode.Z, 0);
		Assert.Equal(new[] { true, true, false }, newts.ConvertAll(n => n.hp < 100));
		// The switch is turned off on the wand type's shared use effect.
		wand.type.useEffect.GetComponent<RangedAttack>().affectCreatures = false;
		newts.ForEach(n => n.hp = 100);
		Choose(KeyCode.Z, 0);
		Assert.All(newts, n => Assert.Equal(100, n.hp));
	}

	[Fact]
	public void ThrownHolyWaterBreaksOnTheCreatureItMeetsAndAScrollLiesWhereItStops()
	{
		Level.Build();
		PickUpFloorItems();
		var gnome = Level.Monster("gnome", Level.rooms[0], 7);
		var dagger = Level.Give(gnome, "dagger", 1);
		dagger.buc = BUC.Cursed;
		// T with entry 2 throws the water, which breaks on the gnome and uncurses its dagger.
		Choose(KeyCode.T, 2);
		Assert.Equal(BUC.Uncursed, dagger.buc);
		Assert.Equal("The water breaks.", LastMessage);
		var scroll = P.inventory.items[3];
		// The scroll flies on and ends up unowned and active on room 1's floor.
		Choose(KeyCode.T, 3);
		Assert.True(!scroll.owner && scroll.gameObject.activeInHierarchy);
		Assert.Same(Level.rooms[1], scroll.transform.parent.GetComponent<Room>());
	}

	[Fact]
	public void ArmourIsWornAndTakenOffThroughTheInventoryAndAnAmuletThroughEquip()
	{
		Level.Build();
		PickUpFloorItems();
		// I, entry 0 and action 1 wear the leather armor.
		Choose(KeyCode.I, 0);
		RoomFeatureTests.Answer(1);
		Assert.Equal("You wear your leather armor.", LastMessage);
		Host.Frame(KeyCode.I);
		Assert.Contains("> [leather armor\nequipped]", Host.screen);
		// The two answers pick the armor, then Take off.
		RoomFeatureTests.Answer(0);
		RoomFeatureTests.Answer(0);
		Assert.Equal("You take off your leather armor.", LastMessage);
		// U, entry 1 and action 1 wear the amulet.
		Choose(KeyCode.U, 1);
		RoomFeatureTests.Answer(1);
		Assert.Equal("You wear your amulet of life saving.", LastMessage);
	}
}
