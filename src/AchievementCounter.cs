using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementCounter
{
	public void Add(int n) { throw new System.NotImplementedException(); }
}
