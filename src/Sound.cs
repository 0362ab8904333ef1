using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A sound effect, played at a place through the engine.</summary>
public class Sound
{
	public static Sound coins = new Sound { clip = new AudioClip { name = "coins" } };
	public AudioClip clip;

	public void Play(Vector3 pos)
	{
		AudioSource.PlayClipAtPoint(clip, pos);
	}
}
