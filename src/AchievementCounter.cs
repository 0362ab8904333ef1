/*
 * A running total kept in count, raised by n with each call to Add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementCounter
{
	public int count;
	public void Add(int n) { count += n; }
}
