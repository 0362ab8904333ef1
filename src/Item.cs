using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An item or a stack of them (count) of one ItemType: lying in a room, in a creature's inventory
/// (owner), in a container, or on display in a shop (shopOwner).
/// </summary>
public class Item : MonoBehaviour
{
	public ItemType type;
	public Creature owner;
	public Shop shopOwner;
	public int count = 1;
	public int enchantment;
	public bool enchantmentKnown;
	public BUC buc;
	public bool bucKnown;
	public bool equipped;
	public Item compoundedItem;
	public bool rustproof;
	public bool fireproof;
	public bool decayproof;

	public enum Possessive { None, A, The, Your, YourNoBuc }

	public virtual void Awake() { }
	public virtual void Start() { }

	public virtual float Weight() { return type.Weight() * count; }

	public virtual void SerializeTo(TextTree t, int n, bool equip)
	{
		t.Add("type", Array.IndexOf(Dungeon.instance.itemTypes, type));
		t.Add("count", n, 1);
		t.Add("equipped", equip);
		t.Add("enchantment", enchantment, 0);
		t.Add("enchantmentKnown", enchantmentKnown);
		t.Add("buc", (int)buc, 0);
		t.Add("bucKnown", bucKnown);
		t.Add("proof", (rustproof ? 1 : 0) + (fireproof ? 2 : 0) + (decayproof ? 4 : 0), 0);
		t.Add("x", transform.position.x);
		t.Add("y", transform.position.y);
		t.Add("z", transform.position.z);
		if (compoundedItem) t.Add("compoundedItem", compoundedItem);
		// The shop is kept as its room.
		if (shopOwner) t.Add("shop", Array.IndexOf(Dungeon.instance.rooms, shopOwner.room));
	}

	public virtual void Deserialize(TextTree t)
	{
		int i = t.GetInt("type", -1);
		if (i >= 0) type = Dungeon.instance.itemTypes[i];
		count = t.GetInt("count", 1);
		equipped = t.GetBoolean("equipped");
		enchantment = t.GetInt("enchantment", 0);
		enchantmentKnown = t.GetBoolean("enchantmentKnown");
		buc = (BUC)t.GetInt("buc", 0);
		bucKnown = t.GetBoolean("bucKnown");
		int proof = t.GetInt("proof", 0);
		rustproof = (proof & 1) != 0;
		fireproof = (proof & 2) != 0;
		decayproof = (proof & 4) != 0;
		transform.position = new Vector3(t.GetFloat("x"), t.GetFloat("y"), t.GetFloat("z"));
		if (t.Subtree("compoundedItem") != null) compoundedItem = t.GetItem("compoundedItem");
		int shop = t.GetInt("shop", -1);
		if (shop >= 0) shopOwner = Dungeon.instance.rooms[shop].GetComponentInChildren<Shop>(true);
	}

	public virtual Texture Icon() { return type.Icon(); }

	/// <summary>The texture on the item's "Visual" model when it has one, else the type's icon.</summary>
	public Texture SpecificIcon()
	{
		var v = transform.Find("Visual");
		var r = v ? v.GetComponent<Renderer>() : null;
		return r && r.material && r.material.mainTexture ? r.material.mainTexture : type.Icon();
	}

	public virtual string CompareLabel() { return Name(false); }

	// The identified name, else the appearance; "(s)" marks where the plural ending goes, else the
	// word before " of " takes it.
	string Name(bool plural)
	{
		string s = type.identified || string.IsNullOrEmpty(type.appearance.name) ? type.identifiedName : type.appearance.name;
		if (s.Contains("(s)")) return s.Replace("(s)", plural ? "s" : "");
		if (!plural || s.IndexOf('{') >= 0) return Util.Plural(s, plural);
		int of = s.IndexOf(" of ");
		return of > 0 ? Util.Plural(s.Substring(0, of), true) + s.Substring(of) : Util.Plural(s, true);
	}

	/// <summary>
	/// The label: article (possession) or count, BUC when known, enchantment when known, the name,
	/// and the compounded item's name.
	/// </summary>
	public virtual string TypeLabel(Possessive possession, bool plural)
	{
		string s = Name(plural);
		if (enchantmentKnown && Enchantable()) s = Plus(enchantment) + " " + s;
		if (bucKnown && possession != Possessive.YourNoBuc) s = buc.ToString().ToLower() + " " + s;
		if (count != 1) s = count + " " + s;
		else if (possession == Possessive.A) s = ("aeiouAEIOU".IndexOf(s[0]) >= 0 ? "an " : "a ") + s;
		if (possession == Possessive.The) s = "the " + s;
		else if (possession == Possessive.Your || possession == Possessive.YourNoBuc) s = (owner && !owner.IsPlayer() ? owner.My() : "your") + " " + s;
		return compoundedItem ? CompoundLabel(s) : s;
	}

	public virtual string CompoundLabel(string lab)
	{
		return lab + " " + compoundedItem.type.identifiedName.Replace("ring(s) ", string.Empty);
	}

	public virtual string SecondLineDetails()
	{
		var parts = new List<string>();
		if (equipped) parts.Add("equipped");
		if (rustproof) parts.Add("rustproof");
		if (fireproof) parts.Add("fireproof");
		return string.Join(", ", parts);
	}

	public string LabelX() { return TypeLabel(Possessive.None, count != 1); }
	public string LabelA() { return TypeLabel(Possessive.A, count != 1); }
	public string LabelThe() { return TypeLabel(Possessive.The, count != 1); }
	public string LabelYour() { return TypeLabel(Possessive.Your, count != 1); }
	public string LabelYourNoBuc() { return TypeLabel(Possessive.YourNoBuc, count != 1); }

	bool Enchantable() { return type.IsArmour() || type.category == ItemCategory.Weapon; }
	static string Plus(int n) { return (n >= 0 ? "+" : "") + n; }

	// Identification: the type is known for every item of it; the player is told what it is.
	void TellIdentity()
	{
		if (owner && owner.IsPlayer()) UI.DoQuickMessage("That is " + LabelA() + ".");
	}
	public void IdentifyType()
	{
		if (type.identified) return;
		type.identified = true;
		TellIdentity();
	}
	/// <summary>A used item's type becomes known when the player saw it used.</summary>
	public void IdentifyAfterUse() { if (Player.CanSee(this)) IdentifyType(); }
	public void IdentifySilently() { type.identified = true; }
	public void IdentifyTypeAndEnchantment()
	{
		type.identified = true;
		enchantmentKnown = true;
		TellIdentity();
	}

	public string Appraisal()
	{
		return "It weighs " + Weight() + (enchantmentKnown && Enchantable() ? ", is enchanted to " + Plus(enchantment) : "")
			+ " and is worth " + ShopCost() + " coins" + (count != 1 ? " each." : ".");
	}

	public string AppraisalOfWeapon()
	{
		var a = type.weaponAttack;
		if (string.IsNullOrEmpty(a.damageDice)) return "That is no weapon.";
		return "It does " + a.damageDice + (enchantment != 0 ? Plus(enchantment) : "") + " damage"
			+ (a.range > 0 ? " at up to " + a.range + " away." : ".");
	}

	public void Uncurse() { if (buc == BUC.Cursed) buc = BUC.Uncursed; }

	/// <summary>Makes the item blessed; true when it already was, so nothing shows.</summary>
	public bool Bless()
	{
		bool was = buc == BUC.Blessed;
		buc = BUC.Blessed;
		return was;
	}

	/// <summary>
	/// Splits n off the stack: a copy with count n, in the same inventory, container or place.
	/// The whole stack when n is not less than count.
	/// </summary>
	public Item Unmerge(int n)
	{
		if (n <= 0 || n >= count) return this;
		var it = ((GameObject)Instantiate(gameObject)).GetComponent<Item>();
		count -= n;
		it.type = type;
		it.count = n;
		it.owner = null;
		it.equipped = false;
		it.transform.parent = transform.parent;
		it.transform.position = transform.position;
		var c = transform.parent ? transform.parent.GetComponent<Container>() : null;
		if (owner) owner.AddToInventory(it);
		else if (c) c.inventory.AppendToTemporary(it);
		return it;
	}

	/// <summary>Out of its owner's inventory (unequipped) and its container, into the room it is in.</summary>
	public void RemoveFromInventories()
	{
		if (owner) {
			owner.inventory.Remove(this);
			owner = null;
			equipped = false;
		}
		var c = transform.parent ? transform.parent.GetComponent<Container>() : null;
		if (c) c.inventory.Remove(this);
		var room = Dungeon.instance ? Dungeon.instance.RoomAt(transform.position) : null;
		transform.parent = room ? room.transform : null;
	}

	/// <summary>The whole item (stack) is gone.</summary>
	public void UseUp()
	{
		RemoveFromInventories();
		Destroy(gameObject);
	}

	public Vector3 HotSpot() { return transform.position; }

	public bool IsProjectile() { return type.projectile; }

	public bool CanRust() { return !rustproof && type.mainMaterial == ItemMaterialType.Iron; }
	public bool CanBurn()
	{
		var m = type.mainMaterial;
		return !fireproof && (m == ItemMaterialType.Cloth || m == ItemMaterialType.Leather || m == ItemMaterialType.Wood || m == ItemMaterialType.Paper);
	}
	public void MakeRustproof() { rustproof = true; }
	public void MakeFireproof() { fireproof = true; }
	public void MakeErosionProof() { rustproof = fireproof = true; }
	public void MakeDecayProof() { decayproof = true; }

	/// <summary>Binds n of other into this item: it is kept inside, and named in the label.</summary>
	public void CompoundWith(Item other, int n)
	{
		var part = other.Unmerge(n);
		part.RemoveFromInventories();
		part.SetActive(false);
		part.transform.parent = transform;
		compoundedItem = part;
	}

	/// <summary>On display in a shop the item stays where it is put (no physics).</summary>
	public void SetShopForm(bool on)
	{
		var rb = GetComponent<Rigidbody>();
		if (rb) rb.isKinematic = on;
	}

	public void SetActive(bool on) { gameObject.SetActive(on); }

	/// <summary>The base price of one, its own worth: the type's cost, enchantment and compounding (a container's contents are priced by themselves).</summary>
	public int ShopCost()
	{
		return type.cost + (Enchantable() ? Math.Max(0, enchantment) * 10 : 0) + (int)Shop.CompoundBonusValue(this);
	}

	public void DropNear(Creature c)
	{
		RemoveFromInventories();
		var room = c.CurrentRoom();
		transform.parent = room ? room.transform : null;
		transform.position = c.transform.position + new Vector3(c.rnd.NextSingle() - 0.5f, 0, 0);
		transform.rotation = ItemType.InitialRotation(type.category, c.rnd.NextSingle());
		SetActive(true);
	}

	public bool IsSameItemType(Item other) { return other != this && other.type == type; }

	// The use of the item's category, else "Apply" when its type has a use effect; null for none.
	string UseAction()
	{
		switch (type.category) {
			case ItemCategory.Potion: return "Quaff";
			case ItemCategory.Scroll: return "Read";
			case ItemCategory.Food: return "Eat";
			case ItemCategory.Wand: return "Zap";
		}
		return type.useEffect ? "Apply" : null;
	}

	/// <summary>
	/// Inventory actions: the base has its use and "Throw" when not equipped ("Equip"/"Unequip" are
	/// done by DoAction for equipment).
	/// </summary>
	public virtual string[] GetValidInventoryActions(bool userActionsOnly)
	{
		var a = new List<string>();
		if (UseAction() != null) a.Add(UseAction());
		if (!equipped) a.Add("Throw");
		return a.ToArray();
	}

	/// <summary>
	/// The owner uses the item: the type's use effect runs, on the owner for a Self effect, else on
	/// the nearest living creature ahead. One of a quaffed, read or eaten stack is used up.
	/// </summary>
	bool Use(string action)
	{
		var user = owner;
		bool usedUp = action != "Zap" && action != "Apply";
		var it = usedUp ? Unmerge(1) : this;
		UI.DoQuickMessage(user.I(action.ToLower()) + " " + it.LabelThe() + ".");
		var input = new EffectInput { activator = user, item = it, itemType = type };
		if (type.useEffect)
			foreach (var e in type.useEffect.GetComponentsInChildren<EffectFunctions>()) {
				var ahead = e.CastStyle() == CastSty.Self ? new[] { user } : DirectionalAttack.Ahead(user, RangedAttack.maxRange);
				input.target = ahead.Length > 0 ? ahead[0] : null;
				if (input.target) e.ActivateEffect(input);
			}
		if (usedUp) it.UseUp();
		user.UseTime(1);
		return true;
	}

	/// <summary>One of the stack flies along the owner's facing with the level's throw attack and lies where it stops; a potion breaks.</summary>
	bool Throw()
	{
		var user = owner;
		var it = Unmerge(1);
		UI.DoQuickMessage(user.I("throw") + " " + it.LabelThe() + ".");
		it.transform.position = Dungeon.instance.throwAttack.Fly(new EffectInput { activator = user, item = it, itemType = type });
		it.RemoveFromInventories();
		if (type.category == ItemCategory.Potion) {
			UI.DoQuickMessage(UI.Capitalize(it.LabelThe()) + " breaks.");
			it.UseUp();
		} else it.SetActive(true);
		user.UseTime(1);
		return true;
	}

	/// <summary>
	/// The use and "Throw" of a carried item (Use, Throw);
	/// "Equip" and "Unequip" of equipment its owner carries. Equipping needs the category free and
	/// the item to fit; a cursed item cannot be unequipped. The player is told what happens.
	/// </summary>
	public virtual bool DoAction(string action, bool giveNegativeFeedback = true)
	{
		if (owner && action == "Throw" && !equipped) return Throw();
		if (owner && action != null && action == UseAction()) return Use(action);
		var eq = this as Equipment;
		if (!eq || !owner) return false;
		bool tell = owner.IsPlayer();
		string fail = null;
		if (action == "Equip" && !equipped) {
			var other = owner.FirstEquipped(type.category) as Equipment;
			if (other && other != this)
				fail = "You must " + other.unequipVerb + " " + other.LabelYour() + " first.";
			else if (!eq.WillFit(owner.monsterType))
				fail = UI.Capitalize(LabelYour()) + " is " + eq.FitProblem(owner.monsterType) + ".";
			else {
				equipped = true;
				if (tell) UI.DoQuickMessage("You " + eq.equipVerb + " " + LabelYour() + ".");
				return true;
			}
		} else if (action == "Unequip" && equipped) {
			if (buc == BUC.Cursed) {
				fail = "You can't. " + UI.Capitalize(LabelYourNoBuc()) + " is cursed.";
				if (tell) bucKnown = true;
			} else {
				equipped = false;
				if (tell) UI.DoQuickMessage("You " + eq.unequipVerb + " " + LabelYour() + ".");
				return true;
			}
		}
		if (fail != null && tell && giveNegativeFeedback) UI.DoQuickMessage(fail);
		return false;
	}
}
