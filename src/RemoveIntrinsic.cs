/*
 * Clears a chosen set of status effects from the target and notes whether any of them was actually
 * on. Lycanthropy counts only when the target has a lycanthropy type. A living target then gets
 * the you or monster extra message when something changed. If nothing changed and the option is
 * set, the player gets the nothing-happens report instead.
 */
using UnityEngine;

public class RemoveIntrinsic : EffectFunctions
{
	public bool sickness, blindness, hallucination, confusion;
	public bool paralysis, sleep, petrification;
	public bool invisibility, seeInvisible, speed;
	public bool levitation;
	public bool lycanthropy;
	public string extraMessageYou = "";
	public string extraMessageMonster = "";
	public bool nothingHappensIfNothingHappens = false;
	
	public override void ActivateEffect( EffectInput input )
	{
		var happened = false;
		if(sickness)
		{
			// |= keeps happened true once any chosen status was on. Set(false) runs even when a
			// status is already off, so calling it on an inactive status must be harmless.
			happened |= input.target.sickness.On();
			input.target.sickness.Set(false, input.item);
		}
		if(blindness)
		{
			happened |= input.target.blindness.On();
			input.target.blindness.Set(false, input.item);
		}
		if(hallucination)
		{
			happened |= input.target.hallucination.On();
			input.target.hallucination.Set(false, input.item);
		}
		if(confusion)
		{
			happened |= input.target.confusion.On();
			input.target.confusion.Set(false, input.item);
		}
		if(paralysis)
		{
			happened |= input.target.paralysis.On();
			input.target.paralysis.Set(false, input.item);
		}
		if(sleep)
		{
			happened |= input.target.sleep.On();
			input.target.sleep.Set(false, input.item);
		}
		if(petrification)
		{
			happened |= input.target.petrification.On();
			input.target.petrification.Set(false, input.item);
		}
		if(invisibility)
		{
			happened |= input.target.invisibility.On();
			input.target.invisibility.Set(false, input.item);
		}
		if(seeInvisible)
		{
			happened |= input.target.seeInvisible.On();
			input.target.seeInvisible.Set(false, input.item);
		}
		if(speed)
		{
			happened |= input.target.speed.On();
			input.target.speed.Set(false, input.item);
		}
		if(levitation)
		{
			happened |= input.target.levitation.On();
			input.target.levitation.Set(false, input.item);
		}
		if(lycanthropy && input.target.LycanthropyType() != null)
		{
			happened = true;
			input.target.SetLycanthropy(null);
		}
		// A dead target gets no message, even if statuses were cleared.
		if(input.target.IsAlive())
		{
			if(happened)
			{
				if(input.target == Player.creature)
				{
					if(!string.IsNullOrEmpty(extraMessageYou))
						UI.DoQuickMessage(extraMessageYou);
				}
				else if(!string.IsNullOrEmpty(extraMessageMonster))
					UI.DoQuickMessage(extraMessageMonster);
			}
			else if(input.target == Player.creature
				&& nothingHappensIfNothingHappens)
				Player.NothingHappens(input.item);
		}
	}
}
