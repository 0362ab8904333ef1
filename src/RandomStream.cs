using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomStream
{
	public RandomStream(int seed) { }
	public static float DiceAverage(string dice) { throw new System.NotImplementedException(); }
	public int Dice(string dice) { throw new System.NotImplementedException(); }
	public int Next(int max) { throw new System.NotImplementedException(); }
	public int Next(int min, int max) { throw new System.NotImplementedException(); }
	public T Next<T>(T[] array) { throw new System.NotImplementedException(); }
	public double NextDouble() { throw new System.NotImplementedException(); }
	public float NextSingle() { throw new System.NotImplementedException(); }
	public int Exp(int a, int b, int c, int max) { throw new System.NotImplementedException(); }
}
