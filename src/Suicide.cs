/*
 * Kills the activator by removing all its current HP, with itself named as the source.
 */
using UnityEngine;

public class Suicide : EffectFunctions
{
	public override void ActivateEffect( EffectInput input )
	{
		input.activator.LoseHP( input.activator.hp, "suicide", input.activator, input.item, Vector3.zero );
	}
}
