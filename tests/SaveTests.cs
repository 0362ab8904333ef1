/*
 * Each test changes some state in the built level, saves it, starts the level again and reads the
 * state back. SaveAndStartAgain saves through UI.SaveAndQuit, and SaveAndQuitByKeysAndStartAgain
 * saves through the menu keys. Both then call Level.Build(true), which loads the save. The save
 * lives in PlayerPrefs under "save". Tests that need the wall objects fetch them again after the
 * restart.
 */
using UnityEngine;
using Xunit;

// Each feature keeps its state through UI.SaveAndQuit and a new start of the level, which loads the save.
public class SaveTests
{
	static void SaveAndStartAgain()
	{
		UI.instance.SaveAndQuit();
		// Failing here means the save never ran, rather than a later read back failing.
		Assert.True(Application.quitRequested);
		Level.Build(true);
	}

	/// <summary>
	/// The first wall of room i, cast to the expected type; a wrong type throws.
	/// </summary>
	static T Wall<T>(int room) where T : SpecialWalls { return (T)Level.rooms[room].walls[0]; }
	static Creature P { get { return Player.creature; } }

	[Fact]
	public void ShopKeepsItsKeeperWithHisGoodsCreditStatusAndPlacedItems()
	{
		Level.Build();
		var shop = Wall<Shop>(1);
		// Large leather armour and a shield carrying an achievement test that each subclass's own
		// fields survive the save.
		var mail = (Armour)Level.Give(shop.shopKeeper, "leather armor", 1);
		mail.size = ArmourSize.Large;
		var badge = (AchievementShield)Level.Give(shop.shopKeeper, "shield", 1);
		badge.SetAchievement("shopper", 1, 2, "Big Spender", "a lot");
		shop.storeCredit = 42;
		shop.customerStatus = CustomerStatus.Good;
		// The keeper's name and the label of the last item placed, kept for comparison after the
		// reload.
		string name = shop.shopKeeper.characterName, placed = shop.GetComponentsInChildren<ShopItemPlace>(true)[0].lastItemPlaced.LabelA();
		SaveAndStartAgain();
		shop = Wall<Shop>(1);
		Assert.Equal(name, shop.shopKeeper.characterName);
		Assert.Equal(42, shop.storeCredit);
		Assert.Equal(CustomerStatus.Good, shop.customerStatus);
		Assert.Equal(placed, shop.GetComponentsInChildren<ShopItemPlace>(true)[0].lastItemPlaced.LabelA());
		var items = shop.shopKeeper.inventory.items;
		Assert.Contains(items, it => it is Armour && !(it is AchievementShield) && ((Armour)it).size == ArmourSize.Large);
		Assert.Contains(items, it => it.LabelA() == "shield named Big Spender");
	}

	[Fact]
	public void SpawningWallKeepsItsSpawnsAndLoot()
	{
		Level.Build();
		Dungeon.instance.TryMoveCreatureAt(Player.creature.transform.position, new Vector3(25, 0, 0), Player.creature);
		for (int i = 0; i < 25; i++) Host.Frame();
		// The player comes back where he was: out of the hole, so that it does not start again.
		Dungeon.instance.TryMoveCreatureAt(Player.creature.transform.position, new Vector3(2, 0, 0), Player.creature);
		// The hole's map colour after spawning, which the loaded wall must show again.
		var red = Wall<SpawningWall>(2).MapColor();
		SaveAndStartAgain();
		Assert.Equal(red, Wall<SpawningWall>(2).MapColor());
	}

	[Fact]
	public void TrapWallKeepsItsTrapsState()
	{
		Level.Build();
		var trap = Wall<TrapWall>(3).GetComponentsInChildren<Trap>(true)[0];
		trap.activations = 1;
		trap.isDetected = true;
		SaveAndStartAgain();
		trap = Wall<TrapWall>(3).GetComponentsInChildren<Trap>(true)[0];
		Assert.Equal(1, trap.activations);
		Assert.True(trap.isDetected);
	}

	[Fact]
	public void ThroneKeepsItsRulerAwake()
	{
		Level.Build();
		Level.throne.creature.sleep.Set(false);
		SaveAndStartAgain();
		Assert.Equal("Grumble", Level.throne.creature.characterName);
		Assert.False(Level.throne.creature.sleep.On());
	}

	[Fact]
	public void TrainKeepsItsPlaceAndItsDeadDriver()
	{
		Level.Build();
		Dungeon.instance.TryMoveCreatureAt(Player.creature.transform.position, new Vector3(62, 0, 0), Player.creature);
		// Sixty frames let the train move away from its start.
		for (int i = 0; i < 60; i++) Host.Frame();
		var train = GameObject.Find("LeftTunnel(Clone)/TrainController").transform;
		float x = train.position.x;
		Creature.AllInRange(Vector3.zero, 1000, c => c.monsterType.name == "gnome")[0].LoseHP(1000, "a test");
		SaveAndStartAgain();
		Dungeon.instance.TryMoveCreatureAt(Player.creature.transform.position, new Vector3(62, 0, 0), Player.creature);
		Host.Frame();
		// Compared to one decimal place.
		Assert.Equal(x, GameObject.Find("LeftTunnel(Clone)/TrainController").transform.position.x, 1);
		// The dead driver is not brought back by the load.
		Assert.Empty(Creature.AllInRange(Vector3.zero, 1000, c => c.monsterType.name == "gnome"));
	}

	[Fact]
	public void ValveKeepsItsTurn()
	{
		Level.Build();
		Level.valve.Interact(Player.creature);
		SaveAndStartAgain();
		Assert.True(Dungeon.instance.gnomishMines.mineShaftOperational);
	}

	[Fact]
	public void ClaimedThroneStaysClaimed()
	{
		Level.Build();
		Dungeon.BranchInfoFor(Branch.FortLudios).ruledByPlayer = true;
		SaveAndStartAgain();
		Assert.True(Dungeon.BranchInfoFor(Branch.FortLudios).ruledByPlayer);
		// A claimed throne destroys its banner again when the level loads.
		Assert.False(Level.throne.destroyOnClaim[0]);
	}

	[Fact]
	public void ShopsGoodsOnItsPlacesAndInItsChestStayForSale()
	{
		Level.Build();
		// Four goods lie on the shop's places and in its chest; after the load, each is still
		// owned by the shop.
		Assert.Equal(4, Wall<Shop>(1).GetInventory().items.Length);
		SaveAndStartAgain();
		var shop = Wall<Shop>(1);
		Assert.Equal(4, shop.GetInventory().items.Length);
		Assert.All(shop.GetInventory().items, it => Assert.Equal(shop, it.shopOwner));
	}

	[Fact]
	public void PlayerComesBackWhereHeWasWithHisThingsAtTheSameTime()
	{
		Level.Build();
		// Ten frames of D move the player along the row before the save.
		for (int i = 0; i < 10; i++) Host.Frame(KeyCode.D);
		Level.Give(P, "apple", 3);
		float x = P.transform.position.x;
		double time = P.time;
		SaveAndStartAgain();
		Assert.Equal(x, P.transform.position.x, 3);
		// The clock goes on from there, by the start's one frame.
		Assert.Equal(time + Host.deltaTime, P.time, 3);
		Assert.Equal("3 apples", P.inventory.items[0].LabelX());
	}

	[Fact]
	public void RoomsKeepTheirCreaturesAndLyingItems()
	{
		Level.Build();
		Level.Monster("newt", Level.rooms[3], 2);
		Level.Give(P, "dagger", 1).DropNear(P);
		SaveAndStartAgain();
		// Offset 2 in room 3 is x 32, where exactly one newt must stand again.
		Assert.Single(Creature.AllInRange(new Vector3(32, 0, 0), 1, c => c.monsterType.name == "newt"));
		Assert.Contains(Level.rooms[0].GetComponentsInChildren<Item>(), it => it.type.identifiedName == "dagger");
	}

	[Fact]
	public void CreatureKeepsItsMaxHPLevelExperienceAndStats()
	{
		Level.Build();
		var ruler = Level.throne.creature;
		ruler.GainXP(50);
		ruler.STR.value = 5;
		float hpMax = ruler.hpMax;
		SaveAndStartAgain();
		ruler = Level.throne.creature;
		Assert.Equal(hpMax, ruler.hpMax);
		// Fifty experience points put the ruler at level 3.
		Assert.Equal(3, ruler.xpLevel);
		Assert.Equal(50, ruler.xp);
		Assert.Equal(5, ruler.STR.value);
	}

	// Save and Quit from the menu by keys (no saved game offered), and a new start.
	static void SaveAndQuitByKeysAndStartAgain()
	{
		MenuTests.OpenMenu(3);
		Level.Build(true);
	}

	[Fact]
	public void AnUnpaidGoodThatAShopPlaceNamesComesBackOnce()
	{
		Level.Build();
		// At 13.5, G picks up one of the shop's goods unpaid. After the load, the shop lists 3 and
		// the player holds the fourth, which its place still names.
		RoomFeatureTests.Walk(13.5f);
		Host.Frame(KeyCode.G);
		SaveAndQuitByKeysAndStartAgain();
		var shop = Wall<Shop>(1);
		var good = P.inventory.items[0];
		Assert.Equal(shop, good.shopOwner);
		Assert.Equal(3, shop.GetInventory().items.Length);
		Assert.Contains(shop.GetComponentsInChildren<ShopItemPlace>(true), p => p.lastItemPlaced == good);
	}

	[Fact]
	public void TheFirstRoomsFloorItemsComeBackOnlyWhereTheSaveLeftThem()
	{
		Level.Build();
		// At 4.75, G picks up the first room's floor item, which must not come back beside the
		// carried one.
		RoomFeatureTests.Walk(4.75f);
		Host.Frame(KeyCode.G);
		int carried = P.inventory.items.Length;
		SaveAndQuitByKeysAndStartAgain();
		Assert.Equal(carried, P.inventory.items.Length);
		Assert.Empty(Inventory.FilteredInRange(P.transform.position, 1, null).items);
	}

	[Fact]
	public void TheTrainsDriverLivesThroughALoadAndAContinue()
	{
		Level.Build();
		SaveAndQuitByKeysAndStartAgain();
		// Continue from the menu, one frame for its load, then a new start; the driver must still
		// be alive at the train.
		MenuTests.OpenMenu(0);
		Host.Frame();
		Level.Build(true);
		RoomFeatureTests.Walk(62);
		Assert.Single(Creature.AllInRange(Vector3.zero, 1000, c => c.IsAlive() && c.monsterType.name == "gnome"));
	}

	// The keeper greets a player who comes in, not one who is loaded in the shop.
	[Fact]
	public void ALoadedPlayerIsInTheRoomAndWallHeHadEntered()
	{
		Level.Build();
		RoomFeatureTests.Walk(16);
		SaveAndQuitByKeysAndStartAgain();
		// No greeting on loading inside the shop. Leaving to 11 and coming back to 16 brings the
		// welcome-back greeting.
		Host.Frame();
		Assert.Empty(UI.messages);
		RoomFeatureTests.Walk(11);
		RoomFeatureTests.Walk(16);
		Assert.Contains("\"Welcome back to Rosmirwen Doralel's General Store\"", UI.messages);
	}

	// A trap that went off under the player goes off again only once he has stepped off it.
	[Fact]
	public void ALoadedPlayerOnASprungTrapDoesNotSetItOffByStepping()
	{
		Level.Build();
		// 34.5 stands on the trap room's trap, and one step with D after the load must not set it
		// off.
		RoomFeatureTests.Walk(34.5f);
		SaveAndQuitByKeysAndStartAgain();
		Host.Frame(KeyCode.D);
		Assert.Empty(UI.messages);
	}

	[Fact]
	public void ADeadPlayersGameIsDeletedAndNotSavedAgain()
	{
		Level.Build();
		SaveAndQuitByKeysAndStartAgain();
		// Dying deletes the save at once.
		P.LoseHP(1000, "a test");
		Assert.False(PlayerPrefs.HasKey("save"));
		// The menu offers no saved game, so entry 3 is Save and Quit.
		MenuTests.OpenMenu(3);
		Assert.True(Application.quitRequested);
		// Save and Quit after death writes nothing.
		Assert.False(PlayerPrefs.HasKey("save"));
	}

	[Fact]
	public void ASaveThatNeedsTheFullVersionIsKeptAndTheLevelStartsAfresh()
	{
		Level.Build();
		RoomFeatureTests.Walk(4.75f);
		MenuTests.OpenMenu(3);
		// Rewrites the saved depth to the demo's end depth, so that the save needs the full
		// version.
		var save = PlayerPrefs.GetString("save").Replace("\tdepth=1", "\tdepth=" + Player.demoEndDepth);
		PlayerPrefs.SetString("save", save);
		Level.Build(true);
		// The level starts afresh with the player at x 2, and the save is left as it was.
		Assert.Equal(2, P.transform.position.x, 1);
		Assert.Equal(save, PlayerPrefs.GetString("save"));
	}
}
