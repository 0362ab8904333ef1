/*
 * Lifts curses from the target's items with a strength set by a blessing level. Blessed uncurses
 * every cursed item, equipped ones first. A cursed level only identifies the item and announces
 * that it removes itself. Any other level uncurses all cursed equipped items plus random
 * unequipped ones up to a rolled count.
 */
using UnityEngine;

public class RemoveCurse : EffectFunctions
{
	public BUC bucDefault;
	public bool ignoreItemBUC = false;
	public bool absorb;
	
	public override void ActivateEffect( EffectInput input )
	{
		var it = input.item;
		// The item's own blessing is used unless there is no item or ignoreItemBUC is set; in that
		// case skill power above 3 counts as blessed, otherwise bucDefault applies.
		BUC buc = (!it || ignoreItemBUC) ? ((input.SkillPower() <= 3) ?
					bucDefault : BUC.Blessed) : input.item.buc;
		
		var items = input.target.inventory.items;
		var cursed = new UnityScript.Lang.Array();
		var cursedEquipped = new UnityScript.Lang.Array();
		foreach(Item cit in items)
		{
			if(cit.buc != BUC.Cursed)
				continue;
			(cit.equipped ? cursedEquipped : cursed).Add(cit);
		}
		Util.Shuffle(cursed, input.target.rnd);
		Util.Shuffle(cursedEquipped, input.target.rnd);
		
		UnityScript.Lang.Array toCheck = null;
		switch(buc)
		{
			case BUC.Blessed:
				toCheck = cursedEquipped.Concat(cursed);
				break;
			case BUC.Cursed:
				input.item.bucKnown = true;
				input.item.IdentifyAfterUse();
				UI.DoQuickMessage(input.item.LabelThe() 
					+" removes itself.");
				break;
			default:
				// try to remove a curse.
				// we sort them though, first equipped then not
				int attempts =
					input.target.rnd.Exp(1, 2, 1, items.Length);
				while(cursedEquipped.length < attempts && cursed.length > 0)
					cursedEquipped.Add(cursed.Pop());
				toCheck = cursedEquipped;
				break;
		}
		if(buc == BUC.Cursed)
			return;
		
		// With nothing cursed to lift, the player sees the full nothing-happens report for an
		// unidentified item, otherwise the quick one.
		if(toCheck.length == 0)
		{
			if(input.target == Player.creature)
				if(input.item && !input.item.type.identified)
					Player.NothingHappens(input.item);
				else
					Player.QuickNothingHappens();
		}
		else
		{
			if(input.item)
				input.item.IdentifyAfterUse();
			
			foreach(Item ci in toCheck)
			{
				ci.bucKnown = true;
				ci.Uncurse();
				if(absorb)
				{
					UI.DoQuickMessage(input.activator.I()+ " "
						+ input.activator.PluralVerb("absorb") + " the curse of "
						+ ci.LabelYourNoBuc());
					// Each absorbed curse costs 20 HP while HP is above 20. At 20 or less, HP
					// drops to 1 if it was above 10, sickness is added and the loop stops, so the
					// remaining items stay cursed.
					if(input.activator.hp > 20)
					{
						input.activator.LoseHP(20, "absorbing a curse");
					}
					else
					{
						if(input.activator.hp > 10)
							input.activator.LoseHP(input.activator.hp - 1, 
								"absorbing a curse");
						input.activator.sickness.AddTime( 5 );
						return;
					}
				}
			} 
		}
	}
}
