/*
 * Holds help entries, each pairing a page key with multiline text, and keeps its object alive
 * across scene loads.
 */
using UnityEngine;

[System.Serializable]
public class HelpText {
	public string page;
	[Multiline]
	public string content;
}

[System.Serializable]
public class HelpTexts : MonoBehaviour {
	public HelpText[] helpTexts;

	void Awake() {
		DontDestroyOnLoad(this);
	}
}
