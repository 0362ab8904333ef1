/*
 * An equipment item that is worn rather than held. Its inventory shows Wear or Take off, which
 * DoAction maps onto Equip and Unequip, and the owner is charged 0.5 time only when one of those
 * two succeeds.
 */
using UnityEngine;
using System;
using System.Linq;

[System.Serializable]
public class Amulet : Equipment {

	public override void  Awake (){
		base.Awake();
		equipVerb = "wear";
		unequipVerb = "take off";
	}

	public override string[] GetValidInventoryActions ( bool userActionsOnly  ){
		string[] list = base.GetValidInventoryActions( userActionsOnly ).Concat( new string[] { !equipped ? "Wear" : "Take off" } ).ToArray();
		// Non-user callers also get the raw Equip or Unequip entry, which costs no time.
		if ( !userActionsOnly )
			list = list.Concat( new string[] { !equipped ? "Equip" : "Unequip" } ).ToArray();
		return list;
	}

	public override bool  DoAction ( string action, bool giveNegativeFeedback  ){
		float cost = 0.5f;
		if ( action == "Wear" )
			action = "Equip";
		else if ( action == "Take off" )
			action = "Unequip";
		else
			cost = 0;
		bool success = base.DoAction( action, giveNegativeFeedback );
		if ( success && cost > 0 )
			owner.UseTime( cost );
		return success;
	}

}
