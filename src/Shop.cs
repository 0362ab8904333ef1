using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Shop : SpecialWalls
	{
	/// Creature representing the shopkeeper
	[NonSerialized]
	public Creature shopKeeper;
	
	/// Special chest for the shop (None if not relevant for this shop type)
	private Container chest;
	
	/// Amount of debt that player owes to the shopkeeper
	[NonSerialized]
	public int storeCredit;

	/// Opinion of the shopkeeper towards the player
	[NonSerialized]
	public CustomerStatus customerStatus = CustomerStatus.Unmet;
	
	/// Start position of shopkeeper (if mobile)
	public Vector3 shopKeeperStartPosition;
	
	/// Direction shopkeeper is facing
	public Vector3 shopKeeperFaceDirection = new Vector3(0,0,-1);
	
	/// Animation of shopkeeper
	public string shopKeeperPeacefulAnimation = "idlepeaceful";
	
	/// Textfile containing possible first names for shopkeeper names
	public TextAsset shopKeeperFirstNames;
	
	/// Textfile containing possible names for shopkeeper
	public TextAsset shopKeeperNames;
	
	/// Whether shopkeeper first name should be generated randomly
	public bool shopKeeperNameRandomized;
	
	/// Whether the shopkeeper should be unarmed
	public bool shopKeeperUnwield = true;

	/// Whether the shopkeeper starts in the hall (and put away items sold there)
	/// or in his shop (and keep those items)
	public bool shopKeeperInHall = true;

	/// How much money the shopkeeper has
	public int shopKeeperCash = 500;

	/// Equipped or carried inventory for the shopkeeper
	public InventorySpec[] shopKeeperExtraInventory;

	/// This message is displayed when you pay for something
	public string messageHappy = "Thank you, please come again.";

	/// This message is displayed when you browse
	public string messageNormal = "Farewell, please come again.";
	
	/// Description of the shop type
	public string description = "General Store";
	
	/// Types of items that this shop will sell when first stocked
	public ItemCategory[] sell;
	
	/// Specific item types that this shop will sell when first stocked
	public string[] sellItemTypes;
	
	/// Dice to determine the number of items to sell (2d4+6 means 8-14)
	public string sellCountDice = "2d4+6";
	
	/// Whether to identify special enchantment for sold enchanted items
	public bool identifyUniqueItemEnchantment;
	
	/// Chance to identify enchantment for sold enchanted items
	public float identifyEnchantmentRate = 0.05f;
	
	/// Bonus to add to sold enchanted items
	public int extraEnchantment;
	
	/// Whether to de-curse enchanted items
	public bool forceNonCursed = true;
	
	/// New item types that this shop will not buy or sell
	public string[] forbiddenToBuyOrSell;
	
	/// New item types that should not be added to stock, in addition to the forbidden to buy or sell types
	public string[] alsoNotGenerated;
	
	/// Types of items the shop will buy when a player is leaving
	public ShopBuyType buy = ShopBuyType.Anything;
	
	/// Discount ratio for unstocked items which can be bought (1 is normal)
	public float buyUnsoldRate = 0.5f;
	
	/// Discount ratio for stocked items which can be sold (1 is normal)
	public float sellUnsoldRate = 0.9f;
	
	/// Whether the owner will chase down escaping players
	public bool isSecure;
	
	/// Type of chest supplied with the shop (None if not relevant)
	public string chestType = "large chest";
	
	/// Position of chest (if needed)
	public Vector3 chestLocation;
	
	/// Put items in chest if they will not fit normally in the shop
	public bool fallbackStockToChest;
	
	/// Type of creature which runs the shop
	public string shopKeeperCreature = "shopkeeper";

	
	/// Array of types equivalent to forbidden to buy or sell, but with item types
	private ItemType[] forbiddenToBuyOrSellItemTypes;

	/// Array of types equivalent to forbidden to buy or sell plus also not generated, but with item types
	private ItemType[] notGeneratedItemTypes;

	/// The actual type of shopkeeper
	private MonsterType mt;

	/// Places for items in stock
	private ShopItemPlace[] places;

	/// Services offered by this shop
	public ShopService[] services;

	/// Whether the player is leaving while a dialog is still open
	private bool sneakyTheft;

	
	/// Services offered by this shop
	public enum ShopService
		{Blessing, Protection, WeaponAppraisal, BakePie, Identify, ReforgeWeapon, ReforgeArmour, TailorMagical, ArmourAppraisal,
			ItemAppraisal, Rustproofing, Fireproofing, AdjustArmour, AdjustCloth}
	
	/// Ways of selecting an item in each service type
	public enum ShopServiceSelectionType
		{None, Single, MultipleWithCounts}

	/// Description of each type of service offered by a shop
	[Serializable]
	public class ShopServiceInfo
		{
		public string label = "Blessing";
		public Texture icon;
		public string action = "Bless";
		public ShopServiceSelectionType selection = ShopServiceSelectionType.Single;
		public Func<Item, bool> filter;
		private int cost;
		[NonSerialized]
		public static Shop currentShop;

		/// <summary>
		/// Constructor for services that pick items, with an explicit selection mode.
		/// </summary>
		public ShopServiceInfo(string l, string a, int c, Func<Item, bool> f, ShopServiceSelectionType s)
			{
			label = l;
			action = a;
			selection = s;
			cost = c;
			filter = f;
			}
			
		/// <summary>
		/// Constructor for services that pick exactly one item through the filter.
		/// </summary>
		public ShopServiceInfo(string l, string a, int c, Func<Item, bool> f)
			{
			label = l;
			action = a;
			selection = ShopServiceSelectionType.Single;
			cost = c;
			filter = f;
			}
			
		/// <summary>
		/// Constructor for services that need no item, so the filter stays null.
		/// </summary>
		public ShopServiceInfo(string l, string a, int c)
			{
			label = l;
			action = a;
			selection = ShopServiceSelectionType.None;
			cost = c;
			}
		
		/// Actual cost
		public virtual int Cost()
			{
			// Favour adds 0.6, so a base cost of 100 at favour 0.1 and a commerce multiplier of 1
			// gives 0.7 * 100 = 70 before rounding. Reads the static currentShop, so a shop must
			// be assigned before any cost is asked for.
			float cost2 = (currentShop.CustomerFavourAdjustment()+0.6f) * cost * Dungeon.commerceServicePriceMultiplier[(int)Player.commerce.Value()];
			// Rounds the scaled price to a tidy step that grows with size: up to 50 rounds up to a
			// multiple of 5, up to 100 to the nearest 10, up to 500 to the nearest 25, above that
			// to the nearest 100. For example 47.2 becomes 50, 83 becomes 80, 312 becomes 300 and
			// 1260 becomes 1300.
			return cost2 <= 500 ? (cost2 <= 100 ? (cost2 <= 50 ? Mathf.CeilToInt(cost2/5)*5 : Mathf.RoundToInt(cost2/10)*10) : Mathf.RoundToInt(cost2/25)*25) : Mathf.RoundToInt(cost2/100)*100;
			}
		}
	
	/// Information about possible services from this shop
	[NonSerialized]
	public static ShopServiceInfo[] allServices =
		{
		new ShopServiceInfo("Blessing", "Bless", 100, new Func<Item, bool>(Shop.Blessable), ShopServiceSelectionType.MultipleWithCounts),
		new ShopServiceInfo("Prayer of Protection", "Pray", 500),
		new ShopServiceInfo("Weapon appraisal", "Appraise Weapon", 50, new Func<Item, bool>(Shop.IsWeapon)),
		new ShopServiceInfo("Bake me a pie", "Pie Ingredient", 100, new Func<Item, bool>(Shop.IsPieIngredient)),
		new ShopServiceInfo("Identify an item", "Item to Identify", 200, new Func<Item, bool>(Shop.IsIdentifableByShop)),
		new ShopServiceInfo("Forge a mighty weapon", "Weapon to reforge", 4000, new Func<Item, bool>(Shop.IsWeaponButNotStaffOrArrow)),
		new ShopServiceInfo("Forge a powerful suit of armour", "Armour to reforge", 5000, new Func<Item, bool>(Shop.IsSuitOrScales)),
		new ShopServiceInfo("Tailor a powerful robe", "Robe to reforge", 3000, new Func<Item, bool>(Shop.IsRobe)),
		new ShopServiceInfo("Armour appraisal", "Appraise Armour", 100, new Func<Item, bool>(Shop.IsIdentifableArmour)),
		new ShopServiceInfo("Identify an item", "Item to Identify", 250, new Func<Item, bool>(Shop.IsIdentifableByShop)),
		new ShopServiceInfo("Rustproof an item", "Rustproof Weapon or Armour", 500, new Func<Item, bool>(Shop.IsRustproofableAW)),
		new ShopServiceInfo("Fireproof cloth", "Fireproof", 500, new Func<Item, bool>(Shop.IsFireproofableC)),
		new ShopServiceInfo("Adjust armour size", "Armour to adjust", 2000, new Func<Item, bool>(Shop.IsAdjustableArmour)),
		new ShopServiceInfo("Adjust clothing size", "Clothes to adjust", 1000, new Func<Item, bool>(Shop.IsAdjustableClothes))
		};


	// Predicates to check which items qualify for a service
	
	public static bool Blessable(Item it) {return it.buc == BUC.Cursed || it.buc == BUC.Uncursed || !it.bucKnown;}
	public static bool IsWeapon(Item it) {return it.type.category == ItemCategory.Weapon;}
	public static bool IsWeaponButNotStaffOrArrow(Item it) {return it.type.category == ItemCategory.Weapon && !it.IsProjectile() && !(it as Staff);}
	public static bool IsRustproofableAW(Item it) {return (it.type.IsArmour() || it.type.category == ItemCategory.Weapon) && it.CanRust();}
	public static bool IsFireproofableA(Item it) {return it.type.IsArmour() && it.CanBurn();}
	public static bool IsFireproofableC(Item it) {return it.CanBurn() && it.type.mainMaterial == ItemMaterialType.Cloth;}
	public static bool IsIdentifableArmour(Item it) {return it.type.IsArmour() && IsIdentifableByShop(it);}
	public static bool IsRing(Item it) {return it.type.category == ItemCategory.Ring;}
	public static bool IsAmulet(Item it) {return it.type.category == ItemCategory.Amulet && !it.type.unique;}
	public static bool IsSuit(Item it) {return it.type.category == ItemCategory.Suit;}
	public static bool IsSuitOrScales(Item it) {return it.type.category == ItemCategory.Suit || (it.type.category == ItemCategory.Tool && it.type.identifiedName.EndsWith("dragon scale"));}
	public static bool IsRobe(Item it) {return it.type.category == ItemCategory.Robe;}
	public static bool IsAdjustableArmour(Item it) {var ar = it as Armour; return ar != null && ar.type.mainMaterial != ItemMaterialType.Cloth && ar.IsAdjustable() && !ar.WillFit(Player.creature.monsterType);}
	public static bool IsAdjustableClothes(Item it) {var ar = it as Armour; return ar != null && ar.type.mainMaterial == ItemMaterialType.Cloth && ar.IsAdjustable() && !ar.WillFit(Player.creature.monsterType);}
	
	public static bool IsPieIngredient(Item it)
		{
		return it.type.category == ItemCategory.Food &&
			it.type.identifiedName != "pie" &&
			!it.type.appearance.name.EndsWith("bread") &&
			!it.type.appearance.name.EndsWith("cheese");
		}
		
	public static bool IsIdentifableByShop(Item it)
		{
		// Depends on ShopServiceInfo.currentShop being set, since it asks the active shop whether
		// it deals in this item.
		return (!it.type.identified || !it.enchantmentKnown) && ShopServiceInfo.currentShop.CanIdentify(it);
		}
	
	// Comppound items have big bonuses for some shop services
	public static float CompoundBonusValue(Item item)
		{
		// Only compounded items earn a bonus; suits are checked first, so a compounded suit gets
		// 3000 even if another test would also match.
		return item.compoundedItem ? 
			(IsSuit(item) ? 3000 : 
				(IsWeaponButNotStaffOrArrow(item) ? 2000 :
					(IsRobe(item) ? 1500 : 0))) : 0;
		}

	
	/// Color of the shop type on the minimap
	public override Color MapColor()
		{
		if (shopKeeper)
			return shopKeeper.peace.Off() ? new Color(1, 0.3f, 0.3f) : (storeCredit <= 0 ? base.MapColor() : new Color(0, 1, 0));
		else
			return new Color(0.5f, 1, 0.5f);
		}
	
	/// Label for specific wall
	public override string Label()
		{
		return description;
		}
	
	public override void SerializeTo(TextTree t)
		{
		t.Add("shopKeeper", shopKeeper);
		t.Add("chest", chest);
		t.Add("storeCredit", storeCredit);
		t.Add("customerStatus", (int)customerStatus, 0);
		// Places are written by index, so Deserialize relies on the same places array in the same
		// order from Init.
		var n = t.Add("places");
		for (int i=0; i<places.Length; ++i)
			n.Add(i.ToString(), places[i].lastItemPlaced);
		}
	
	public override void Deserialize(TextTree t)
		{
		shopKeeper = t.GetCreature("shopKeeper");
		// Links the restored keeper back to this shop, as FirstEnabled does for a freshly made
		// one.
		if (shopKeeper)
			shopKeeper.specialWalls = this;
		chest = t.GetItem("chest") as Container;
		storeCredit = t.GetInt("storeCredit");
		customerStatus = (CustomerStatus)t.GetInt("customerStatus", 0);
		var n = t.Subtree("places");
		// Needs places already filled by Init; Init shuffles them with room.rnd, so the order only
		// lines up if that generator gives the same sequence.
		for (int i=0; i<places.Length; ++i)
			places[i].lastItemPlaced = n.GetItem(i.ToString());
		}
	
	public override bool IsSecure() {return isSecure;}

	/// Common code before any subclass starts stocking items
	public override void Init()
		{
		// Find placement positions
		places = GetComponentsInChildren<ShopItemPlace>(true);

		// Choose random order to fill servers (for diversity)
		UtilCS.Shuffle(places, room.rnd);
		
		// Get actual item types for allowed locations
		for (int i=0; i<places.Length; ++i)
			{
			// Starts empty and grows one named group at a time; names that resolve to null are
			// skipped.
			places[i].itemTypes = new ItemType[0];
			foreach (var typeName in places[i].itemTypeNames)
				{
				var types = Dungeon.ItemTypesNamed(typeName);
				if (types != null)
					places[i].itemTypes = Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(ItemType), places[i].itemTypes, types) as ItemType[];
				}
			}
		
		forbiddenToBuyOrSellItemTypes = new ItemType[0];
		foreach (var typeName in forbiddenToBuyOrSell)
			forbiddenToBuyOrSellItemTypes = Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(ItemType), forbiddenToBuyOrSellItemTypes, Dungeon.ItemTypesNamed(typeName)) as ItemType[];
		notGeneratedItemTypes = new ItemType[0];
		foreach (var typeName in alsoNotGenerated)
			notGeneratedItemTypes = Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(ItemType), notGeneratedItemTypes, Dungeon.ItemTypesNamed(typeName)) as ItemType[];
		// The never-generated list always includes the forbidden list, so stock never shows types
		// the shop refuses to trade.
		notGeneratedItemTypes = Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(ItemType), notGeneratedItemTypes, forbiddenToBuyOrSellItemTypes) as ItemType[];

		// Only resolves the keeper type once; an empty creature name leaves mt null and no keeper
		// is made.
		if (mt == null && !string.IsNullOrEmpty(shopKeeperCreature))
			mt = Dungeon.MonsterTypeNamed(shopKeeperCreature);
		}
	
	/// Use shop services
	public IEnumerator ProvideService(ShopService ss)
		{
		ShopServiceInfo.currentShop = this;
		var s = allServices[(int)ss];
		int cost = s.Cost();
		
		// Check if affordable
		if (cost > Player.creature.inventory.TotalCoins() + storeCredit)
			{
			UI.DoQuickMessage("\"You cannot afford that, sorry.\"");
			yield break;
			}

		// Ask for inventory selection
		YieldInstruction y;
		if (s.selection == ShopServiceSelectionType.Single)
			{
			y = UI.DoInventorySelectOneFiltered(Player.creature.inventory, s.action, s.filter);
			if (y != null)
				{
				yield return y;
				// The player backed out of the picker without choosing, so nothing is charged.
				if (!UI.inventorySelectedItem)
					yield break;
				}
			}
		
		else if (s.selection == ShopServiceSelectionType.MultipleWithCounts)
			{
			// 0 marks "nothing selected"; it is set to 1 only once the multiple picker has
			// actually run.
			UI.messageAnswer = 0;
			y = UI.DoInventorySelectMultipleFiltered(Player.creature.inventory, s.action, "Bless", s.filter);
			if (y != null)
				{
				yield return y;
				UI.messageAnswer = 1;
				}
			}
		
		// Apply selected service
		switch (ss)
			{
			case ShopService.Blessing:
				// We already verified selection of multiple items in the selection stage
				// Since each blessed item is charged separately, charge for each blessing, until all affordable is applied
				if (UI.messageAnswer == 0)
					{
					UI.DoMessage(shopKeeper.characterName, "\"Sorry, you have nothing I can bless.\"");
					yield break;
					}
				var tobless = Player.creature.inventory.FlaggedItems();
				foreach (var it in tobless)
					{
					// Stops once the next blessing can no longer be paid for from cash plus
					// credit; items before this point stay blessed and charged.
					if (cost > Player.creature.inventory.TotalCoins() + storeCredit)
						break;
					if (!it.Bless())
						{
						it.bucKnown = true;
						UI.DoQuickMessage(it.LabelThe() + " glows golden.");
						}
					ChargePlayer(cost);
					}
					break;

			case ShopService.Protection:
				if (Player.creature.protection.On())
					UI.DoQuickMessage("You feel your protection will endure longer.");
				// Adds 3600 to protection time whether or not it is already active.
				Player.creature.protection.AddTime(3600);
				ChargePlayer(cost);
				break;
				
			case ShopService.WeaponAppraisal:
				if (!UI.inventorySelectedItem)
					{
					UI.DoMessage(shopKeeper.characterName, "\"You have nothing I can appraise!\"");
					yield break;
					}
				string app1 = UI.inventorySelectedItem.AppraisalOfWeapon();
				UI.DoMessage(shopKeeper.characterName, UI.Quote(app1));
				ChargePlayer(cost);
				break;

			case ShopService.ArmourAppraisal:
				if (!UI.inventorySelectedItem)
					{
					UI.DoMessage(shopKeeper.characterName, "\"You have nothing I can appraise!\"");
					yield break;
					}
				var bef = UI.inventorySelectedItem.LabelX();
				UI.inventorySelectedItem.IdentifySilently();
				UI.inventorySelectedItem.enchantmentKnown = true;
				string app2 = UI.inventorySelectedItem.Appraisal();
				// Names the item only if identifying it changed its label, so the player learns
				// what it really was.
				if (bef != UI.inventorySelectedItem.LabelX()) app2 = "That is " + UI.inventorySelectedItem.LabelA() + ".\n" + UI.Capitalize(app2);
				UI.DoMessage(shopKeeper.characterName, UI.Quote(app2));
				ChargePlayer(cost);
				break;
				
			case ShopService.ItemAppraisal:
				if (!UI.inventorySelectedItem)
					{
					UI.DoMessage(shopKeeper.characterName, "\"You have nothing I can help you with!\"");
					yield break;
					}
				bef = UI.inventorySelectedItem.LabelX();
				UI.inventorySelectedItem.IdentifySilently();
				UI.inventorySelectedItem.enchantmentKnown = true;
				string app3 = UI.inventorySelectedItem.Appraisal();
				if (bef != UI.inventorySelectedItem.LabelX()) app3 = "That is " + UI.inventorySelectedItem.LabelA() + ".\n" + UI.Capitalize(app3);
				UI.DoMessage(shopKeeper.characterName, UI.Quote(app3));
				ChargePlayer(cost);
				break;
				
			case ShopService.BakePie:
				if (!UI.inventorySelectedItem)
					{
					UI.DoMessage(shopKeeper.characterName, "\"You have no ingredients. Sorry, I only have the pastry.\"");
					yield break;
					}
				// The new pie takes its properties from the ingredient before the ingredient is
				// used up.
				var pie = Dungeon.ItemTypeNamed("pie", room.rnd).GenerateInactive(room) as Food;
				var ingredient = UI.inventorySelectedItem as Food;
				pie.SetFromIngredient(ingredient);
				ingredient.UseUp();
				Player.creature.AddToInventory(pie);
				ChargePlayer(cost);
				break;
				
			case ShopService.Identify:
				if (!UI.inventorySelectedItem)
					{
					UI.DoMessage(shopKeeper.characterName, "\"You have nothing I can help you with, sorry.\"");
					yield break;
					}
				UI.inventorySelectedItem.IdentifyTypeAndEnchantment();
				ChargePlayer(cost);
				break;
				
			case ShopService.Rustproofing:
				if (!UI.inventorySelectedItem)
					{
					UI.DoMessage(shopKeeper.characterName, "\"You have nothing that can rust.\"");
					yield break;
					}
				UI.inventorySelectedItem.MakeRustproof();
				ChargePlayer(cost);
				break;
				
			case ShopService.Fireproofing:
				if (!UI.inventorySelectedItem)
					{
					UI.DoMessage(shopKeeper.characterName, "\"You have nothing that can burn.\"");
					yield break;
					}
				UI.inventorySelectedItem.MakeFireproof();
				ChargePlayer(cost);
				break;
				
			case ShopService.AdjustArmour:
			case ShopService.AdjustCloth:
				// Only the armour service checks material here; the cloth service relies on its
				// filter to pass only cloth.
				if (ss == ShopService.AdjustArmour && UI.inventorySelectedItem)
					{
					var mat = UI.inventorySelectedItem.type.mainMaterial;
					if (UI.inventorySelectedItem.type.IsMineral())
						{
						UI.DoMessage(shopKeeper.characterName, "\"Sorry, " + UI.inventorySelectedItem.LabelA() + " is hewn from a single piece. It cannot be adjusted.\"") ;
						yield break;
						}
					else if (!UI.inventorySelectedItem.type.IsMetal() && mat != ItemMaterialType.Leather)
						{
						UI.DoMessage(shopKeeper.characterName, "\"Sorry, I only work with leather and metals, " + UI.inventorySelectedItem.LabelYour() + " is made from " + Dungeon.ItemMaterialTypeName(mat) + ".\"") ;
						yield break;
						}
					}
				var toAdjust = UI.inventorySelectedItem as Armour;
				if (!toAdjust)
					{
					UI.DoMessage(shopKeeper.characterName, "\"You have nothing that I can adjust.\"") ;
					yield break;
					}
				// A count above 1 means the resize needs extra copies of the same type as
				// material.
				int need = toAdjust.RelativeCount(Player.creature.monsterType);
				if (need > 1)
					{
					// Ask for extra items required
					var have = Player.creature.inventory.Count(toAdjust.IsSameItemType);
					// Needs need - 1 extras, since the item being adjusted counts as one.
					if (have < need - 1)
						{
						UI.DoMessage(shopKeeper.characterName, "\"Sorry, I will need " + Util.NumberAsWords(need-1) + " more like it for materials.\"") ;
						yield break;
						}
					Item[] toUse = new Item[]{};
					// Asks again until exactly need - 1 items are flagged; an empty pick or no
					// eligible items cancels.
					while (toUse.Length != need-1)
						{
						if ((y = UI.DoInventorySelectMultipleFiltered(Player.creature.inventory, "More", "Give", toAdjust.IsSameItemType)) != null)
							{
							UI.SetCurrentMessageText("\"I need " + Util.NumberAsWords(need-1) + " more like it for materials.");
							yield return y;
							toUse = Player.creature.inventory.FlaggedItems();
							if (toUse.Length == 0)
								yield break;
							}
						else
							yield break;
						}
					// Take the extra items
					foreach (var it in toUse) it.UseUp();
					}
				// Adjust the item size
				toAdjust.ResizeForCreature(Player.creature.monsterType);
				ChargePlayer(cost);
				break;
			
			case ShopService.ReforgeWeapon:
			case ShopService.ReforgeArmour:
			case ShopService.TailorMagical:
				string action = ss == ShopService.TailorMagical ? "tailor" : "reforge";
				var reforge = UI.inventorySelectedItem;
				if (!reforge)
					{
					UI.DoMessage(shopKeeper.characterName, "\"You have nothing I can " + action + ", sorry.\"");
					yield break;
					}
				if (reforge.type.unique)
					{
					reforge.IdentifyType();
					UI.DoMessage(shopKeeper.characterName, "\"" + reforge.LabelThe() + " is beyond my ability to " + action + "!\"");
					yield break;
					}
				if (reforge.compoundedItem)
					{
					UI.DoMessage(shopKeeper.characterName, "\"" + reforge.LabelYour() + " is already powerful, I can do no more!\"");
					yield break;
					}
				
				if (reforge.type.category == ItemCategory.Tool)
					{
					// Reforging suit of dragon scale mail
					var scalesNeeded = (int)(Armour.WeightScaleForCreature(ItemCategory.Suit, Player.creature.monsterType) * 25);
					if (reforge.count < scalesNeeded)
						{
						// The message asks for five more than strictly needed.
						UI.DoMessage(shopKeeper.characterName, "\"Sorry, I'll need about " + (scalesNeeded+5) + " to make something from those.\"");
						yield break;
						}
					var suit = Dungeon.ItemTypeNamed(reforge.type.identifiedName + " mail", room.rnd).GenerateInactive(room);
					if (suit)
						{
						suit.enchantment = 0;
						suit.buc = BUC.Uncursed;
						// With more than 7 spare scales the stack is kept and only scalesNeeded to
						// scalesNeeded + 3 are taken; otherwise the whole stack is used.
						if (reforge.count > scalesNeeded + 7)
							{
							UI.DoMessage("A new item!", shopKeeper.characterName + " makes some of them into " + suit.LabelA());
							reforge.count = reforge.count - (room.rnd.Next(4) + scalesNeeded);
							}
						else
							{
							UI.DoMessage("A new item!", shopKeeper.characterName + " makes them into " + suit.LabelA());
							reforge.UseUp();
							}
						Player.creature.AddToInventory(suit);
						}
					else
						{
						UI.DoMessage(shopKeeper.characterName, "\"Sorry, I've lost the blueprints for that.\"");
						yield break;
						}
					}
				else
					{
					// Reforging equipped magical item
					if ((y = UI.DoInventorySelectOneFiltered(Player.creature.inventory, "Bind...", ss == ShopService.ReforgeWeapon ? new Func<Item, bool>(Shop.IsRing) : new Func<Item, bool>(Shop.IsAmulet))) != null)
						{
						UI.SetCurrentMessageText("\"Choose " + (ss == ShopService.ReforgeWeapon ? "a ring" : "an amulet") + " to bind to " + reforge.LabelThe() + ".\"");
						yield return y;
						if (UI.inventorySelectedItem == null)
							yield break;
						}
					else
						{
						UI.DoMessage(shopKeeper.characterName, "\"Sorry, you don't have " + (ss == ShopService.ReforgeWeapon ? "a ring" : "an amulet") + " to bind to " + reforge.LabelThe() + ".\"");
						yield break;
						}
					// After this the item is compounded, so it cannot be reforged again and earns
					// CompoundBonusValue.
					reforge.CompoundWith(UI.inventorySelectedItem, 1);
					UI.DoMessage("A new item!", shopKeeper.characterName + " " + Util.Plural(action, true) + " them into " + reforge.LabelA());
					reforge.MakeErosionProof();
					reforge.MakeDecayProof();
					}
				ChargePlayer(cost);
				break;
			}
		}
	
	public IEnumerator DoServices()
		{
		ShopServiceInfo.currentShop = this;
		string[] ans = new string[0];
		Texture[] icons = new Texture[0];
		foreach (var ss in services)
			{
			var sv = allServices[(int)ss];
			// Each menu entry shows the label and the current price, so prices follow the player's
			// charisma and commerce at the time the menu opens.
			ans = Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), ans, new string[]{sv.label + "\n" + sv.Cost() + " coins"}) as string[];
			// Falls back to the icon of the first item type when a service has no icon.
			icons = Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Texture), icons, new Texture[]{sv.icon ? sv.icon : Dungeon.instance.itemTypes[0].Icon()}) as Texture[];
			}
		var y = UI.DoList(ans, icons, shopKeeper.characterName, "\"How can I be of service?\"");
		UI.inventoryShop = this;
		UI.inventoryShopMode = ShopMode.Services;
		yield return y;
		// A negative answer means the list was cancelled.
		if (UI.messageAnswer < 0)
			yield break;
		Player.didInteract = true;
		// Run as its own coroutine so this menu coroutine can end.
		StartCoroutine(ProvideService(services[UI.messageAnswer]));
		}
	
	public override void Update()
		{
		// Bring shopkeeper back to his position if he's wandered out
		if (shopKeeper != null && shopKeeper.IsAlive() && shopKeeper.peace.Off() && !shopKeeperInHall && shopKeeper.transform.position.z > 2)
			shopKeeper.TeleportTo(room);
		}

	private void PrepareAsNewStock(Item it)
		{
		// Reveals the enchantment with chance identifyEnchantmentRate; unique items are only
		// revealed when identifyUniqueItemEnchantment is set.
		if (identifyEnchantmentRate > room.rnd.NextSingle() && (!it.type.unique || identifyUniqueItemEnchantment))
			it.enchantmentKnown = true;
		// Adds a random bonus from 0 to extraEnchantment inclusive.
		it.enchantment = it.enchantment + room.rnd.Next(extraEnchantment+1);
		if (forceNonCursed && it.buc == BUC.Cursed)
			it.buc = BUC.Uncursed;
		it.SetShopForm(true);
		// A shop with no keeper creature does not claim ownership, so its stock is free to take.
		if (!string.IsNullOrEmpty(shopKeeperCreature))
			it.shopOwner = this;
		}
	
	/// The first time a shop is built, this method should be called to initialize the contents
	public override void FirstEnabled()
		{
		if (!string.IsNullOrEmpty(chestType))
			{
			// Any contents the chest comes with are cleared so it only holds shop goods and cash.
			chest = Dungeon.ItemTypeNamed(chestType, room.rnd).Generate(transform.TransformPoint(chestLocation), ItemType.InitialRotation(ItemCategory.Container, 0.5f), room) as Container;
			chest.DestroyContents();
			PositionChest();
			chest.shopOwner = this;
			}
		
		// Generate shopkeeper (if different from main creature in the room)
		if (mt != null)
			shopKeeper = Dungeon.instance.GenerateMonster(room, mt);
		if (shopKeeper)
			{
			shopKeeper.AddInventory(shopKeeperExtraInventory, true);
			shopKeeper.specialWalls = this;
			shopKeeper.sleep.Set(false);
			shopKeeper.alert.Set(true);
			shopKeeper.peace.Set(true);
			// Removes equipped weapons one at a time until none remain.
			while (shopKeeperUnwield)
				{
				var unlucky = shopKeeper.FirstEquipped(ItemCategory.Weapon);
				if (unlucky)
					shopKeeper.Unequip(unlucky);
				else
					break;
				}
			shopKeeper.FaceDirection(shopKeeperFaceDirection);
			if (!string.IsNullOrEmpty(shopKeeperPeacefulAnimation))
				shopKeeper.idlePeacefulAnim = shopKeeperPeacefulAnimation;
			var spos = transform.TransformPoint(shopKeeperStartPosition);
			// Logs an error if the keeper cannot reach the start point, but still sets it as his
			// target.
			if (Dungeon.instance.TryMoveCreatureAt(shopKeeper.transform.position, spos, shopKeeper).hit)
				Debug.LogError("Shopkeeper cannot be positioned.");
			shopKeeper.targetLocation = spos;

			if (shopKeeperNames)
				{
				var cands = shopKeeperNames.text.Split(new char[]{'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
				if (shopKeeperNameRandomized)
					shopKeeper.characterName = StartRoom.RandomName(cands, shopKeeperFirstNames ? 20 : 40, room.rnd);
				else
					shopKeeper.characterName = cands[room.rnd.Next(cands.Length)];
				}
			if (shopKeeperFirstNames)
				{
				var cands = shopKeeperFirstNames.text.Split(new char[]{'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
				// Puts a first name before whatever name is already set, which may be empty here
				// and is then filled in below.
				shopKeeper.characterName = StartRoom.RandomName(cands, 19, room.rnd) + " " + shopKeeper.characterName;
				}
			if (string.IsNullOrEmpty(shopKeeper.characterName))
				shopKeeper.GenerateCharacterName();
			
			// Put some money in register
			if (shopKeeperCash > 0)
				{
				// A keeper in the hall carries the cash; one in his shop keeps it in the chest if
				// there is one.
				if (shopKeeperInHall || !chest)
					shopKeeper.inventory.AddCoins(shopKeeperCash);
				else
					chest.inventory.AddCoins(shopKeeperCash);
				}
			}
			
		// Calculate how many items to sell
		int count = room.rnd.Dice(sellCountDice);
		int lastPlaced = 0;
		ItemCategory category = default(ItemCategory);
		for (int i=0; i<count; ++i)
			{
			// Look for location for item
			int type = room.rnd.Next(sell.Length + sellItemTypes.Length);
			ItemType itype;
			if (type < sell.Length)
				{
				category = sell[type];
				// Select item type randomly
				itype = ItemType.ChooseRandom(category, room.rnd);
				// Keeps picking until the type is not excluded; if every type in a category is
				// excluded this never stops.
				while (System.Array.IndexOf(notGeneratedItemTypes, itype) >= 0) // skip types that should not be generated
					itype = ItemType.ChooseRandom(category, room.rnd);
				}
			else
				{
				itype = Dungeon.ItemTypeNamed(sellItemTypes[type - sell.Length], room.rnd);
				// An unknown name is only logged, and nothing is stocked for it.
				if (itype == null)
					{
					UnityEngine.Debug.Log("Bad shop item: " + sellItemTypes[type - sell.Length]);
					continue;
					}
				else
					category = itype.category;
				}
			
		    // Try to place item at specified locations, placing each at the next availabe location in order each time
		    bool placed = false;
			// Starts from the first place that may still be free, since earlier places are filled
			// in order.
			for (int j=lastPlaced; !placed && j<places.Length; ++j)
				{
				// Try to add item here
				if (!places[j].lastItemPlaced || places[j].lastItemPlaced.shopOwner != this)
				if (System.Array.IndexOf(places[j].categories, category) >= 0 || System.Array.IndexOf(places[j].itemTypes, itype) >= 0)
					{
					var where = places[j].transform.position;
					var as_purchased = places[j].transform.rotation * Quaternion.Euler(Dungeon.categoryShopFormRotation[(int) category]);
					var it = itype.Generate(where, as_purchased, room);
					places[j].lastItemPlaced = it;
					PrepareAsNewStock(it);
					// Only moves the start forward when the first free place was used, so skipped
					// places are tried again for later items.
					if (j==lastPlaced) ++lastPlaced;
					placed = true;
					}
				}
				// Items with no matching place go into the chest only when allowed; this assumes a
				// chest exists.
				if (!placed && fallbackStockToChest)
					{
					var it = itype.GenerateInactive(room);
					PrepareAsNewStock(it);
					chest.Add(it);
					}
			}

		}
	
	private void PositionChest()
		{
		chest.transform.position = transform.TransformPoint(chestLocation);
		// Puts the chest back at its fixed spot with the same rotation it was made with.
		chest.transform.rotation = ItemType.InitialRotation(ItemCategory.Container, 0.5f);
		chest.SetActive(true);
		}

	/// Add specific item to stock
	public void AddToStock(Item it)
		{
		ItemType type = it.type;
		ItemCategory category = type.category;
		// Only shops with a keeper put goods on display; the others send everything to the chest.
		if (!string.IsNullOrEmpty(shopKeeperCreature))
			for (int j=0; j<places.Length; ++j)
				if (!places[j])
					continue;
				else if (!places[j].lastItemPlaced || places[j].lastItemPlaced.shopOwner != this)
				if (System.Array.IndexOf(places[j].categories, category) >= 0 || System.Array.IndexOf(places[j].itemTypes, type) >= 0)
					{
					places[j].lastItemPlaced = it;
					// Deactivated while moved and restyled, then shown again at the place.
					it.SetActive(false);
					it.transform.position = places[j].transform.position;
					it.transform.rotation = places[j].transform.rotation * Quaternion.Euler(Dungeon.categoryShopFormRotation[(int) category]);
					it.SetShopForm(true);
					it.SetActive(true);
					it.shopOwner = this;
					return;
					}
		// Current shop cannot hold this, store in the chest
		if (it == chest)
			PositionChest();
		else
			{
			chest.Add(it);
			it.shopOwner = this;
			}
		}
	
	/// When a player enters, the shopkeeper may wish to interact
	public override void PlayerEnter()
		{
		if (ShopKeeperPresent() && shopKeeper.peace.On())
			{
			switch (customerStatus)
				{
				case CustomerStatus.Unmet:
					// First visit greets the player and moves the status to Neutral.
					UI.DoQuickMessage("\"Welcome to " + shopKeeper.characterName + "'s " + description + "\"");
					customerStatus = CustomerStatus.Neutral;
					break;
				case CustomerStatus.Neutral:
				case CustomerStatus.Good:
					UI.DoQuickMessage("\"Welcome back to " + shopKeeper.characterName + "'s " + description + "\"");
					break;
				case CustomerStatus.Bad:
					UI.DoQuickMessage("\"Welcome back. Don\'t touch anything!\"");
					break;
				}
			}
		}
	
	/// If the shop is disabled while the player is taking things out of it without having paid for them,
	/// the shopkeeper should be notified
	public override void OnDisable()
		{
		// Only set while PlayerExit waits for an open dialog, so leaving during that wait still
		// counts as theft.
		if (sneakyTheft)
			{
			var taken = GetOwned(Player.creature.inventory);
			if (taken.Length > 0 || storeCredit < 0)
				{
				UI.DoQuickMessage("You feel very guilty.");
				if (taken.Length != 0)
					Steal(taken, true);
				}
			}
		}
	
	/// When a player exits, the shopkeeper may wish to interact,
	/// to see you are leaving with wares you did not pay for
	public override IEnumerator PlayerExit()
		{
		if (ShopKeeperPresent())
			{
			// Higher level larceny may cause a player to be overlooked
			if (Player.larceny.Value() == 3 && customerStatus != CustomerStatus.Bad
						&& !(Player.creature.INT.Value() + Player.creature.CHA.Value() <= Player.creature.rnd.Next(40)))
				{
				var items = GetOwned(Player.creature.inventory);
				if (items.Length > 0)
					{
					UI.DoQuickMessage("The shopkeeper doesn't notice your larceny!");
					Steal(items, false);
					}
				yield break;
				}
			
			// Marks the wait so OnDisable can catch theft if the shop is turned off before the
			// dialog closes.
			sneakyTheft = true;
			if (UI.mode != UIMode.None)
				{
				while (UI.mode != UIMode.None)
					yield return null;
				// One more frame lets OnDisable run before the flag is cleared.
				yield return null; // zero-delay for OnDisable
				}
			sneakyTheft = false;
			
			bool soldAny = false, apologized = false;
			// Remembers whether the keeper was peaceful so he calms down again only if he started
			// that way.
			bool mollify = shopKeeper.peace.On();
			while (true)
				{
				Item[] items = GetOwned(Player.creature.inventory);
				// The keeper turns hostile as soon as the player holds unpaid goods.
				if (items.Length > 0)
					shopKeeper.peace.Set(false);
				// Once the player is no longer in a room connected to the shop, everything still
				// held is treated as stolen.
				if (!Player.creature.CurrentRoom().IsDirectlyXConnectedTo(room))
				 	{
					// Player is leaving
					if (items.Length > 0 || storeCredit < 0)
						{
						UI.DoQuickMessage("You feel guilty.");
						if (items.Length != 0)
							Steal(items, true);
						}
					yield break;
					}
				
				int total = Price(items);
				// Nothing held and no debt: the visit ends with the happy or normal message.
				if (items.Length == 0 && storeCredit >= 0)
					{
					if (mollify)
						shopKeeper.peace.Set(true);
					string msg = soldAny ? messageHappy : messageNormal;
					msg = msg.Replace("%t", Player.creature.monsterType.Label1());
					UI.DoQuickMessage("\"" + msg + "\"");
					yield break;
					}
				else if (total <= storeCredit)
					{
					UI.DoQuickMessage("\"I'll just subtract those items from your credit.\"");
					soldAny = true;
					if (mollify)
						shopKeeper.peace.Set(true);
					SellTaken(items);
					}
				else
					{
					string msg = "\"You " + (soldAny ? "still " : "") + "owe me " + (total-storeCredit) + " coins.\"" ;
					string[] options = items.Length > 0 ? new string[] {"Return Items", "Run!", "Pay"} : new string[] {"Sell Items", "Run!", "Pay"};
					// Taking the shop's own chest allows only returning or running.
					if (System.Array.IndexOf(items, chest) >= 0)
						{
						msg = "\"Where are you going with my chest?\"" ;
						options = new string[] {"Return Items", "Run!"};
						}
					yield return UI.DoModalDialog(shopKeeper.characterName, msg, options);
					// Answer 2 is Pay; 0 returns or sells items and loops back to check again;
					// anything else is Run.
					if (UI.messageAnswer == 2)
						{
						soldAny = true;
						if (mollify)
							shopKeeper.peace.Set(true);
						SellTaken(items);
						}
					else if (UI.messageAnswer == 0)
						{
						if (mollify)
							shopKeeper.peace.Set(true);
						yield return Player.SellToShop(this);
						}
					else
						{
						Steal(items, true);
						yield break;
						}
					}
				}
			}
		}
	
	/// The shop stock was stolen; immediate removal and gameplay consequences
	public void Steal(Item[] items, bool caught)
		{
		// Priced before ownership is cleared, while items still count as this shop's stock.
		int stolenValue = Price(items);
		foreach (var it in items)
			{
			it.shopOwner = null;
			if (it == chest)
				{
				// Its contents that are the shop's goods are among the items, priced already.
				foreach (var cit in chest.inventory.items)
					{
					if (cit.shopOwner != this)
						stolenValue += Price(cit)*cit.count;
					cit.shopOwner = null;
					}
				chest = null;
				// Taking the chest adds its contents' value plus 100 for the chest.
				stolenValue += 100;
				}
			}
		if (caught)
			{
			// Only a caught theft becomes debt and makes the keeper hostile.
			storeCredit -= stolenValue;
			if (ShopKeeperPresent())
				{
				shopKeeper.peace.Set(false);
				shopKeeper.AlertFriends(10);
				}
			}
		}
	
	/// Initiate shop Interaction when player enters
	public override IEnumerator Interact() {return Player.DoShop(this);}
	
	/// Adjust prices depending on opinion of shopkeeper towards you
  	public float CustomerFavourAdjustment()
		{
		float cha = Player.creature.CHA.Value();
		if (customerStatus == CustomerStatus.Bad)
			cha = 1;
		float favour = 0.25f;
		// Favour falls 0.05 per charisma point: 10 gives 0.5, 17 gives 0.15, and 18 or more gives
		// 0.1.
		if (cha < 18)
			favour = (20 - cha)*0.05f;
		else
			favour = 0.1f;
		return favour;
		}
	
	/// Calculate price of a single item
	public int Price(Item it)
		{
		int baseTotal = it.ShopCost();
		// Coins are always worth their face value.
		if (it.type.category == ItemCategory.Coin)
			return baseTotal;
		float adjust = CustomerFavourAdjustment() * Dungeon.commerceMarginMultiplier[(int)Player.commerce.Value()];
		bool stocked = System.Array.IndexOf(sell, it.type.category) >= 0;
		// Gems always count as stocked, so they are not discounted.
		if (it.type.category == ItemCategory.Gem) stocked = true; // Poor pawnbrokers have no gem servers
		// Top commerce skill removes the unstocked discount.
		if (Player.commerce.Value() == 3) stocked = true;
		int roundTo = 1;
		// Items the shop does not own are bought from the player below base price; its own stock
		// is sold above it. For example a base of 100 with adjust 0.2 gives 80 to buy and 120 to
		// sell, before the unstocked rates.
		if (it.shopOwner != this || adjust == 0) // Fix for appearance of discrepancy between selling and buying the same item from a shop
			return (int)(Mathf.CeilToInt((baseTotal * (1-adjust)) / roundTo) * roundTo * (stocked ? 1 : buyUnsoldRate));
		else
			return (int)(Mathf.CeilToInt((baseTotal * (1+adjust)) / roundTo) * roundTo * (stocked ? 1 : sellUnsoldRate));
		}
		
	/// Calculate cost of a list of items
	public int Price(Item[] items)
		{
		int total = 0;
		// Price is per unit, so it is multiplied by the stack count; null entries are skipped.
		foreach (var it in items) if (it) total += Price(it)*it.count;
		return total;
		}
	
	/// Calculate cost of a list of items
	public int Price(Inventory inv)
		{
		int total = 0;
		for (int i=0; i<inv.items.Length; ++i)
			if (inv.flags[i] != 0)
				{
				Item it = inv.items[i];
				if (it && inv.flags[i] != 0)
					{
					// Here the flag holds how many of the stack are chosen.
					total += Price(it) * inv.flags[i];
					}
				}
		return total;
		}
	
	/// Label for the price of an item
	public string PriceLabel(Item it, int n)
		{
		if (it == chest)
			return "not for sale";
		else
			{
			var c = it as Container;
			if (c && c.inventory.items.Length > 0)
				return Price(it) + " coins (including contents)";
			else
				return Price(it) + ((n > 1 || it.count > 1) ? " coins each" : " coins");
			}
		}
	
	/// Is the item a stocked item of this shop?
	public bool OwnsItem(Item it)
		{
		// Ownership lapses once the keeper is dead.
		return ShopKeeperAlive() && it.shopOwner == this;
		}
	
	/// Is the item a stocked item of this shop and not the special shop chest?
	public bool OwnsItemNotChest(Item it)
		{
		return it != chest && ShopKeeperAlive() && it.shopOwner == this;
		}

	/// Is the item not a stocked item of this shop?
	public bool NotOwnsItem(Item it)
		{
		return !ShopKeeperAlive() || it.shopOwner != this;
		}
	
	/// Return owned items from an inventory, including ones in possessed containers
	public Item[] GetOwned(Inventory inv)
		{
		Item[] r = new Item[0];
		foreach (var it in inv.items)
			{
			// Searches nested containers too, so goods hidden in bags are still found.
			if (it.shopOwner == this)
				r = Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Item), r, new Item[]{it}) as Item[];
			Container container = it as Container;
			if (container)
				r = Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Item), r, GetOwned(container.inventory)) as Item[];
			}
		return r;
		}
	
	/// Is the shopkeeper willing to asses the properties of this item type?
	public bool CanIdentify(Item it)
		{
		return System.Array.IndexOf(sell, it.type.category) >= 0 && System.Array.IndexOf(forbiddenToBuyOrSellItemTypes, it.type) < 0;
		}

	/// Is the shopkeeper willing to purchase this item?
	public bool WillBuy(Item it)
		{
		// Goods this shop already owns can always be handed back.
		if (it.shopOwner == this) // Fix for appearance of discrepancy between selling and buying the same item from a shop
			return true;
		if (it.equipped)
			return false;
		var c = it as Container;
		if (c && c.ContainsStolenItems(this))
			return false;
		if (buy == ShopBuyType.Nothing)
			return false;
		// Bought goods are stored in the chest, so a shop without one buys nothing.
		if (!chest)
			return false;
		// Only buy categories which we also sell.
		// However, allow the SameTypes mode to buy items which we generally sell
		bool canSell = System.Array.IndexOf(sell, it.type.category) >= 0;
		if (buy == ShopBuyType.SameTypes && !canSell)
			return false;
		// Never buy cash (since we already have it)
		if (it.type.category == ItemCategory.Coin)
			return false;
		// Never buy forbidden types
		if (System.Array.IndexOf(forbiddenToBuyOrSellItemTypes, it.type) >= 0)
			return false;
		// Never buy free things
		if (it.ShopCost() == 0)
			return false;
		
		return true;
		}
	
	/// Access to inventory in this shop (both generally stocked and specially owned items that have not been stolen)
	public Inventory GetInventory()
		{
		// Includes owned items on display within the shop's width plus 5, then non-coin chest
		// contents.
		var r = Inventory.FilteredInRange(Center(), Width() + 5, OwnsItemNotChest); 
		if (chest)
			foreach (var it in chest.inventory.items)
				if (it.type.category != ItemCategory.Coin)
					r.AppendToTemporary(it);
		return r;
		}


	private void Unown(Item item)
		{
		item.shopOwner = null;
		// Frees the display place so new stock can go there.
		for (int i=0; i<places.Length; ++i)
			if (places[i].lastItemPlaced == item)
				places[i].lastItemPlaced = null;
		}

	/// Sell items
	public void SellTaken(Item[] items)
		{
		// Passing null flags makes unaffordable entries null, so those are skipped below.
		int stolen = SellFlagged(items, null);
		foreach (var it in items)
			if (it)
				Unown(it);
		ChargePlayer(stolen);
		}
	
	/// Sell flagged items
	public void SellFlagged(Inventory inv)
		{
		int total = SellFlagged(inv.items, inv.flags);
		// Flagged items move to the player and Unown is called on each.
		inv.MoveFlaggedTo(Player.creature, Unown);
		ChargePlayer(total);
		}
	
	/// Take player's money for services rendered
	public void ChargePlayer(int total)
		{
		// Nothing to charge and no debt means there is nothing to report.
		if (total == 0 && storeCredit >= 0)
			return;
		if (ShopKeeperPresent())
			{
			// Credit larger than the total pays it all; credit equal to the total goes through the
			// else branch and reaches 0.
			if (storeCredit > total)
				{
				storeCredit -= total;
				total = 0;
				UI.DoQuickMessage("\"Your store credit is now " + storeCredit + " coins.\"");
				}
			else
				{
				if (storeCredit > 0)
					UI.DoQuickMessage("\"Your store credit is now used.\"");
				// Credit is used first, then cash; any amount past the cash becomes debt. For
				// example credit 20, cost 100, cash 50 takes 50 coins and leaves credit -30.
				total -= storeCredit;
				storeCredit = 0;
				int cash = Player.creature.inventory.TotalCoins();
				if (total > cash)
					{
					storeCredit -= (total-cash);
					total = cash;
					}
				if (total != 0)
					{
					Sound.coins.Play(shopKeeper.HotSpot());
					Player.creature.inventory.RemoveCoins(total);
					shopKeeper.inventory.AddCoins(total);
					UI.DoQuickMessage("That cost you " + total + " coins.");
					}
				}
			}
		else
			{
			// With no keeper present the whole cost becomes debt.
			storeCredit -= total;
			UI.DoQuickMessage("That will cost you " + total + " coins... someday.");
			}
		}

	/// Sell flagged items
	private int SellFlagged(Item[] items, int[] flags)
		{
		bool affordable = ShopKeeperPresent();
		int total = 0;
		for (int i=0; i<items.Length; ++i)
			{
			var it = items[i];
			// The chest is refused only while the keeper is present.
			if (it == chest && affordable)
				{
				UI.DoQuickMessage("\"That chest is not for sale.\"");
				if (flags != null)
					flags[i] = 0;
				continue;
				}
			
			if (flags == null || flags[i] != 0)
				{
				int cost = Price(it);
				if (flags != null) cost *= flags[i];
				// Without a keeper the player is not limited by what they can pay.
				if (total + cost <= Player.creature.inventory.TotalCoins() + storeCredit || !affordable)
					{
					total += cost;
					continue;
					}
				else
					{
					UI.DoQuickMessage("You cannot afford " + it.LabelThe());
					if (flags != null) flags[i] = 0;
					else items[i] = null;
					}
				}
			}
		return total;
		}
		
	/// Buy items
	public void Buy(Item[] items)
		{
		BuyFlagged(items, null);
		}
	
	/// Buy flagged items
	public void BuyFlagged()
		{
		var inv = Player.creature.inventory;
		BuyFlagged(inv.items, inv.flags);
		}
	
	/// Buy flagged items
	public void BuyFlagged(Item[] items, int[] flags)
		{
		int total = 0;
		Item[] bought = new Item[0];
		int weapons = 0;
		for (int i=0; i<items.Length; ++i)
			{
			Item it = items[i];
			if (flags == null || flags[i] != 0)
			 {
			// An item that cannot be unequipped is dropped from a flagged sale.
			if (it.equipped && !it.DoAction("Unequip") && flags != null)
					flags[i] = 0;
			if (flags == null ? !it.equipped : flags[i] != 0)
				{
				// Returning the shop's own goods earns nothing.
				if (it.shopOwner != this)
					{
					var f = flags == null ? it.count : flags[i];
					// Musical instruments and projectiles are not counted as weapons sold.
					if (it.type.category == ItemCategory.Weapon && !it.IsProjectile() && !(it as MusicalInstrument))
						weapons += f;
					total += Price(it) * f;
					}

				// Only the chosen number is split off a stack; the rest stays with the player.
				if (it.type.multiple != 0 && flags != null && flags[i] < it.count)
					it = it.Unmerge(flags[i]);
				
				bought = Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Item), bought, new Item[]{it}) as Item[];
				if (flags != null)
					flags[i] = 0;
				else
					items[i] = null;
				}
			 }
		 	}
		
		Player.achieve.weaponsSold.Add(weapons);

		// Move everything already bought into the shop
		foreach (Item it in bought)
			{
			it.RemoveFromInventories();
			AddToStock(it);
			}
		
		// Process payment
		if (storeCredit < 0 && total > 0)
			{
			if (-storeCredit < total)
				{
				total += storeCredit;
				storeCredit = 0;
				UI.DoQuickMessage("\"You have cleared your debt.\"");
				}
			else
				{
				storeCredit += total;
				total = 0;
				UI.DoQuickMessage("\"You still owe me " + (-storeCredit) + " coins.\"");
				}
			}
		if (total <= 0) return;
		
		var cash = shopKeeper.inventory.TotalCoins();
		if (chest)
			cash += chest.inventory.TotalCoins();
		// If the keeper cannot pay in full, the rest becomes store credit and the player becomes a
		// Good customer.
		if (total > cash)
			{
			storeCredit += total - cash;
			UI.DoQuickMessage("\"You now have store credit of " + storeCredit + " coins.\"");
			customerStatus = CustomerStatus.Good;
			total = cash;
			}
		if (cash > 0)
			{
			// The keeper pays first and the chest covers what remains.
			int remain = shopKeeper.inventory.RemoveCoins(total);
			if (remain != 0)
				chest.inventory.RemoveCoins(remain);
			}
		if (total > 0)
			{
			Sound.coins.Play(Player.creature.HotSpot());
			Player.creature.inventory.AddCoins(total);
			UI.DoQuickMessage("\"Thank-you. " + (total != 1 ? "Here are " + total + " coins.\"" : "Have a coin.\""));
			}
		}
	
	/// Editor helper to show the shopkeeper and chest positions
	public override void OnDrawGizmosSelected()
		{
		Gizmos.color = Color.green;
		if (!string.IsNullOrEmpty(shopKeeperCreature))
			Gizmos.DrawCube(transform.TransformPoint(shopKeeperStartPosition) + new Vector3(0,1,0), new Vector3(0.5f, 2, 0.5f));
		if (!string.IsNullOrEmpty(chestType))
			Gizmos.DrawCube(transform.TransformPoint(chestLocation), new Vector3(1, 0.5f, 0.5f));
		}
	
	/// Unbuild shop
	public override void Unbuild()
		{
		// Chest goods other than coins are destroyed, but only while the keeper is present.
		if (chest && ShopKeeperPresent())
			{
			List<Item> contents = new List<Item>(chest.inventory.items.Length);
			foreach (var it in chest.inventory.items)
				if (it.type.category != ItemCategory.Coin)
					contents.Add(it);
			foreach (Item it in contents)
				UnityEngine.Object.Destroy(it);
			}
		}
	}
