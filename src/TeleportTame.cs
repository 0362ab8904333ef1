/*
 * Moves every living tame creature within range to the activator's current room; with none in
 * range, a fixed message is shown.
 */
using UnityEngine;

public class TeleportTame : EffectFunctions
{
	public float range = 100;
	
	public bool IsTame( Creature c )
	{
		return c.IsAlive() && c.tame.On();
	}
	
	public override void ActivateEffect( EffectInput input )
	{
		var tames = input.activator.OthersInRange(range, IsTame);
		if(tames.Length == 0)
			UI.DoQuickMessage("It plays a sorrowful tune.");
		else
		{
			foreach(var t in tames)
				t.TeleportTo(input.activator.CurrentRoom());
		}
	}
}
