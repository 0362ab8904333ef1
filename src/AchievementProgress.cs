using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementProgress
{
	public AchievementCounter weaponsSold;

	public static class Achievement
	{
		public static Texture Icon(string id, int group, int level) { throw new System.NotImplementedException(); }
	}
}
