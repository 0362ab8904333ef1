/*
 * Each test rebuilds the level with Setup, which stores the player as P and a gnome in room 0 as
 * G. It then makes an effect component with Fx, passes it an EffectInput built by In, and checks
 * messages, stats or ownership. P and G are static and shared with CreatureRuleTests, so the tests
 * rely on test parallelization being turned off for the assembly. Last reads the newest UI
 * message, and most assertions use it.
 */
using UnityEngine;
using Xunit;

// One test per effect, run on the creatures of a built level (player in room 0 at x 2).
public class EffectTests
{
	internal static Creature P, G;
	/// <summary>
	/// P and G are reassigned from the freshly built level, so Setup must come before any use of
	/// them.
	/// </summary>
	internal static void Setup() { Level.Build(); P = Player.creature; G = Level.Monster("gnome", Level.rooms[0], 5); }
	internal static string Last() { return UI.messages[UI.messages.Count - 1]; }
	/// <summary>
	/// Timed effects and creature turns advance only as Host.Frame is called.
	/// </summary>
	internal static void Frames(int n) { for (int i = 0; i < n; i++) Host.Frame(); }
	// An effect on an object that starts once its fields are set, as a scene's would.
	internal static T Fx<T>(System.Action<T> set = null) where T : EffectFunctions
	{
		var go = new GameObject("fx");
		// Adding a component to an inactive object delays its Awake and OnEnable until the object
		// is activated, so set runs before the effect starts.
		go.SetActive(false);
		var e = go.AddComponent<T>();
		if (set != null) set(e);
		go.SetActive(true);
		return e;
	}
	internal static EffectInput In(Creature a, Creature t, Item it = null)
	{
		// Unity's implicit bool conversion is false for a null item, which gives a null itemType.
		return new EffectInput { activator = a, target = t, item = it, itemType = it ? it.type : null };
	}

	[Fact]
	public void Message()
	{
		Setup();
		var m = Fx<Message>(e => { e.messageYou = "%your feet hurt"; e.messageMonster = "%y meets %rndplayer"; e.title = "Ouch"; });
		// The target is the gnome, so messageMonster is used and %y becomes "The gnome". The UI
		// stays in its current mode.
		m.ActivateEffect(In(P, G));
		Assert.StartsWith("The gnome meets ", Last());
		Assert.Equal(UIMode.None, UI.mode);
		// With the player as the target, messageYou is shown with the title in front, %your
		// becomes "Your", and the UI switches to message mode.
		m.ActivateEffect(In(G, P));
		Assert.Equal("Ouch: Your feet hurt", Last());
		Assert.Equal(UIMode.Message, UI.mode);
	}

	[Fact]
	public void MushroomEffect()
	{
		Setup();
		var m = Fx<MushroomEffect>(e => { e.negativeAttack = new Attack { damageDice = "1d6" }; e.positiveMana = 10; });
		var shroom = Level.Give(P, "apple", 1);
		shroom.enchantment = -2;
		G.hp = G.hpMax = 20;
		// A negative enchantment takes the negative branch, and the gnome drops from 20 to 13 hp.
		m.ActivateEffect(In(P, G, shroom));
		Assert.Equal(13, G.hp);
		shroom.enchantment = 1;
		P.hp = 5; P.hpMax = 20; P.manaMax = 6;
		// A positive enchantment raises hp from 5 to 15. Mana ends at manaMax 6 although
		// positiveMana is 10.
		m.ActivateEffect(In(P, P, shroom));
		Assert.Equal(15, P.hp);
		Assert.Equal(6, P.mana);
	}

	[Fact]
	public void NothingHappens()
	{
		Setup();
		var wand = Level.Give(P, "wand of striking", 1);
		int n = UI.messages.Count;
		// With the gnome as activator, no message is posted. With the player, the message is
		// prefixed by the item's label.
		Fx<NothingHappens>().ActivateEffect(In(G, P, wand));
		Assert.Equal(n, UI.messages.Count);
		Fx<NothingHappens>().ActivateEffect(In(P, P, wand));
		Assert.Equal("wand of striking: You have a strange feeling for a moment, then it passes.", Last());
	}

	[Fact]
	public void Nutrition()
	{
		Setup();
		var apple = Level.Give(P, "apple", 1);
		// amountDice "3" leaves P.nutrition at 903 and also identifies the apple's type.
		Fx<Nutrition>(e => e.amountDice = "3").ActivateEffect(In(P, P, apple));
		Assert.Equal(903, P.nutrition);
		Assert.True(apple.type.identified);
	}

	[Fact]
	public void Poison()
	{
		Setup();
		var p = Fx<Poison>();
		G.CON.value = -1;
		// With CON at -1, the gnome falls sick and CON.exercise becomes 1.
		p.ActivateEffect(In(P, G));
		Assert.True(G.sickness.On());
		Assert.Equal(1, G.CON.exercise);
		// With resistance on, a second dose only posts the unaffected message.
		G.poisonResistance.Set(true);
		p.ActivateEffect(In(P, G));
		Assert.Equal("The gnome seems unaffected by the poison", Last());
	}

	[Fact]
	public void PolymorphTarget()
	{
		Setup();
		// polymorphedFrom keeps the old type, and the unpolymorph option restores it.
		Fx<PolymorphTarget>().ActivateEffect(In(P, G));
		Assert.Equal("gnome", G.polymorphedFrom.name);
		Assert.NotEqual("gnome", G.monsterType.name);
		Fx<PolymorphTarget>(e => e.unpolymorph = true).ActivateEffect(In(P, G));
		Assert.Equal("gnome", G.monsterType.name);

		var suit = Dungeon.ItemTypeNamed("leather armor", null);
		suit.weight = 1;
		var items = new Item[3];
		// Three leather suits lie at x 7, 7.5 and 8, and the recipe turns leather items into a
		// jackal.
		for (int i = 0; i < 3; i++) items[i] = suit.Generate(new Vector3(7 + i * 0.5f, 0, 0), Quaternion.identity, Level.rooms[0]);
		var recipe = new ItemPolymorphRecipe { creature = "jackal", materials = new[] { new ItemPolymorphRecipe.Ingredient { material = ItemMaterialType.Leather } } };
		// The effect targets the middle suit only, but acts on the suits near it.
		Fx<PolymorphTarget>(e => e.itemPolymorphRecipes = new[] { recipe }).ActivateEffectOnItem(new EffectInput { activator = P, targetItem = items[1] });
		Assert.Equal("The items turn into a jackal!", Last());
		// This finds the jackal within 1 of the target item's hot spot.
		var jackal = Creature.AllInRange(items[1].HotSpot(), 1, c => c.monsterType.name == "jackal")[0];
		// One suit is destroyed, so it converts to false. The two other suits end up, in order, as
		// the jackal's inventory.
		Assert.False(items[0]);
		Assert.Equal(new[] { items[1], items[2] }, jackal.inventory.items);
	}

	[Fact]
	public void RemoveCurseAndThrownWater()
	{
		Setup();
		var dagger = Level.Give(P, "dagger", 1);
		var apple = Level.Give(P, "apple", 1);
		dagger.buc = apple.buc = BUC.Cursed;
		var water = Level.Give(P, "water", 1);
		var thrown = Fx<ThrownWater>(e => e.absorb = true);
		// Water that is not blessed leaves the curses alone.
		thrown.ActivateEffect(In(P, P, water));
		Assert.Equal(BUC.Cursed, dagger.buc);
		water.buc = BUC.Blessed;
		P.hp = 30;
		// Blessed water uncurses both items and posts an absorb message per item. hp falls from 30
		// to 10, and the player is made sick.
		thrown.ActivateEffect(In(P, P, water));
		Assert.Equal(BUC.Uncursed, dagger.buc);
		Assert.Equal(BUC.Uncursed, apple.buc);
		Assert.Contains("You absorb the curse of your dagger", UI.messages);
		Assert.Equal(10, P.hp);
		Assert.True(P.sickness.On());
		var scroll = Level.Give(P, "scroll of identify", 1);
		scroll.buc = BUC.Cursed;
		// A cursed scroll of remove curse only removes itself.
		Fx<RemoveCurse>().ActivateEffect(In(P, P, scroll));
		Assert.Equal("The cursed scroll of identify removes itself.", Last());
	}

	[Fact]
	public void RemoveIntrinsic()
	{
		Setup();
		// The sleep and lycanthropy options are cleared together. When there is nothing to remove,
		// the "nothing happens" option posts a message.
		var r = Fx<RemoveIntrinsic>(e => { e.sleep = e.lycanthropy = e.nothingHappensIfNothingHappens = true; e.extraMessageMonster = "It wakes."; });
		G.sleep.Set(true);
		G.SetLycanthropy(Dungeon.MonsterTypeNamed("jackal"));
		// Both conditions are cleared, and the monster message follows.
		r.ActivateEffect(In(P, G));
		Assert.False(G.sleep.On());
		Assert.Null(G.LycanthropyType());
		Assert.Equal("It wakes.", Last());
		// The player has neither condition, so "Nothing happens." is posted.
		r.ActivateEffect(In(P, P));
		Assert.Equal("Nothing happens.", Last());
	}

	[Fact]
	public void RestoreLevel()
	{
		Setup();
		P.xpLevel = 3;
		P.xpLevelBest = 5;
		// From level 3 with a best of 5, the player goes up to 4, and xpLevelBest ends at 4 as
		// well.
		Fx<RestoreLevel>().ActivateEffect(In(P, P));
		Assert.Equal(4, P.xpLevel);
		Assert.Equal(4, P.xpLevelBest);
		Assert.Equal("Welcome to experience level 4.", Last());
	}

	[Fact]
	public void RestoreStats()
	{
		Setup();
		// Null slots in stats are skipped.
		foreach (var s in P.stats) if (s != null) s.value = 3;
		// Restoring Strength raises STR from 3 to 10 and leaves CON at 3.
		Fx<RestoreStats>(e => e.stat = StatType.Strength).ActivateEffect(In(P, P));
		Assert.Equal(10, P.STR.Value());
		Assert.Equal(3, P.CON.Value());
		// Any restores one further stat and leaves four at 3.
		Fx<RestoreStats>(e => e.stat = StatType.Any).ActivateEffect(In(P, P));
		Assert.Equal(4, System.Array.FindAll(P.stats, s => s != null && s.value == 3).Length);
		// With stat left at its default, no stat stays at 3.
		Fx<RestoreStats>().ActivateEffect(In(P, P));
		Assert.Empty(System.Array.FindAll(P.stats, s => s != null && s.value == 3));
		// With nothing lowered, Any reports "Nothing happens."
		Fx<RestoreStats>(e => e.stat = StatType.Any).ActivateEffect(In(P, P));
		Assert.Equal("Nothing happens.", Last());
	}

	[Fact]
	public void ShowAttributes()
	{
		Setup();
		var wand = Level.Give(P, "wand of striking", 1);
		Level.Give(G, "dagger", 1);
		G.sleep.Set(true);
		// The wand's type becomes identified. The report starts with the wand's label and the
		// gnome's kind and level, and ends with its conditions and what it carries.
		Fx<ShowAttributes>().ActivateEffect(In(P, G, wand));
		Assert.True(wand.type.identified);
		Assert.StartsWith("wand of striking: gnome, level 1\n", Last());
		Assert.EndsWith("\nsleep\nCarrying a dagger", Last());
		// Without an item, the part before the colon is empty.
		Fx<ShowAttributes>().ActivateEffect(In(P, G));
		Assert.StartsWith(": gnome, level 1\n", Last());
	}

	[Fact]
	public void SkillBasedDamage()
	{
		Setup();
		var dagger = Level.Give(P, "dagger", 1);
		dagger.type.skillRequired = Skill.Dagger;
		var d = Fx<SkillBasedDamage>(e => e.damageExpert = "5");
		G.hp = 20;
		P.skills[(int)Skill.Dagger] = SkillLevel.Unskilled;
		// An unskilled user deals no damage, so hp stays at 20.
		d.ActivateEffect(In(P, G, dagger));
		Assert.Equal(20, G.hp);
		P.skills[(int)Skill.Dagger] = SkillLevel.Expert;
		// At Expert, damageExpert "5" takes hp from 20 to 15.
		d.ActivateEffect(In(P, G, dagger));
		Assert.Equal(15, G.hp);
	}

	[Fact]
	public void Steal()
	{
		Setup();
		var dagger = Level.Give(P, "dagger", 1);
		var s = Fx<Steal>(e => { e.preferences = new[] { ItemCategory.Weapon }; e.fleeTime = 5; e.successXpDice = "20"; });
		// The gnome takes the weapon it prefers, 20 XP lift it to level 2, and it flees.
		s.ActivateEffect(In(G, P));
		Assert.Equal("The gnome steals your dagger", Last());
		Assert.Same(G, dagger.owner);
		Assert.Equal(2, G.xpLevel);
		Assert.True(G.flee.On());
		// The player's steal asks for a choice. Return confirms it, and the dagger comes back over
		// the following frames.
		s.ActivateEffect(In(P, G));
		Frames(1);
		Host.Frame(KeyCode.Return);
		Frames(2);
		Assert.Same(P, dagger.owner);
		Assert.Equal("You steal the gnome's dagger.", Last());
	}

	[Fact]
	public void Sticky()
	{
		Setup();
		// The gnome is moved next to the player.
		G.transform.position = new Vector3(2.5f, 0, 0);
		Fx<Sticky>(e => e.timeDice = "1").ActivateEffect(In(G, P));
		Assert.Equal("The gnome sticks to you", Last());
		Assert.True(G.Stuck());
		// A one-turn stick has run out after 12 frames, and the release is announced.
		Frames(12);
		Assert.False(G.Stuck());
		Assert.Equal("The gnome releases you.", Last());
	}

	[Fact]
	public void Suicide()
	{
		Setup();
		// Activator and target are the same creature.
		Fx<Suicide>().ActivateEffect(In(G, G));
		Assert.True(G.IsDead());
		Assert.Equal("The gnome dies!", Last());
	}

	[Fact]
	public void Teleport()
	{
		Setup();
		var t = Fx<Teleport>();
		G.monsterType.magicResistance = 100;
		// With magicResistance at 100, the player's teleport leaves the gnome in room 0.
		t.ActivateEffect(In(P, G));
		Assert.Same(Level.rooms[0], G.CurrentRoom());
		// When the gnome teleports itself, it lands in another room even with that resistance.
		t.ActivateEffect(In(G, G));
		Assert.NotSame(Level.rooms[0], G.CurrentRoom());
		Assert.NotNull(G.CurrentRoom());
	}

	[Fact]
	public void TeleportTame()
	{
		Setup();
		var t = Fx<TeleportTame>();
		// There is no target; with no pet on the level, only the tune message is posted.
		t.ActivateEffect(In(P, null));
		Assert.Equal("It plays a sorrowful tune.", Last());
		var pet = Level.Monster("jackal", Level.rooms[3], 5);
		pet.tame.Set(true);
		// The tame jackal in room 3 is brought to room 0.
		t.ActivateEffect(In(P, null));
		Assert.Same(Level.rooms[0], pet.CurrentRoom());
	}

	[Fact]
	public void UseItemTime()
	{
		Setup();
		var dagger = Level.Give(P, "dagger", 1);
		dagger.type.weaponAttack.duration = 2;
		double t = P.time;
		// The activator's time grows by the item's weaponAttack.duration, here 2.
		Fx<UseItemTime>().ActivateEffect(In(P, null, dagger));
		Assert.Equal(t + 2, P.time);
	}

	[Fact]
	public void RangedAttack()
	{
		Setup();
		var r = Fx<RangedAttack>(e => e.rangeByWeight = 40);
		var bow = Level.Give(P, "bow", 1);
		var arrow = Level.Give(P, "arrow", 5);
		bow.type.skillRequired = arrow.type.skillRequired = Skill.Bow;
		arrow.type.projectile = true;
		bow.type.weaponAttack.range = 3;
		arrow.type.weaponAttack.range = 2;
		// The bow has to be equipped before it can shoot the arrow.
		Assert.True(bow.DoAction("Equip"));
		// An arrow shot from the equipped bow reaches 6, from bow range 3 and arrow range 2.
		Assert.Equal(6, r.Range(arrow));
		var dagger = Level.Give(P, "dagger", 1);
		dagger.type.weight = 30;
		// A 30-weight dagger reaches 20 while it is in the inventory and 14 once it is removed.
		Assert.Equal(20, r.Range(dagger));
		dagger.RemoveFromInventories();
		Assert.Equal(14, r.Range(dagger));
		// The attack is cast at another creature but not at its own activator.
		Assert.True(r.ShouldCast(In(P, G)));
		Assert.False(r.ShouldCast(In(P, P)));
	}
}
