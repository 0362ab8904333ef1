using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : Equipment
{
	public bool IsLauncherFor(Item ammo) { throw new System.NotImplementedException(); }
}
