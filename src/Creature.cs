using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A creature of the dungeon, the player's among them (Player.creature). It has hit points, mana,
/// stats, experience, skills, timed conditions (Status, running out on the game clock), an
/// inventory, and the labels the messages use ("You"/"the gnome").
/// </summary>
public class Creature : MonoBehaviour
{
	// Every creature made, for the range searches; destroyed ones are dropped as they are met.
	static List<Creature> all = new List<Creature>();

	public MonsterType monsterType;
	public string characterName;
	public float hp = 10;
	public float hpMax = 10;
	public float mana;
	public float manaMax;
	public int nutrition = 900;
	public int xp;
	public int xpLevel = 1;
	public int xpLevelBest = 1;
	// The creature's own clock; the player's is the game clock.
	public double time;
	public RandomStream rnd = new RandomStream(1);
	// STR, DEX, CON, INT, WIS, CHA (in StatType order), then a null that ends the list.
	public Stat[] stats = { new Stat(10), new Stat(10), new Stat(10), new Stat(10), new Stat(10), new Stat(10), null };
	public Stat STR;
	public Stat CON;
	public Stat INT;
	public Stat CHA;
	public SkillLevel[] skills = new SkillLevel[Enum.GetValues(typeof(Skill)).Length];
	public float stealth;
	public Status tame = new Status();
	public Status peace = new Status();
	public Status alert = new Status();
	public Status sleep = new Status();
	public Status flee = new Status();
	public Status protection = new Status();
	public Status poisonResistance = new Status();
	public Status sickness = new Status();
	public Status blindness = new Status();
	public Status hallucination = new Status();
	public Status confusion = new Status();
	public Status paralysis = new Status();
	public Status petrification = new Status();
	public Status invisibility = new Status();
	public Status seeInvisible = new Status();
	public Status speed = new Status();
	public Status levitation = new Status();
	// The creature's own type while it is polymorphed, else null.
	public MonsterType polymorphedFrom;
	public MonsterType lycanthropy;
	public Inventory inventory = new Inventory();
	public Item targetItem;
	public Creature targetCreature;
	public Vector3 targetLocation;
	public SpecialWalls specialWalls;
	public int specialWallTriggerState;
	public GameObject standingOnObject;
	public bool controlJump;
	public bool speciallyAnimated;
	public Shielding shielding;
	public Vector3 facing;
	// The animation the creature plays, null when stopped.
	public string anim;
	public string mountAnim = "mount";
	public string idlePeacefulAnim;
	public Creature stuckTo;
	Status stuck = new Status();
	string stuckVerb, releaseVerb;

	public virtual void Awake()
	{
		STR = stats[(int)StatType.Strength];
		CON = stats[(int)StatType.Constitution];
		INT = stats[(int)StatType.Intelligence];
		CHA = stats[(int)StatType.Charisma];
		inventory.owner = this;
		all.Add(this);
	}

	public virtual void Update()
	{
		// What the creature stands on (the train's cabin), by a ray down from just above its feet.
		RaycastHit hit;
		standingOnObject = Physics.Raycast(transform.position + Vector3.up * 0.5f, Vector3.down, out hit, 1, Layers.AllWalls) ? hit.collider.gameObject : null;
		// A creature stuck to another lets go when the time is up.
		if (stuckTo && !Stuck()) {
			if (stuckTo.IsAlive() && Player.CanSee(this))
				UI.DoQuickMessage(I() + " " + releaseVerb + " " + stuckTo.Me() + ".");
			stuckTo = null;
		}
	}

	public static Creature[] AllInRange(Vector3 center, float range, Func<Creature, bool> filter)
	{
		all.RemoveAll(c => !c);
		var found = new List<Creature>();
		foreach (var c in all)
			if (c.gameObject.activeInHierarchy && c.DistanceTo(center) <= range && (filter == null || filter(c)))
				found.Add(c);
		return found.ToArray();
	}

	public Creature[] OthersInRange(float range, Func<Creature, bool> filter)
	{
		return AllInRange(transform.position, range, c => c != this && (filter == null || filter(c)));
	}

	public bool IsPlayer() { return Player.creature == this; }
	public bool IsAlive() { return hp > 0; }
	public bool IsDead() { return !IsAlive(); }

	public Room CurrentRoom() { return Dungeon.instance ? Dungeon.instance.RoomAt(transform.position) : null; }

	// Labels: the player is "You"/"Your", a monster "the gnome"/"the gnome's", a named one its name.
	string Kind() { return monsterType != null ? monsterType.name : "creature"; }
	static string WithArticle(string s) { return ("aeiou".IndexOf(char.ToLower(s[0])) >= 0 ? "an " : "a ") + s; }
	public string I() { return IsPlayer() ? "You" : LabelThe(); }
	public string I(string verb) { return I() + " " + PluralVerb(verb); }
	public string Me() { return IsPlayer() ? "you" : LabelThe(); }
	public string My() { return IsPlayer() ? "Your" : LabelThe() + "'s"; }
	public string MyP() { return IsPlayer() ? "your" : "its"; }
	public string LabelA() { return IsPlayer() ? "you" : !string.IsNullOrEmpty(characterName) ? characterName : WithArticle(Kind()); }
	public string LabelThe() { return IsPlayer() ? "you" : !string.IsNullOrEmpty(characterName) ? characterName : "the " + Kind(); }
	public string IFeel(string what) { return IsPlayer() ? "You feel " + what : LabelThe() + " seems " + what; }

	/// <summary>
	/// The verb as this creature's: "(s)" is dropped for the player and made "s" for others;
	/// without it the first word gets the ending for others (" fail" gives " fails").
	/// </summary>
	public string PluralVerb(string verb)
	{
		if (verb.Contains("(s)")) return verb.Replace("(s)", IsPlayer() ? "" : "s");
		if (IsPlayer()) return verb;
		int start = verb.Length - verb.TrimStart().Length;
		int end = verb.IndexOf(' ', start);
		if (end < 0) end = verb.Length;
		return verb.Substring(0, start) + Util.Plural(verb.Substring(start, end - start), true) + verb.Substring(end);
	}

	public string PluralVerb(string singular, string plural) { return IsPlayer() ? singular : plural; }

	/// <summary>What a probe shows: kind and level, hit points, mana, stats, conditions and inventory.</summary>
	public string ProbeInfo()
	{
		var s = Kind() + ", level " + xpLevel + "\nHP " + Mathf.CeilToInt(hp) + "/" + Mathf.CeilToInt(hpMax)
			+ ", mana " + Mathf.CeilToInt(mana) + "/" + Mathf.CeilToInt(manaMax) + "\n";
		for (int i = 0; stats[i] != null; i++) s += (i > 0 ? ", " : "") + (StatType)i + " " + stats[i].Value();
		foreach (var f in typeof(Creature).GetFields())
			if (f.FieldType == typeof(Status) && ((Status)f.GetValue(this)).On()) s += "\n" + f.Name;
		if (Stuck()) s += "\n" + stuckVerb + " " + stuckTo.Me();
		if (inventory.items.Length > 0) {
			var names = new List<string>();
			foreach (var it in inventory.items) names.Add(it.LabelA());
			s += "\nCarrying " + string.Join(", ", names);
		}
		return s;
	}

	public void GenerateCharacterName() { characterName = StartRoom.RandomFullName(monsterType, rnd); }

	public void UseTime(float time) { this.time += time; }

	public void LoseHP(float amount, string cause, Creature killer = null, Item weapon = null, Vector3 direction = default)
	{
		if (IsDead()) return;
		hp -= amount;
		if (hp <= 0) StartCoroutine(Die(cause, killer, weapon, direction));
	}

	public void AddHP(float amount) { hp = Math.Min(hp + amount, hpMax); }

	/// <summary>Death: no hit points left and the death animation.</summary>
	public IEnumerator Die(string cause, Creature killer, Item weapon, Vector3 force)
	{
		hp = 0;
		stuckTo = null;
		ForcePlayAnim("die");
		if (Player.CanSee(this)) UI.DoQuickMessage(IsPlayer() ? "You die..." : LabelThe() + " dies!");
		// The player's game is over: its save is deleted.
		if (IsPlayer() && Dungeon.instance) Dungeon.instance.DeleteSave();
		yield break;
	}

	// Total experience needed for a level: 20 for level 2, doubling with each level.
	static long XpFor(int level) { return level <= 1 ? 0 : 10L << (level - 1); }

	public void GainLevel()
	{
		xpLevel++;
		if (xpLevelBest < xpLevel) xpLevelBest = xpLevel;
		if (xp < XpFor(xpLevel)) xp = (int)XpFor(xpLevel);
		int more = Math.Max(1, rnd.Dice("1d8"));
		hpMax += more;
		hp += more;
		if (IsPlayer()) UI.DoQuickMessage("Welcome to experience level " + xpLevel + ".");
	}

	public void GainXP(int xp)
	{
		this.xp += xp;
		while (xpLevel < 30 && this.xp >= XpFor(xpLevel + 1)) GainLevel();
	}

	/// <summary>Brings a drained stat back up to what it was; says whether it did.</summary>
	public bool RestoreStat(int stat)
	{
		var s = stats[stat];
		if (s.value >= s.max) return false;
		s.value = s.max;
		return true;
	}

	/// <summary>Another's magic is resisted with the type's magic resistance (a percent chance); one's own never.</summary>
	public bool TryResistMagic(Item source, Creature caster)
	{
		if (caster == this || monsterType == null) return false;
		return rnd.Next(100) < monsterType.magicResistance;
	}

	/// <summary>
	/// To a random place in another room whose depth differs from this one's by depthChangeMin to
	/// depthChangeMax; outside the section means also not a room next to this one. Nothing happens
	/// when there is no such room.
	/// </summary>
	public void Teleport(int depthChangeMin, int depthChangeMax, bool outsideSection)
	{
		var here = CurrentRoom();
		int depth = here ? here.depth : 0;
		var rooms = new List<Room>();
		foreach (var r in Dungeon.instance.rooms)
			if (r && r != here && r.depth - depth >= depthChangeMin && r.depth - depth <= depthChangeMax
					&& !(outsideSection && here && here.IsDirectlyConnectedTo(r)))
				rooms.Add(r);
		if (rooms.Count > 0) TeleportTo(rnd.Next(rooms.ToArray()));
		else if (IsPlayer()) UI.DoQuickMessage("You feel a wrenching sensation.");
	}

	/// <summary>To a random place on the room's floor.</summary>
	public void TeleportTo(Room room)
	{
		var pos = room.transform.position + new Vector3(room.width * (0.1f + 0.8f * rnd.NextSingle()), 0, transform.position.z);
		pos.y = Dungeon.instance.FloorY(room);
		stuckTo = null;
		Dungeon.instance.TryMoveCreatureAt(transform.position, pos, this);
	}

	public bool Stuck() { return stuckTo && stuckTo.IsAlive() && stuck.On(); }

	/// <summary>Sticks to target for the time; verbStuck says how it is held, verbRelease how it lets go.</summary>
	public void StickTo(Creature target, int time, string verbStuck, string verbRelease)
	{
		stuckTo = target;
		stuck.Set(false);
		stuck.AddTime(time);
		stuckVerb = verbStuck;
		releaseVerb = verbRelease;
	}

	public SkillLevel SkillLevelOf(Skill skill) { return (int)skill < skills.Length ? skills[(int)skill] : SkillLevel.Unskilled; }

	/// <summary>The skill with the item type, 0 to 1: a quarter per level above Unskilled, up to 1.</summary>
	public float SkillPower(ItemType itemType)
	{
		return itemType == null ? 0 : Mathf.Min(1, (int)SkillLevelOf(itemType.skillRequired) / 4f);
	}

	/// <summary>Takes the attack's rolled damage, then the effects the attack carries.</summary>
	public void BeAttacked(Attack attack, Creature attacker, Item weapon, object extra)
	{
		int damage = rnd.Dice(attack.damageDice);
		if (damage > 0) LoseHP(damage, attacker ? attacker.LabelA() : "an attack", attacker, weapon);
		if (attack.effect) {
			var input = new EffectInput { activator = attacker, target = this, item = weapon, itemType = weapon ? weapon.type : null };
			foreach (var e in attack.effect.GetComponentsInChildren<EffectFunctions>()) e.ActivateEffect(input);
		}
	}

	public float DistanceTo(Vector3 pos) { return (transform.position - pos).magnitude; }

	/// <summary>How far outside the box of these half sizes around pos; 0 or less inside.</summary>
	public float DistanceTo(Vector3 pos, float boxX, float boxY, float boxZ)
	{
		var d = transform.position - pos;
		return Math.Max(Math.Abs(d.x) - boxX, Math.Max(Math.Abs(d.y) - boxY, Math.Abs(d.z) - boxZ));
	}

	public void FaceDirection(Vector3 dir) { facing = dir; }
	public void ForcePlaySleepAnim() { ForcePlayAnim("sleep"); }
	public void ForceStopAnims() { anim = null; }

	public void ForcePlayAnim(string anim)
	{
		this.anim = anim;
		if (animation) animation.Play(anim);
	}

	public void SetActive(bool on) { gameObject.SetActive(on); }
	public bool OnScreen() { return UI.OnScreen(HotSpot()); }
	public float StealthRate() { return stealth; }
	public Vector3 HotSpot() { return transform.position; }

	/// <summary>The item becomes this creature's, leaving any other inventory.</summary>
	public void AddToInventory(Item item)
	{
		if (!item || item.owner == this) return;
		if (item.owner) item.RemoveFromInventories();
		inventory.AppendToTemporary(item);
		item.owner = this;
		// Carried items go with the creature, out of sight.
		item.transform.parent = transform;
		item.SetActive(false);
	}

	// The two flags that the callers pass change nothing here.
	public void AddToInventory(Item[] items, bool a, bool b)
	{
		foreach (var it in items) AddToInventory(it);
	}

	/// <summary>Items made from the specs; with equip, the first of each kind of equipment is equipped.</summary>
	public void AddInventory(InventorySpec[] spec, bool equip)
	{
		if (spec == null) return;
		foreach (var it in InventorySpec.Generate(spec, rnd, CurrentRoom())) {
			AddToInventory(it);
			if (equip && it is Equipment && !FirstEquipped(it.type.category)) it.DoAction("Equip", false);
		}
	}

	public Item FirstEquipped(ItemCategory category)
	{
		foreach (var it in inventory.items)
			if (it.equipped && it.type.category == category) return it;
		return null;
	}

	public void Unequip(Item item)
	{
		if (item.equipped) item.DoAction("Unequip", false);
		item.equipped = false;
	}

	/// <summary>Wakes and alerts the living creatures of the same type in range.</summary>
	public void AlertFriends(float range)
	{
		foreach (var c in OthersInRange(range, c => c.IsAlive() && c.monsterType == monsterType)) {
			c.sleep.Set(false);
			c.alert.Set(true);
		}
	}

	/// <summary>Turns into another of the dungeon's monster types, at random.</summary>
	public void Polymorph()
	{
		var types = new List<MonsterType>();
		foreach (var mt in Dungeon.instance.monsterTypes)
			if (mt != monsterType) types.Add(mt);
		if (types.Count == 0) return;
		var to = rnd.Next(types.ToArray());
		if (Player.CanSee(this)) UI.DoQuickMessage(I("turn") + " into " + WithArticle(to.name) + "!");
		if (polymorphedFrom == null) polymorphedFrom = monsterType;
		monsterType = to;
		if (to == polymorphedFrom) polymorphedFrom = null;
	}

	/// <summary>Back to the creature's own type, when polymorphed.</summary>
	public void Unpolymorph()
	{
		if (polymorphedFrom == null) return;
		if (Player.CanSee(this)) UI.DoQuickMessage(I("return") + " to " + polymorphedFrom.name + " form.");
		monsterType = polymorphedFrom;
		polymorphedFrom = null;
	}

	public MonsterType LycanthropyType() { return lycanthropy; }
	public void SetLycanthropy(MonsterType mt) { lycanthropy = mt; }

	public void Vomit()
	{
		if (Player.CanSee(this)) UI.DoQuickMessage(I("vomit") + "!");
		nutrition -= 20;
	}
}
