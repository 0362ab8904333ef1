using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The overview map's marks: each special wall that shows on the map, with its label, colour and
/// icon, gathered by UpdateSpecialWalls.
/// </summary>
public class Minimap : MonoBehaviour
{
	public class Mark
	{
		public SpecialWalls wall;
		public string label;
		public Color color;
		public Texture icon;
	}

	public static Minimap instance;
	public List<Mark> marks = new List<Mark>();

	public virtual void Awake() { instance = this; }
	public virtual void Start() { UpdateSpecialWalls(); }

	public void UpdateSpecialWalls()
	{
		marks.Clear();
		if (!Dungeon.instance) return;
		foreach (var r in Dungeon.instance.rooms) {
			if (!r || !r.gameObject.activeInHierarchy) continue;
			foreach (var w in r.walls)
				if (w && w.ShowOnMap())
					marks.Add(new Mark { wall = w, label = w.Label(), color = w.MapColor(), icon = w.MapIcon() });
		}
	}
}
