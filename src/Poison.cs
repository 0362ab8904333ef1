/*
 * Poisons a target unless it is shielded. The player is skipped entirely when gastronomy is above
 * 2, and a poison-resistant target only gets a message.
 */
using UnityEngine;

public class Poison : EffectFunctions
{
	public string damageTime = "1d4";
	
	public override void ActivateEffect( EffectInput input )
	{
		if(input.target.IsPlayer() && Player.gastronomy.Value() > 2)
			return;
		if(input.target.poisonResistance.On())
		{
			if(Player.CanSee(input.target))
				UI.DoQuickMessage( input.target.IFeel( "unaffected by the poison" ));
		}
		else
		{
			// Next(35) gives 0 to 34, so Constitution 20 is poisoned on draws 21 to 34; a failed
			// save exercises Constitution and adds rolled sickness time.
			if(input.target.CON.Value() < input.target.rnd.Next(35))
			{
				input.target.CON.exercise++;
				input.target.sickness.AddTime( input.target.rnd.Dice(damageTime) );
			}
			else if(Player.CanSee(input.target))
					UI.DoQuickMessage( input.target.IFeel( "a bit sick" ));
		}
	}
}
