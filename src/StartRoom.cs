using System;
using UnityEngine;

/// <summary>The start room's name makers: names for characters, the player's among them.</summary>
public class StartRoom
{
	static readonly string[] syllables = { "al", "bar", "dor", "el", "fin", "gar", "hal", "is", "kor", "lan",
		"mir", "nor", "or", "quen", "ros", "sil", "tor", "ul", "van", "wen" };

	// Two or three syllables, capitalised.
	static string Word(RandomStream rnd)
	{
		string w = "";
		for (int i = 2 + rnd.Next(2); i > 0; i--) w += rnd.Next(syllables);
		return char.ToUpper(w[0]) + w.Substring(1);
	}

	/// <summary>A first and a last name, made of syllables; every kind of creature gets the same kind.</summary>
	public static string RandomFullName(MonsterType mt, RandomStream rnd)
	{
		return Word(rnd) + " " + Word(rnd);
	}

	/// <summary>
	/// A random candidate at most n letters long (19 for a first name leaves room for a space and a
	/// last name of 20); the first one that fits after a random start, else one cut to n.
	/// </summary>
	public static string RandomName(string[] candidates, int n, RandomStream rnd)
	{
		int start = rnd.Next(candidates.Length);
		for (int i = 0; i < candidates.Length; i++) {
			var c = candidates[(start + i) % candidates.Length];
			if (c.Length <= n) return c;
		}
		var s = candidates[start];
		return s.Substring(0, n);
	}
}
