/*
 * Serializable data holder for one product's id, classes, icons, text, price and owned and busy
 * flags.
 */
using UnityEngine;

[System.Serializable]
public class ClassProductInfo {
	public string id;
	public bool busy;

	public string[] classes;
	public Texture[] icons;
	
	public string label;
	public string description;
	
	public string price;
	public bool owned;
}
