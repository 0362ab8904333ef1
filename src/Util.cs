using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Util
{
	public static void Shuffle(UnityScript.Lang.Array arr, RandomStream rnd) { throw new System.NotImplementedException(); }
	public static string TextAlt(string text, int n) { throw new System.NotImplementedException(); }
	public static string Plural(string text, bool plural) { throw new System.NotImplementedException(); }
	public static string NumberAsWords(int n) { throw new System.NotImplementedException(); }
	public static bool GetGUIButtonUp(string name) { throw new System.NotImplementedException(); }
}
