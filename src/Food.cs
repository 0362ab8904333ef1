using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Food : Item
{
	/// <summary>A dish made from the ingredient keeps its blessing or curse and its enchantment.</summary>
	public void SetFromIngredient(Food ingredient)
	{
		buc = ingredient.buc;
		bucKnown = ingredient.bucKnown;
		enchantment = ingredient.enchantment;
		enchantmentKnown = ingredient.enchantmentKnown;
	}
}
