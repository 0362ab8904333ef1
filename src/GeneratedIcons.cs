/*
 * Indexes the assigned textures by asset name in a static dictionary at Awake, where a duplicate
 * name makes Add throw. Get looks a name up and logs an error and returns null on a miss.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GeneratedIcons : MonoBehaviour {
	public Texture2D[] icons;
	
	[System.NonSerialized]
	private static Dictionary<string, Texture2D> dict;
	
	void Awake () {
		dict = new Dictionary<string, Texture2D>();
		foreach (Texture2D icon in icons)
			if (icon)
				dict.Add(icon.name, icon);
	}
	
	public static Texture2D Get(string key) {
		Texture2D result = null;
		if (dict.TryGetValue(key, out result))
			return result;
		Debug.LogError("Icon not found: " + key);
		return null;
	}

	public void Clear() {
		dict = new Dictionary<string, Texture2D>();
	}
}
