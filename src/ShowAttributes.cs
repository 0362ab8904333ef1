/*
 * When the player activates it, identifies the item and shows the target's probed attributes,
 * titled by the item's label or left untitled without an item.
 */
using UnityEngine;

public class ShowAttributes : EffectFunctions
{
	public override void ActivateEffect( EffectInput input )
	{
		if(input.activator.IsPlayer())
		{
			if(input.item)
				input.item.IdentifyAfterUse();
			var atts = input.target.ProbeInfo();
			UI.DoMessage(input.item ? input.item.LabelX() : "", atts, input.target);
		}
	}
}
