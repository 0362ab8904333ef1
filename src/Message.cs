/*
 * Builds a text for the effect's target and shows it. Only a living target gets a message: the
 * player uses messageYou and a monster uses messageMonster, with message as the fallback when that
 * one is empty. Placeholders are then filled in, and the text shows as a titled dialog for the
 * player when a title is set, otherwise as a quick message.
 */
using UnityEngine;

public class Message : EffectFunctions
{
	public string message = "";
	public string messageYou = "";
	public string messageMonster = "";
	public string title = "";
	
	public override void ActivateEffect( EffectInput input )
	{
		string mess = "";
		if(input.target.IsAlive())
		{
			if(input.target.IsPlayer())
				mess = messageYou;
			else
				mess = messageMonster;
			if(string.IsNullOrEmpty( mess ))
				mess = message;
		}
		if(!string.IsNullOrEmpty( mess ))
		{
			// %your is replaced before %you, and %you before %y, because each shorter token is a
			// prefix of the longer one; a different order would leave stray letters behind.
			mess = mess.Replace( "%your", input.target.My() );
			mess = mess.Replace( "%you", input.target.I() );
			mess = mess.Replace( "%y", input.target.I() );
			if(mess.IndexOf("%rndplayer") >= 0)
			{
				string randomName = null;
				// Next(100) > 0 holds for 99 of the 100 draws, and those pick a name for a random
				// class; a draw of 0 uses the fixed name.
				if(input.target.rnd.Next(100) > 0)
					{
						MonsterType playerMt = Dungeon.MonsterTypeNamed(input.target.rnd.Next(Dungeon.instance.classes).monsterType);
						if(playerMt != null)
							randomName = StartRoom.RandomFullName(playerMt, input.target.rnd);
					}
				else
					randomName = "Elbereth";
				mess = mess.Replace("%rndplayer", randomName);
			}
			
			if(!string.IsNullOrEmpty(title) && input.target.IsPlayer())
				UI.DoMessage(title, mess);
			else
				UI.DoQuickMessage( mess );
		}
	}
}
