/*
 * Builds a suit of tiny armour on a reset host and checks that it counts as four pieces for a
 * creature of regular armour size.
 */
using UnityEngine;
using Xunit;

public class BuildTests
{
	[Fact]
	public void TinyArmourCountsAsFourForARegularCreature()
	{
		Host.Reset();
		var armour = new GameObject("Armour").AddComponent<Armour>();
		armour.type = new ItemType { category = ItemCategory.Suit };
		armour.size = ArmourSize.Tiny;
		Assert.Equal(4, armour.RelativeCount(new MonsterType { armourSize = ArmourSize.Regular }));
	}
}
