/*
 * Places monsters with Level.Monster at an offset inside the first room, lets time pass with
 * EffectTests.Frames, and then checks where they stand, the player's HP, UI.messages and who owns
 * an item. The last test instead uses EffectTests.Setup and its creature G, and works the
 * inventory by keys through RoomFeatureTests.Answer.
 */
using UnityEngine;
using Xunit;

// Monsters of the built level acting on their own clock, and the player's attack key.
public class MonsterTests
{
	static Creature P { get { return Player.creature; } }

	[Fact]
	public void AnAwakeMonsterComesAtThePlayerAndBitesButNotAsleepPeacefulOrTame()
	{
		Level.Build();
		var jackal = Level.Monster("jackal", Level.rooms[0], 6);
		// Three more jackals at x 8, each held back by one state: asleep, peaceful or tame.
		var idle = new[] { Level.Monster("jackal", Level.rooms[0], 8), Level.Monster("jackal", Level.rooms[0], 8), Level.Monster("jackal", Level.rooms[0], 8) };
		idle[0].sleep.Set(true);
		idle[1].peace.Set(true);
		idle[2].tame.Set(true);
		float hp = P.hp;
		EffectTests.Frames(30);
		// Being within 1.2 units counts as having reached the player.
		Assert.True(jackal.DistanceTo(P.transform.position) < 1.2f && P.hp < hp);
		// The bite's sickness may not take hold, so either the effect or its message passes.
		Assert.True(P.sickness.On() || UI.messages.Contains("You feel a bit sick"));
		Assert.All(idle, c => Assert.Equal(8f, c.transform.position.x));
	}

	[Fact]
	public void AThiefStealsAndFlees()
	{
		Level.Build();
		var dagger = Level.Give(P, "dagger", 1);
		var thief = Level.Monster("gnome lord", Level.rooms[0], 4);
		// One unit along z puts the thief off the player's row.
		thief.transform.position += new Vector3(0, 0, 1);
		EffectTests.Frames(10);
		Assert.Contains("The gnome lord steals your dagger", UI.messages);
		Assert.Same(thief, dagger.owner);
		var at = thief.transform.position;
		// Fifteen more frames for the thief to run once it holds the dagger.
		EffectTests.Frames(15);
		// Away along the row, keeping its depth.
		Assert.True(thief.transform.position.x > at.x && thief.transform.position.z == at.z);
	}

	[Fact]
	public void AThiefAtThePlayersXFleesAlongTheRow()
	{
		Level.Build();
		Level.Give(P, "dagger", 1);
		// The player starts at x 2, so this thief stands level with him. It must still flee along
		// the row, ending below x 2 with z kept at 1.
		var thief = Level.Monster("gnome lord", Level.rooms[0], 2);
		thief.transform.position += new Vector3(0, 0, 1);
		EffectTests.Frames(20);
		Assert.True(thief.flee.On() && thief.transform.position.x < 2 && thief.transform.position.z == 1);
	}

	[Fact]
	public void AThiefThatFindsNothingSaysSoNamingThePlayerAsItsObject()
	{
		Level.Build();
		var thief = Level.Monster("gnome lord", Level.rooms[0], 3);
		// The thief's first attack is run straight against the player, who carries nothing.
		P.BeAttacked(thief.monsterType.attacks[0], thief, null, null);
		Assert.Equal("The gnome lord finds nothing on you", UI.messages[UI.messages.Count - 1]);
	}

	[Fact]
	public void TheAttackKeyHitsWithTheEquippedWeaponOnly()
	{
		EffectTests.Setup();
		var g = EffectTests.G;
		Dungeon.instance.TryMoveCreatureAt(g.transform.position, new Vector3(3, 0, 0), g);
		g.hp = 100;
		// With nothing equipped, V leaves G's HP at 100.
		Host.Frame(KeyCode.V);
		Assert.Equal(100, g.hp);
		// U, the dagger, then its action Equip. The dagger's own dice roll nothing: the damage is
		// SkillBasedDamage's, for the player's Basic skill with it.
		Level.Give(P, "dagger", 1).type.weaponAttack.damageDice = "0";
		Host.Frame(KeyCode.U);
		RoomFeatureTests.Answer(0);
		RoomFeatureTests.Answer(1);
		// Once the dagger is equipped, the same key does damage.
		Host.Frame(KeyCode.V);
		Assert.True(g.hp < 100);
	}
}
