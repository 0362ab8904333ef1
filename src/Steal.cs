/*
 * Lets a creature take items from its target. FindItemToSteal checks options in order: the
 * activator's chosen target item if the target owns it, then the first equipped item in a
 * preferred category, then the first carried item matching a preferred material and category, then
 * a random item. A player who chooses steals through a separate dialog. Others take the item,
 * splitting stacks when needed, may flee and gain experience, and repeat while keepTaking finds
 * more.
 */
using UnityEngine;

public class Steal : EffectFunctions
{
	public bool preferEquipped = true;
	public ItemCategory[]preferences;
	public ItemMaterialType[] materialPreferences = new ItemMaterialType[]{ItemMaterialType.Unknown};
	public bool orAnythingElse = true;
	public string noneMessage = "find(s) nothing on";
	public float fleeTime = 0;
	public float fleeTimeIfFailed = 0;
	public string successXpDice = "1d2";
	public float proportion = 1;
	public int minimumCount = 999999;
	public int maximumCount = 999999;
	public bool keepTaking = false;
	public bool chooseIfPlayer = true;
	
	/// <summary>
	/// Attacks only when there is something to steal.
	/// </summary>
	public override bool ShouldAttack(EffectInput input)
	{
		var item = FindItemToSteal(input);
		return item != null;
	}
	
	public override CastSty CastStyle()
	{
		return CastSty.Target;
	}
	
	public Item FindItemToSteal(EffectInput input)
	{
		Item item = null;
		if(input.activator && input.activator.targetItem
			&& input.activator.targetItem.owner == input.target)
			item = input.activator.targetItem;

		if(!item && preferEquipped)
		{
			foreach(var c in preferences)
			{
				var fe = input.target.FirstEquipped(c);
				// Unknown in materialPreferences works as a wildcard; with it, fe is taken even
				// when null, and the loop simply moves on to the next category.
				if((fe && System.Array.IndexOf(materialPreferences, fe.type.mainMaterial) >= 0)
					|| System.Array.IndexOf(materialPreferences, ItemMaterialType.Unknown) >= 0)
					item = fe;
				if(item)
					break;
			}
		}
		if(!item)
		{
			foreach(var m in materialPreferences)
			{
				foreach(Item i in input.target.inventory.items)
				{
					// Materials are tried in their listed order, so material order outranks
					// category order; the item must also be in a preferred category.
					if(m == ItemMaterialType.Unknown
						|| i.type.mainMaterial == m)
					if(System.Array.IndexOf(preferences, i.type.category) >= 0)
					{
						item = i;
						break;
					}
				}
				if(item)
					break;
			}
		}

		if(!item && orAnythingElse && input.target.inventory.items.Length > 0)
			item = input.target.inventory.items[input.target.rnd.Next(input.target.inventory.items.Length)];

		return item;
	}
	
	public override void ActivateEffect( EffectInput input )
	{
		if(input.activator.IsPlayer() && chooseIfPlayer)
			Player.DoStealFrom( input.target );
		else
		{
			var item = FindItemToSteal(input);
			
			if(item)
			{
				while(item)
				{
					// The count is the stack times proportion, at least 1, then clamped to the
					// minimum and maximum. With the 999999 defaults the whole stack is taken. With
					// proportion 0.5, minimum 1 and maximum 3, a stack of 10 gives 5, which is cut
					// to 3, and Unmerge splits off 3.
					var count = item.count * proportion;
					if(count < 1)
						count = 1;
					if(count < minimumCount)
						count = minimumCount;
					if(count > maximumCount)
						count = maximumCount;
					if(item.count > count)
						item = item.Unmerge((int) count);
					if(Player.CanSee(input.target))
						UI.DoQuickMessage(input.activator.I((input.target.IsDead() ? "take" : "steal")) + " "
							+ item.LabelYour());
					item.RemoveFromInventories();
					input.activator.AddToInventory(item);
					if(fleeTime > 0)
						input.activator.flee.AddTime(fleeTime);
					if(!string.IsNullOrEmpty(successXpDice))
						input.activator.GainXP( input.activator.rnd.Dice(successXpDice));
					// The taken item has already left the target, so each new search finds
					// something else; the loop ends when nothing is left to find.
					item = keepTaking ? FindItemToSteal(input) : null;
				}
			}
			else
			{
				// noneMessage is conjugated with PluralVerb before the target's name.
				if(Player.CanSee(input.target))
					UI.DoQuickMessage(input.activator.I() + " "
						+input.activator.PluralVerb(noneMessage) + " "
						+input.target.Me());
				if(fleeTimeIfFailed > 0)
					input.activator.flee.AddTime(fleeTimeIfFailed);
			}
		}
	}
}
