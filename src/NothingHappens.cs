/*
 * Reports that nothing happens, but only when the player is the activator.
 */
using UnityEngine;

public class NothingHappens : EffectFunctions
{
	public override void ActivateEffect( EffectInput input )
	{
		if(input.activator == Player.creature)
			Player.NothingHappens(input.item);
	}
}
