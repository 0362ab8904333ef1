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
			// input.item is read unguarded here, so this must be used with an item.
			UI.DoMessage(input.item.LabelX(), atts, input.target);
		}
	}
}
