/*
 * Small helpers: a bullet character, an in-place shuffle of an array driven by a RandomStream, and
 * a Vector3 extension that replaces chosen coordinates.
 */
using System;
using UnityEngine;

public static class UtilCS
{
	public static string Bullet() { return "\u2022"; }

	public static void Shuffle<T>(T[] array, RandomStream rnd)
	{
		// Swaps each element, last down to second, with one at the index rnd.Next(i + 1) gives;
		// arrays of length 0 or 1 stay unchanged.
		for (int i = array.Length - 1; i > 0; i--) {
			int j = rnd.Next(i + 1);
			var t = array[i];
			array[i] = array[j];
			array[j] = t;
		}
	}

	/// <summary>A copy of v with the coordinates given replaced: position.Set(z: 2).</summary>
	public static Vector3 Set(this Vector3 v, float? x = null, float? y = null, float? z = null)
	{
		// A null argument keeps that coordinate of v.
		if (x.HasValue) v.x = x.Value;
		if (y.HasValue) v.y = y.Value;
		if (z.HasValue) v.z = z.Value;
		return v;
	}
}
