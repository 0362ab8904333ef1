using System;
using UnityEngine;

/// <summary>A creature's attribute (STR, DEX, ...): its value now, and the value it had before drains.</summary>
[Serializable]
public class Stat
{
	public int value;
	public int max;
	public int exercise;

	public Stat(int value) { this.value = max = value; }
	public int Value() { return value; }
}
