using System;
using UnityEngine;

/// <summary>One of the player's talents (gastronomy, commerce, larceny): a level from 0 to 3.</summary>
[Serializable]
public class Talent
{
	public int level;
	public int Value() { return level; }
}
