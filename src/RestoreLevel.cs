/*
 * Regains one lost experience level, and lowers the recorded best level by one if it is still
 * above the current level.
 */
using UnityEngine;

public class RestoreLevel : EffectFunctions
{
	public override void ActivateEffect( EffectInput input )
	{
		if(input.target.xpLevel < input.target.xpLevelBest)
		{
			input.target.GainLevel();
			if(input.target.xpLevelBest > input.target.xpLevel)
				input.target.xpLevelBest--;
		}
	}
}
