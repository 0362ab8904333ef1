using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class UtilCS
{
	public static string Bullet() { throw new System.NotImplementedException(); }
	public static void Shuffle<T>(T[] array, RandomStream rnd) { throw new System.NotImplementedException(); }
	public static Vector3 Set(this Vector3 v, float? x = null, float? y = null, float? z = null) { throw new System.NotImplementedException(); }
}
