using UnityEngine;

public class RestoreStats : EffectFunctions 
{
	public StatType stat = StatType.All;

	public override void ActivateEffect( EffectInput input )
	{

		bool happened = false;
		if(stat == StatType.Any)
		{
			// doesn't count as happened unless random hit was lost.  otherwise we might lose stats we never had
			for(int i=0; i<20; i++)
				if(input.target.RestoreStat( input.target.rnd.Next(6) ))
					return;
			for(int i=0; i<6; i++)
				if(input.target.RestoreStat( i ))
					return;
		}
		else if(stat == StatType.All)
		{
			// This walks stats until the first null entry, so the stats array must end with a null
			// or the loop runs past the end.
			for(int i=0; input.target.stats[i] != null; i++)
				if(input.target.RestoreStat( i ))
					happened = true;
		}
		else if(stat != StatType.None)
		{
			happened = input.target.RestoreStat( (int) stat );
		}
		if(!happened && input.target == Player.creature)
			Player.NothingHappens(input.item);
	}
}
