/*
 * Runs the inherited curse removal only for a blessed thrown item, and otherwise does nothing.
 */
using UnityEngine;

public class ThrownWater : RemoveCurse
{
	public override void ActivateEffect( EffectInput input )
	{
		var buc = input.item.buc;
		if(buc == BUC.Blessed)
			base.ActivateEffect( input );
	}
}
