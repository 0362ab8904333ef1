/*
 * Most of these tests work on the player and the gnome that EffectTests.Setup builds and stores in
 * shared static fields, so each one that uses them calls Setup first. The dice test uses its own
 * RandomStream instances instead.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules the effects rest on: dice, conditions on the game clock, hit points and levels, labels.
public class CreatureRuleTests
{
	[Fact]
	public void DiceStayInBoundsAndRepeatForASeed()
	{
		// Two streams with the same seed must give the same sequence for the same order of calls.
		var a = new RandomStream(7);
		var b = new RandomStream(7);
		var rolls = new List<int>();
		for (int i = 0; i < 300; i++) {
			rolls.Add(a.Dice("2d3+2"));
			// 2d3+2 lies between 2+2 = 4 and 6+2 = 8.
			Assert.InRange(rolls[i], 4, 8);
			Assert.InRange(a.Next(3, 6), 3, 5);
			Assert.InRange(a.Exp(1, 2, 1, 3), 1, 3);
		}
		// b makes the same calls in the same order as a (Dice, then Next, then Exp), so its dice
		// match a's only while the call order stays the same.
		for (int i = 0; i < 300; i++, b.Next(3, 6), b.Exp(1, 2, 1, 3)) Assert.Equal(rolls[i], b.Dice("2d3+2"));
		Assert.Contains(4, rolls);
		Assert.Contains(8, rolls);
		// A plain number is a fixed roll.
		Assert.Equal(7, a.Dice("7"));
		Assert.InRange(a.Dice("d4-1"), 0, 3);
		// The average of 2d6+1 is 2 × 3.5 + 1 = 8.
		Assert.Equal(8f, RandomStream.DiceAverage("2d6+1"));
	}

	[Fact]
	public void TimedConditionsRunOutOnTheGameClock()
	{
		EffectTests.Setup();
		var g = EffectTests.G;
		// Two one-turn additions stack. After 15 frames confusion is still on, and after 6 more it
		// has run out, while tame, set without a time, stays on.
		g.confusion.AddTime(1);
		g.confusion.AddTime(1);
		g.tame.Set(true);
		EffectTests.Frames(15);
		Assert.True(g.confusion.On());
		EffectTests.Frames(6);
		Assert.True(g.confusion.Off());
		Assert.True(g.tame.On());
		g.tame.Set(false);
		Assert.False(g.tame.On());
	}

	[Fact]
	public void HitPointsAndLevels()
	{
		EffectTests.Setup();
		var g = EffectTests.G;
		Assert.False(g.RestoreStat(0));
		// Healing beyond the maximum stops at hpMax.
		g.AddHP(1000);
		Assert.Equal(g.hpMax, g.hp);
		// 19 XP still leaves level 1, and 25 more reach level 3; xpLevelBest follows the highest
		// level reached.
		g.GainXP(19);
		Assert.Equal(1, g.xpLevel);
		g.GainXP(25);
		Assert.Equal(3, g.xpLevel);
		Assert.Equal(3, g.xpLevelBest);
		// Losing exactly the current hp kills the gnome and leaves hp at 0, not below it.
		g.LoseHP(g.hp, "a test");
		Assert.True(g.IsDead());
		Assert.Equal(0, g.hp);
	}

	[Fact]
	public void AnAttackDealsItsDiceThenItsEffects()
	{
		EffectTests.Setup();
		var g = EffectTests.G;
		g.hp = 10;
		g.CON.value = -1;
		var poison = EffectTests.Fx<Poison>();
		// 2d1+1 always rolls 3, so hp goes from 10 to 7. With CON at -1, the poison effect then
		// makes the gnome sick.
		g.BeAttacked(new Attack { damageDice = "2d1+1", effect = poison.gameObject }, EffectTests.P, null, null);
		Assert.Equal(7, g.hp);
		Assert.True(g.sickness.On());
	}

	[Fact]
	public void LabelsCallThePlayerYouAndOthersByKindOrName()
	{
		EffectTests.Setup();
		var p = EffectTests.P;
		var g = EffectTests.G;
		// The player is addressed in the second person, and "(s)" forms lose the s.
		Assert.Equal("You|You feel sick|Your|you|your|find nothing|fail",
			string.Join("|", p.I(), p.IFeel("sick"), p.My(), p.Me(), p.MyP(), p.PluralVerb("find(s) nothing"), p.PluralVerb("fail")));
		// A monster gets "the" and its kind, "a" for LabelA, and a verb ending in s or es ("touch"
		// gives "touches"). PluralVerb has no subject and keeps the given leading space.
		Assert.Equal("the gnome|the gnome's|a gnome|the gnome finds nothing on| fails|the gnome touches|its",
			string.Join("|", g.I(), g.My(), g.LabelA(), g.I("find(s) nothing on"), g.PluralVerb(" fail"), g.I("touch"), g.MyP()));
		Assert.Equal("the gnome's dagger", Level.Give(g, "dagger", 1).LabelYour());
		// Once a character name is set, it replaces "the gnome" in possessives.
		g.characterName = "Ann";
		Assert.Equal("Ann's", g.My());
	}
}
