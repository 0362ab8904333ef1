using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementProgress
{
	public AchievementCounter weaponsSold = new AchievementCounter();

	public static class Achievement
	{
		/// <summary>The icon of an achievement at a level: the resource "Achievements/id-level".</summary>
		public static Texture Icon(string id, int group, int level)
		{
			return Resources.Load("Achievements/" + id + "-" + level) as Texture;
		}
	}
}
