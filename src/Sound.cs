using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sound effect played at a place. The engine stand-in has no audio output, so playing only
/// records how often and where the sound was last played.
/// </summary>
public class Sound
{
	public static Sound coins = new Sound();
	public int timesPlayed;
	public Vector3 lastPosition;

	public void Play(Vector3 pos)
	{
		timesPlayed++;
		lastPosition = pos;
	}
}
