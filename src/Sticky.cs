/*
 * Sticks the activator to the target for a rolled time when the two stand roughly level; otherwise
 * it reports a failure.
 */
using UnityEngine;

public class Sticky : EffectFunctions
{
	public string verbStick = "stick to";
	public string verbSticks = "sticks to";
	public string verbStuck = "stuck to";

	public string verbRelease = "release";
	public string verbReleases = "releases";
	public string timeDice = "1d4";
	
	public override void ActivateEffect( EffectInput input )
	{
		// An already stuck activator does nothing and gets no message.
		if(input.activator.Stuck())
			return;
		var diff = input.activator.transform.position - input.target.transform.position;
		// They count as level when the vertical gap is under 0.2 or the horizontal gap is over 3
		// times the vertical one. For example, dx 1 and dy 0.5 give a ratio of 2, which fails.
		if(Mathf.Abs(diff.y) < 0.2f || Mathf.Abs(diff.x) / Mathf.Abs(diff.y) > 3)
		{
			if(Player.CanSee(input.activator))
				UI.DoQuickMessage( input.activator.I()+" "+
					input.activator.PluralVerb(verbStick, verbSticks) + " "+
					input.target.Me());
			input.activator.StickTo(input.target, input.activator.rnd.Dice(timeDice), verbStuck, input.activator.PluralVerb(verbRelease, verbReleases) );
		}
		else if(Player.CanSee(input.activator))
			UI.DoQuickMessage( input.activator.I()+
				input.activator.PluralVerb(" fail")+" to "+verbStick+ " "+
				input.target.Me());
	}
}
