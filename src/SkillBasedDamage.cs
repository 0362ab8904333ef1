/*
 * Adds extra damage for the player against a target, with the dice chosen by the player's level in
 * a skill.
 */
using UnityEngine;

public class SkillBasedDamage : EffectFunctions
{
	public Skill skill;
	public string damageBasic = "1d4";
	public string damageSkilled = "1d6";
	public string damageExpert = "1d8";
	public string damageMaster = "1d10";
	public string damageGrandMaster = "1d12";
	
	public override void ActivateEffect( EffectInput input )
	{
		if(!input.activator || !input.activator.IsPlayer())
			return;
		if(!input.target)
			return;
		// The item type's required skill overwrites the skill field, so it persists into later
		// uses that have no item type.
		if(input.itemType != null)
			skill = input.itemType.skillRequired;
		if(skill == Skill.None)
			return;
		var sl = input.activator.SkillLevelOf(skill);
		// Below Basic there is no damage, and Basic or any unlisted level uses damageBasic.
		if(sl < SkillLevel.Basic)
			return;
		var damageDice = damageBasic;
		if(sl == SkillLevel.Skilled)
			damageDice = damageSkilled;
		else if(sl == SkillLevel.Expert)
			damageDice = damageExpert;
		else if(sl == SkillLevel.Master)
			damageDice = damageMaster;
		else if(sl == SkillLevel.GrandMaster)
			damageDice = damageGrandMaster;
		var damage = input.activator.rnd.Dice(damageDice);
		// A zero roll skips LoseHP entirely.
		if(damage == 0)
			return;
		input.target.LoseHP(damage, Dungeon.skillLabel[(int) skill], input.activator, input.item);
	}
}
