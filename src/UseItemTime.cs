/*
 * Spends the activator's time by the item type's weapon attack duration.
 */
using UnityEngine;

public class UseItemTime : EffectFunctions
{
	public override void ActivateEffect( EffectInput input )
	{
		input.activator.UseTime(input.itemType.weaponAttack.duration);
	}
}
