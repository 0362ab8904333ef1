using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextTree
{
	public TextTree Add(string key) { throw new System.NotImplementedException(); }
	public void Add(string key, string value) { throw new System.NotImplementedException(); }
	public void Add(string key, int value) { throw new System.NotImplementedException(); }
	public void Add(string key, int value, int defaultValue) { throw new System.NotImplementedException(); }
	public void Add(string key, float value) { throw new System.NotImplementedException(); }
	public void Add(string key, double value) { throw new System.NotImplementedException(); }
	public void Add(string key, bool value) { throw new System.NotImplementedException(); }
	public void Add(string key, Creature value) { throw new System.NotImplementedException(); }
	public void Add(string key, Item value) { throw new System.NotImplementedException(); }
	public TextTree Subtree(string key) { throw new System.NotImplementedException(); }
	public string GetString(string key, string defaultValue) { throw new System.NotImplementedException(); }
	public int GetInt(string key) { throw new System.NotImplementedException(); }
	public int GetInt(string key, int defaultValue) { throw new System.NotImplementedException(); }
	public float GetFloat(string key) { throw new System.NotImplementedException(); }
	public double GetDouble(string key) { throw new System.NotImplementedException(); }
	public bool GetBoolean(string key) { throw new System.NotImplementedException(); }
	public Creature GetCreature(string key) { throw new System.NotImplementedException(); }
	public Item GetItem(string key) { throw new System.NotImplementedException(); }
}
