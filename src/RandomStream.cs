using System;
using UnityEngine;

/// <summary>A seeded stream of random numbers (xorshift): the same seed gives the same numbers.</summary>
[Serializable]
public class RandomStream
{
	public ulong state;

	public RandomStream(int seed)
	{
		state = (ulong)seed * 6364136223846793005UL + 1442695040888963407UL;
		if (state == 0) state = 1;
	}

	uint NextUInt()
	{
		state ^= state << 13;
		state ^= state >> 7;
		state ^= state << 17;
		return (uint)(state >> 32);
	}

	public double NextDouble() { return NextUInt() / 4294967296.0; }
	public float NextSingle() { return (NextUInt() >> 8) / 16777216f; }
	/// <summary>0 to max-1; 0 when max is 0 or less.</summary>
	public int Next(int max) { return max <= 0 ? 0 : (int)(NextDouble() * max); }
	/// <summary>min to max-1.</summary>
	public int Next(int min, int max) { return min + Next(max - min); }
	public T Next<T>(T[] array) { return array[Next(array.Length)]; }

	/// <summary>
	/// "NdM+K": N dice of M sides plus K; N may be left out ("d6"), and so may the dice ("7").
	/// Gives {N, M, K}.
	/// </summary>
	static int[] Parse(string dice)
	{
		var p = new int[3];
		if (string.IsNullOrEmpty(dice)) return p;
		dice = dice.Replace(" ", "");
		int d = dice.IndexOf('d');
		if (d >= 0) {
			p[0] = d == 0 ? 1 : int.Parse(dice.Substring(0, d));
			dice = dice.Substring(d + 1);
			int sign = dice.IndexOfAny(new[] { '+', '-' });
			p[1] = int.Parse(sign < 0 ? dice : dice.Substring(0, sign));
			dice = sign < 0 ? "" : dice.Substring(sign);
		}
		if (dice.Length > 0) p[2] = int.Parse(dice);
		return p;
	}

	public int Dice(string dice)
	{
		var p = Parse(dice);
		int sum = p[2];
		for (int i = 0; i < p[0]; i++) sum += 1 + Next(p[1]);
		return sum;
	}

	public static float DiceAverage(string dice)
	{
		var p = Parse(dice);
		return p[0] * (p[1] + 1) / 2f + p[2];
	}

	/// <summary>
	/// Starts at a and adds c while a roll of Next(b) comes up 0, up to max: Exp(1, 2, 1, n) is 1
	/// half the time, 2 a quarter, ...
	/// </summary>
	public int Exp(int a, int b, int c, int max)
	{
		int r = a;
		while (r < max && Next(b) == 0) r += c;
		return r > max ? max : r;
	}
}
