/*
 * Applies a mushroom by the sign of its enchantment. A negative enchantment hits the target with
 * the stored attack, its damage scaled by the enchantment's size. A positive one adds health and
 * mana scaled the same way, with mana capped at its maximum.
 */
using UnityEngine;

public class MushroomEffect : EffectFunctions
{
	public Attack negativeAttack;
	private float baseDamage;
	public float positiveHealth = 10;
	public float positiveMana = 10;
	
	public override void Awake()
	{
		if(negativeAttack.effect)
		{
			negativeAttack.effect = Instantiate(negativeAttack.effect);
			negativeAttack.effect.transform.parent = transform;
		}
		
		// The average is cached here because ActivateEffect overwrites damageDice, so each use
		// scales from the original dice, not from the last result.
		baseDamage = RandomStream.DiceAverage(negativeAttack.damageDice);
	}

	public override void ActivateEffect( EffectInput input )
	{
		if(input.item.enchantment < 0)
		{
			// The dice become a flat number: enchantment -2 with an average of 3.5 gives floor(7),
			// which is "7".
			negativeAttack.damageDice = Mathf.FloorToInt(-input.item.enchantment * baseDamage) + "";
			input.target.BeAttacked( negativeAttack, input.activator, input.item, null );
		}
		else if(input.item.enchantment > 0)
		{
			if(positiveHealth > 0)
				input.target.AddHP( positiveHealth * input.item.enchantment );
			if(positiveMana > 0)
			{
				input.target.mana += positiveMana * input.item.enchantment;
				if(input.target.mana > input.target.manaMax)
					input.target.mana = input.target.manaMax;
			}
		}
	}
}
