using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterType
{
	public Race race;
	public ArmourSize helmetSize;
	public ArmourSize armourSize;
	public string Label1() { throw new System.NotImplementedException(); }
	public string LabelPlural() { throw new System.NotImplementedException(); }
	public Creature Generate(Vector3 pos, RandomStream rnd, bool flag) { throw new System.NotImplementedException(); }
}
