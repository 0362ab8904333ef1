using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Food : Item
{
	public void SetFromIngredient(Food ingredient) { throw new System.NotImplementedException(); }
}
