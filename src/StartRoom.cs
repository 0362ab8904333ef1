using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartRoom
{
	public static string RandomFullName(MonsterType mt, RandomStream rnd) { throw new System.NotImplementedException(); }
	public static string RandomName(string[] candidates, int n, RandomStream rnd) { throw new System.NotImplementedException(); }
}
