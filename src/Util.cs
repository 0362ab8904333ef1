using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

public class Util
{
	public static void Shuffle(UnityScript.Lang.Array arr, RandomStream rnd)
	{
		IList list = arr;
		for (int i = list.Count - 1; i > 0; i--) {
			int j = rnd.Next(i + 1);
			var t = list[i];
			list[i] = list[j];
			list[j] = t;
		}
	}

	/// <summary>Each "{a|b|...}" in text becomes its alternative n (the last one when there are fewer).</summary>
	public static string TextAlt(string text, int n)
	{
		return Regex.Replace(text, @"\{([^}]*)\}", m => {
			var alts = m.Groups[1].Value.Split('|');
			return alts[Math.Min(n, alts.Length - 1)];
		});
	}

	/// <summary>
	/// A text with "{singular|plural}" alternatives takes the one asked for; a plain word gets the
	/// plural ending when plural ("gnome" gives "gnomes", "forge" gives "forges").
	/// </summary>
	public static string Plural(string text, bool plural)
	{
		if (text.IndexOf('{') >= 0) return TextAlt(text, plural ? 1 : 0);
		if (!plural || text.Length == 0) return text;
		if (text.EndsWith("s") || text.EndsWith("x") || text.EndsWith("z") || text.EndsWith("ch") || text.EndsWith("sh"))
			return text + "es";
		if (text.Length > 1 && text.EndsWith("y") && "aeiou".IndexOf(text[text.Length - 2]) < 0)
			return text.Substring(0, text.Length - 1) + "ies";
		return text + "s";
	}

	static readonly string[] ones = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine",
		"ten", "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen" };
	static readonly string[] tens = { "", "", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety" };

	public static string NumberAsWords(int n)
	{
		if (n < 0) return "minus " + NumberAsWords(-n);
		if (n < 20) return ones[n];
		if (n < 100) return tens[n / 10] + (n % 10 > 0 ? "-" + ones[n % 10] : "");
		if (n < 1000) return ones[n / 100] + " hundred" + (n % 100 > 0 ? " and " + NumberAsWords(n % 100) : "");
		if (n < 1000000) return NumberAsWords(n / 1000) + " thousand" + (n % 1000 > 0 ? " " + NumberAsWords(n % 1000) : "");
		return n.ToString();
	}

	/// <summary>
	/// The engine's virtual buttons "Confirm" and "Cancel" released this frame: the controller's
	/// first and second buttons.
	/// </summary>
	public static bool GetGUIButtonUp(string name)
	{
		if (name == "Confirm") return MyInput.GetKeyUp(KeyCode.JoystickButton0);
		if (name == "Cancel") return MyInput.GetKeyUp(KeyCode.JoystickButton1);
		return false;
	}
}
