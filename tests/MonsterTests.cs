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
		var idle = new[] { Level.Monster("jackal", Level.rooms[0], 8), Level.Monster("jackal", Level.rooms[0], 8), Level.Monster("jackal", Level.rooms[0], 8) };
		idle[0].sleep.Set(true);
		idle[1].peace.Set(true);
		idle[2].tame.Set(true);
		float hp = P.hp;
		EffectTests.Frames(30);
		Assert.True(jackal.DistanceTo(P.transform.position) < 1.2f && P.hp < hp);
		Assert.True(P.sickness.On() || UI.messages.Contains("You feel a bit sick"));
		Assert.All(idle, c => Assert.Equal(8f, c.transform.position.x));
	}

	[Fact]
	public void AThiefStealsAndFlees()
	{
		Level.Build();
		var dagger = Level.Give(P, "dagger", 1);
		var thief = Level.Monster("gnome lord", Level.rooms[0], 4);
		EffectTests.Frames(10);
		Assert.Contains("the gnome lord steals your dagger", UI.messages);
		Assert.Same(thief, dagger.owner);
		float d = thief.DistanceTo(P.transform.position);
		EffectTests.Frames(5);
		Assert.True(thief.DistanceTo(P.transform.position) > d);
	}

	[Fact]
	public void TheAttackKeyHitsWithTheEquippedWeaponOnly()
	{
		EffectTests.Setup();
		var g = EffectTests.G;
		Dungeon.instance.TryMoveCreatureAt(g.transform.position, new Vector3(3, 0, 0), g);
		g.hp = 100;
		Host.Frame(KeyCode.V);
		Assert.Equal(100, g.hp);
		// U, the dagger, then its action Equip.
		Level.Give(P, "dagger", 1);
		Host.Frame(KeyCode.U);
		RoomFeatureTests.Answer(0);
		RoomFeatureTests.Answer(1);
		Host.Frame(KeyCode.V);
		Assert.True(g.hp < 100);
	}

	[Fact]
	public void TheTrainKillsWhatStandsInItsWay()
	{
		Level.Build();
		Dungeon.instance.TryMoveCreatureAt(P.transform.position, new Vector3(62, 0, 0), P);
		Host.Frame();
		var newt = Level.Monster("newt", Level.rooms[6], 5);
		EffectTests.Frames(2);
		Assert.True(newt.IsDead());
		Assert.Contains("something hits the newt", UI.messages);
	}
}
