using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Attack
{
	public GameObject effect;
	public string damageDice;
	public float duration;
	public float range;
}
