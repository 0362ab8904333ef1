using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sound
{
	public static Sound coins;
	public void Play(Vector3 pos) { throw new System.NotImplementedException(); }
}
