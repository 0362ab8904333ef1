/*
 * Teleports the target within the set depth-change bounds, optionally outside its section, unless
 * it resists the magic.
 */
using UnityEngine;

public class Teleport : EffectFunctions
{
	public bool outsideSection;
	public int depthChangeMin;
	public int depthChangeMax;
	
	public override void ActivateEffect( EffectInput input )
	{
		if(input.target.TryResistMagic(input.item, input.activator))
			return;
		
		input.target.Teleport(depthChangeMin, depthChangeMax, outsideSection);
	}
}
