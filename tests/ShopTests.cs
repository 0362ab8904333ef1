/*
 * Runs the shop of the built level through the game loop: each test rebuilds the level, then walks
 * the player with key frames, presses dialog controls by focus index and reads the shared static
 * state (messages, screen lines, coins) that the game leaves behind. Build must come first in most
 * tests, since it fixes every good's cost at 100, gives the player 300 coins and zeroes the
 * commerce and larceny skills, so prices can be written as numbers. Walk and Press depend on
 * frames: a dialog that opens mid-walk stops the walk, and Press tabs the focus ring until it
 * reaches the wanted control.
 */
using System;
using UnityEngine;
using Xunit;

// The shop in room 1 of the level (x 13..17), run through rooms, frames and the UI's dialogs.
public class ShopTests
{
	Shop shop;
	Creature keeper;
	static Creature P { get { return Player.creature; } }
	static int Coins(Creature c) { return c.inventory.TotalCoins(); }
	static bool Said(string s) { return UI.messages.Contains(s); }
	static bool Shown(string s) { return Host.screen.Exists(l => l.Contains(s)); }

	// The level, with every good worth 100 and the player carrying 300 coins.
	void Build()
	{
		Level.Build();
		Player.commerce.level = Player.larceny.level = 0;
		// The shop is the first wall of room 1; the cast fails if the level puts anything else
		// there.
		shop = (Shop)Level.rooms[1].walls[0];
		keeper = shop.shopKeeper;
		// Coin types are skipped, so coins keep their own value while every good costs the same.
		foreach (var t in Dungeon.instance.itemTypes) if (t.category != ItemCategory.Coin) t.cost = 100;
		P.inventory.AddCoins(300);
	}

	static void Walk(float x)
	{
		// The walk stops when a dialog opens, so a test that walks out with unpaid goods finds the
		// dialog still open for Press; the 200-frame cap ends a walk that cannot reach x.
		for (int i = 0; i < 200 && UI.mode == UIMode.None && Mathf.Abs(P.transform.position.x - x) > 0.3f; i++)
			Host.Frame(P.transform.position.x < x ? KeyCode.D : KeyCode.A);
	}

	// Presses control n of the open dialog: Tab to it, Return, and a frame for its release and one more.
	static void Press(int n)
	{
		// Tab cycles the focus ring; after 50 tabs Return is pressed anyway, so a missing control
		// presses whatever has focus.
		for (int i = 0; i < 50 && UI.instance.input.Focus() != n; i++) Host.Frame(KeyCode.Tab);
		Host.Frame(KeyCode.Return);
		Host.Frame();
		Host.Frame();
	}

	// Walks in and interacts: the list Buy, Sell, Services opens.
	void Enter() { Walk(15); Host.Frame(KeyCode.F); }

	[Fact]
	public void FirstEnableStocksPlacesAndChestAndMakesAPeacefulUnarmedKeeperWithCash()
	{
		Build();
		Assert.True(keeper.peace.On() && keeper.characterName.Length > 0 && !keeper.FirstEquipped(ItemCategory.Weapon));
		// A fresh keeper holds 500 coins; later tests count the keeper's cash from this.
		Assert.Equal(500, Coins(keeper));
		var goods = shop.GetInventory().items;
		Assert.Equal(4, goods.Length);
		Assert.All(goods, it => Assert.Equal(shop, it.shopOwner));
		// Three places, so the fourth good is in the chest.
		var chest = Level.rooms[1].GetComponentInChildren<Container>();
		// The chest is furniture rather than a good, so it has no price.
		Assert.Equal("not for sale", shop.PriceLabel(chest, 1));
		Assert.Equal(new[] { goods[3] }, chest.inventory.items);
		var helmet = Level.Give(P, "helmet", 1);
		// The helmet leaves the player before AddToStock, so the shop takes it as a loose item.
		helmet.RemoveFromInventories();
		shop.AddToStock(helmet);
		Assert.Contains(helmet, shop.GetInventory().items);
	}

	[Fact]
	public void EnteringGreetsByCustomerStatus()
	{
		Build();
		Walk(15);
		Assert.True(Said("\"Welcome to " + keeper.characterName + "'s General Store\""));
		// x 8 is outside the shop, so leaving says farewell and the next entry is a return visit.
		Walk(8);
		Assert.True(Said("\"Farewell, please come again.\""));
		Walk(15);
		Assert.True(Said("\"Welcome back to " + keeper.characterName + "'s General Store\""));
		// A bad customer status changes the greeting on the next entry.
		shop.customerStatus = CustomerStatus.Bad;
		Walk(8);
		Walk(15);
		Assert.True(Said("\"Welcome back. Don't touch anything!\""));
	}

	[Fact]
	public void InteractingBuysTheFlaggedGoodsForCash()
	{
		Build();
		var good = shop.GetInventory().items[0];
		int price = shop.Price(good);
		Enter();
		Assert.True(Shown("Buy") && Shown("Sell") && Shown("Services"));
		// Control 0 opens the buy list, whose lines show each good with its price.
		Press(0);
		Assert.True(Shown(good.LabelX() + " - " + price + " coins"));
		Press(0);
		// Control 0 flags the first good, and control 4 of the list completes the purchase.
		Press(4);
		Assert.Equal(P, good.owner);
		Assert.Null(good.shopOwner);
		Assert.Equal(300 - price, Coins(P));
		// Cash moves from the player to the keeper, starting from 300 and 500.
		Assert.Equal(500 + price, Coins(keeper));
		Assert.True(Said("That cost you " + price + " coins."));
	}

	[Fact]
	public void SellingOffersWhatTheShopBuysAndItPays()
	{
		Build();
		var helmet = Level.Give(P, "helmet", 1);
		// The offer is the sell price of an unstocked helmet, which is lower than the shop's
		// asking price.
		int price = shop.Price(helmet);
		Enter();
		Press(1);
		Assert.True(Shown(helmet.LabelX() + " - " + price + " coins"));
		Press(0);
		Press(1);
		Assert.Equal(shop, helmet.shopOwner);
		Assert.Equal(300 + price, Coins(P));
		Assert.Equal(500 - price, Coins(keeper));
		Assert.True(Said("\"Thank-you. Here are " + price + " coins.\""));
	}

	[Fact]
	public void LeavingWithUnpaidGoodsAsksAndPaying()
	{
		Build();
		Walk(15);
		var good = shop.GetInventory().items[0];
		int price = shop.Price(good);
		P.AddToInventory(good);
		// x 11 is past the door, so the dialog about unpaid goods opens and the keeper turns
		// hostile until the player pays.
		Walk(11);
		Assert.True(Shown("\"You owe me " + price + " coins.\"") && Shown("Return Items") && Shown("Run!"));
		Assert.True(keeper.peace.Off());
		// Control 2 pays; peace returns with the payment.
		Press(2);
		Assert.Null(good.shopOwner);
		Assert.Equal(300 - price, Coins(P));
		Assert.True(keeper.peace.On() && Said("\"Thank you, please come again.\""));
	}

	[Fact]
	public void APeacefulKeeperLetsBeAHostileOneGrabsAndHoldsThePlayer()
	{
		Build();
		Walk(15);
		float hp = P.hp;
		// Twenty idle frames beside a peaceful keeper cost no health.
		for (int i = 0; i < 20; i++) Host.Frame();
		Assert.Equal(hp, P.hp);
		keeper.peace.Set(false);
		for (int i = 0; i < 30 && !keeper.Stuck(); i++) Host.Frame();
		Assert.True(Said(keeper.characterName + " sticks to you") && P.hp < hp);
		float x = P.transform.position.x;
		Host.Frame(KeyCode.A);
		// A stuck player does not move when pressing A.
		Assert.Equal(x, P.transform.position.x);
	}

	[Fact]
	public void GoodsPickedUpWithGStayTheShops()
	{
		Build();
		// x 13.5 is the first place, so G picks up its good, which lands last in the inventory.
		Walk(13.5f);
		Host.Frame(KeyCode.G);
		var good = P.inventory.items[P.inventory.items.Length - 1];
		Assert.Equal(shop, good.shopOwner);
	}

	[Fact]
	public void ServicesListsPricesAsksForAnItemAndCharges()
	{
		Build();
		var dagger = Level.Give(P, "dagger", 1);
		Enter();
		Press(2);
		int cost = Shop.allServices[(int)Shop.ShopService.WeaponAppraisal].Cost();
		Assert.True(Shown("Weapon appraisal\n" + cost + " coins"));
		// The service buttons follow the enum order, so the enum value is also the focus index.
		Press((int)Shop.ShopService.WeaponAppraisal);
		Assert.True(Shown(dagger.LabelX()));
		// The item list then offers the dagger, and choosing it charges the service cost.
		Press(0);
		Assert.True(Said(keeper.characterName + ": \"" + dagger.AppraisalOfWeapon() + "\""));
		Assert.Equal(300 - cost, Coins(P));
	}

	[Fact]
	public void PricesLabelsAWanderingKeeperBroughtBackAndUnbuildEmptyingTheChest()
	{
		Build();
		var good = shop.GetInventory().items[0];
		// Charisma 10: a margin of 0.5, and 0.9 for goods of a category the shop does not stock.
		Assert.Equal("135 coins", shop.PriceLabel(good, 1));
		shop.shopKeeperInHall = false;
		keeper.peace.Set(false);
		// A keeper that is hostile and out of the hall is moved to x 35, outside the shop; one
		// frame later it is back in room 1.
		Dungeon.instance.TryMoveCreatureAt(keeper.transform.position, new Vector3(35, 0, 3), keeper);
		Host.Frame();
		Assert.Equal(Level.rooms[1], keeper.CurrentRoom());
		var inChest = shop.GetInventory().items[3];
		// Turning the room off destroys the chest's goods, which Unity then treats as false, while
		// goods on the places survive.
		Level.rooms[1].gameObject.SetActive(false);
		Host.Frame();
		Assert.False(inChest);
		Assert.True(good);
	}

	[Fact]
	public void PriceRulesCharismaFavourStockedCategoryCommerceAndLabels()
	{
		Build();
		var good = shop.GetInventory().items[0];
		var helmet = Level.Give(P, "helmet", 1);
		// Selling an unstocked helmet at charisma 10: 25.
		Assert.Equal(25, shop.Price(helmet));
		shop.sell = new[] { good.type.category, ItemCategory.Helm };
		// A stocked category raises both prices: the good 150, the helmet 50.
		Assert.Equal(150, shop.Price(good));
		Assert.Equal(50, shop.Price(helmet));
		P.CHA.value = 18;
		// Charisma 18 lowers the good to 110; a bad status then raises it to 195.
		Assert.Equal(110, shop.Price(good));
		shop.customerStatus = CustomerStatus.Bad;
		Assert.Equal(195, shop.Price(good));
		// At the top of commerce the margin is gone and every category counts as stocked.
		Player.commerce.level = 3;
		shop.sell = new ItemCategory[0];
		Assert.Equal(100, shop.Price(helmet));
		var apples = Level.Give(P, "apple", 3);
		// A stack's label is per item, and a container's label includes its contents.
		Assert.EndsWith(" coins each", shop.PriceLabel(apples, 1));
		var box = (Container)Level.Give(P, "chest", 1);
		box.Add(apples);
		Assert.EndsWith(" coins (including contents)", shop.PriceLabel(box, 1));
	}

	[Fact]
	public void ChargingTakesStoreCreditThenCashThenMakesDebtAndWithoutKeeperAllIsDebt()
	{
		Build();
		shop.storeCredit = 50;
		// Credit covers all 30, so 20 is left and no cash moves.
		shop.ChargePlayer(30);
		Assert.True(Said("\"Your store credit is now 20 coins.\"") && Coins(P) == 300);
		// Of 100, the last 20 of credit is used and 80 comes from cash, so the keeper has 580.
		shop.ChargePlayer(100);
		Assert.True(Said("\"Your store credit is now used.\"") && Said("That cost you 80 coins."));
		Assert.Equal(580, Coins(keeper));
		Assert.Same(Sound.coins.clip, AudioSource.lastPlayed);
		// The player has 220 left, so 400 takes all of it and the missing 180 becomes credit of
		// -180.
		shop.ChargePlayer(400);
		Assert.Equal(0, Coins(P));
		Assert.Equal(-180, shop.storeCredit);
		Dungeon.instance.TryMoveCreatureAt(keeper.transform.position, new Vector3(35, 0, 0), keeper);
		// With the keeper moved away nothing is paid, and all 10 becomes debt.
		shop.ChargePlayer(10);
		Assert.Equal(-190, shop.storeCredit);
		Assert.True(Said("That will cost you 10 coins... someday."));
	}

	[Fact]
	public void BuyingFromThePlayerPaysDebtFirstThenKeeperCashThenChestThenStoreCredit()
	{
		Build();
		var chest = Level.rooms[1].GetComponentInChildren<Container>();
		shop.storeCredit = -30;
		// An unstocked helmet sells for 25, which only cuts the debt of 30 to 5.
		shop.Buy(new[] { Level.Give(P, "helmet", 1) });
		Assert.True(Said("\"You still owe me 5 coins.\"") && Coins(P) == 300);
		// Here 5 clears the debt and the other 20 is paid in cash.
		shop.Buy(new[] { Level.Give(P, "helmet", 1) });
		Assert.True(Said("\"You have cleared your debt.\"") && Said("\"Thank-you. Here are 20 coins.\""));
		// The keeper has 480 after paying 20; removing 470 leaves 10, and the chest gets 10 more.
		keeper.inventory.RemoveCoins(470);
		chest.inventory.AddCoins(10);
		// Of 25, 10 comes from the keeper and 10 from the chest, and the last 5 becomes credit;
		// the player ends at 300 + 20 + 20 = 340.
		shop.Buy(new[] { Level.Give(P, "helmet", 1) });
		Assert.Equal(0, Coins(keeper) + chest.inventory.TotalCoins());
		Assert.Equal(340, Coins(P));
		Assert.Equal(5, shop.storeCredit);
		Assert.Equal(CustomerStatus.Good, shop.customerStatus);
	}

	// Takes the first good (or the chest) and walks out of the shop.
	Item TakeAndLeave(bool chest)
	{
		Build();
		Walk(15);
		var it = chest ? Level.rooms[1].GetComponentInChildren<Container>() : shop.GetInventory().items[0];
		P.AddToInventory(it);
		Walk(11);
		return it;
	}

	[Fact]
	public void LeavingRunningReturningLarcenyGuiltAndTheChest()
	{
		var good = TakeAndLeave(false);
		// Control 1 runs, so the good's asking price of 135 becomes debt and the good leaves the
		// shop.
		Press(1);
		Assert.Equal(-135, shop.storeCredit);
		Assert.True(keeper.peace.Off() && good.shopOwner == null);

		good = TakeAndLeave(false);
		// Return Items, then the good is flagged and the return confirmed; the player keeps the
		// 300 coins and peace returns.
		Press(0);
		Press(0);
		Press(1);
		Assert.True(good.shopOwner == shop && Coins(P) == 300);
		Assert.Contains(good, shop.GetInventory().items);
		Assert.True(keeper.peace.On() && Said("\"Farewell, please come again.\""));

		Build();
		Player.larceny.level = 3;
		// Larceny 3 with high intelligence and charisma lets the theft go unseen, so no debt is
		// made.
		P.INT.value = P.CHA.value = 20;
		Walk(15);
		good = shop.GetInventory().items[0];
		P.AddToInventory(good);
		Walk(11);
		Assert.True(Said("The shopkeeper doesn't notice your larceny!") && good.shopOwner == null && shop.storeCredit == 0);
		Player.larceny.level = 0;

		Build();
		Walk(15);
		P.AddToInventory(shop.GetInventory().items[0]);
		// Moving out without walking through the door leaves no dialog; the player feels guilty
		// and the good's price becomes debt.
		Dungeon.instance.TryMoveCreatureAt(P.transform.position, new Vector3(35, 0, 0), P);
		Host.Frame();
		Assert.True(Said("You feel guilty.") && shop.storeCredit == -135 && keeper.peace.Off());

		var chest = TakeAndLeave(true);
		// A chest cannot be paid for here, only returned or run with.
		Assert.True(Shown("\"Where are you going with my chest?\"") && !Shown("[Pay]"));
		// The chest's own worth (135), its goods' once, and 100 for taking it.
		int owed = 135 + shop.Price(((Container)chest).inventory.items) + 100;
		Press(1);
		Assert.Equal(-owed, shop.storeCredit);
		// Once taken, the chest has a price label.
		Assert.NotEqual("not for sale", shop.PriceLabel(chest, 1));
	}

	[Fact]
	public void TheLevelsShopOffersEveryServiceTheFloorsGoldPaysAndAnAppleIsBakedIntoAPie()
	{
		Level.Build();
		// Picking up the gold at x 4.75 gives enough coins for each service, since this test skips
		// Build.
		Walk(4.75f);
		Host.Frame(KeyCode.G);
		Enter();
		Press(2);
		foreach (var sv in Shop.allServices) Assert.True(Shown(sv.label + "\n" + sv.Cost() + " coins") && Coins(P) >= sv.Cost());
		// Bake pie, then confirming, uses up the apple.
		Press((int)Shop.ShopService.BakePie);
		Press(0);
		Assert.Contains(P.inventory.items, it => it.LabelX() == "pie");
		Assert.DoesNotContain(P.inventory.items, it => it.LabelX() == "apple");
	}

	[Fact]
	public void ServicesBlessFlaggedItemsAndWithNothingToServeChargeNothing()
	{
		Build();
		var apple = Level.Give(P, "apple", 1);
		// The service is started directly, without the dialog; control 1 flags the apple and
		// control 2 confirms.
		shop.StartCoroutine(shop.ProvideService(Shop.ShopService.Blessing));
		Press(1);
		Press(2);
		Assert.True(apple.buc == BUC.Blessed && UI.messages.Exists(m => m.EndsWith("apple glows golden.")));
		Assert.True(Shop.IsPieIngredient(apple));
		// Blessing cost 100 of the 300.
		Assert.Equal(200, Coins(P));
		apple.UseUp();
		P.inventory.AddCoins(800);
		// Each other service adds a message, whether it serves, refuses or finds no item; from 200
		// + 800 = 1000 they spend 600.
		foreach (Shop.ShopService ss in Enum.GetValues(typeof(Shop.ShopService)))
			if (ss != Shop.ShopService.Blessing)
				{
				int n = UI.messages.Count;
				shop.StartCoroutine(shop.ProvideService(ss));
				Assert.True(UI.messages.Count > n);
				}
		Assert.True(P.protection.On() && Coins(P) == 400);
		Assert.True(Said("\"You cannot afford that, sorry.\"") && Said(keeper.characterName + ": \"You have nothing I can appraise!\""));
	}
}
