using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DirectionalAttack : EffectFunctions
{
	public virtual float Range(Item item) { throw new System.NotImplementedException(); }
}
