/*
 * Adds rolled nutrition to the target, and identifies the item's type only when the target is
 * alive.
 */
using UnityEngine;

public class Nutrition : EffectFunctions
{
	public string amountDice = "2d6";

	public override void ActivateEffect( EffectInput input )
	{
		if(input.target.IsAlive())
			input.item.IdentifyType();
		input.target.nutrition += input.target.rnd.Dice(amountDice);
	}
}
