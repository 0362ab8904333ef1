using UnityEngine;
using Xunit;

// Each feature keeps its state through UI.SaveAndQuit and a new start of the level, which loads the save.
public class SaveTests
{
	static void SaveAndStartAgain()
	{
		UI.instance.SaveAndQuit();
		Assert.True(Application.quitRequested);
		Level.Build(true);
	}

	static T Wall<T>(int room) where T : SpecialWalls { return (T)Level.rooms[room].walls[0]; }

	[Fact]
	public void ShopKeepsItsKeeperWithHisGoodsCreditStatusAndPlacedItems()
	{
		Level.Build();
		var shop = Wall<Shop>(1);
		var mail = (Armour)Level.Give(shop.shopKeeper, "leather armor", 1);
		mail.size = ArmourSize.Large;
		var badge = (AchievementShield)Level.Give(shop.shopKeeper, "shield", 1);
		badge.SetAchievement("shopper", 1, 2, "Big Spender", "a lot");
		shop.storeCredit = 42;
		shop.customerStatus = CustomerStatus.Good;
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
		for (int i = 0; i < 60; i++) Host.Frame();
		var train = GameObject.Find("LeftTunnel(Clone)/TrainController").transform;
		float x = train.position.x;
		Creature.AllInRange(Vector3.zero, 1000, c => c.monsterType.name == "gnome")[0].LoseHP(1000, "a test");
		SaveAndStartAgain();
		Dungeon.instance.TryMoveCreatureAt(Player.creature.transform.position, new Vector3(62, 0, 0), Player.creature);
		Host.Frame();
		Assert.Equal(x, GameObject.Find("LeftTunnel(Clone)/TrainController").transform.position.x, 1);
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
}
