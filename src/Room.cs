using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A room of the level's row: it spans width along x from its position. Its special walls are
/// the SpecialWalls below it: on the first enable each gets Init, then FirstEnabled; on every
/// enable Build, on disable Unbuild.
/// </summary>
public class Room : MonoBehaviour
{
	public int depth;
	public RandomStream rnd;
	public RandomStream crnd;
	public bool magicMapped;
	public bool isPassage;
	public RoomExtra[] extras = new RoomExtra[0];
	public float width = 10;
	SpecialWalls[] wallList;
	bool started;

	/// <summary>The special walls below the room; kept from the first enable on.</summary>
	public SpecialWalls[] walls
	{
		get {
			if (wallList != null) return wallList;
			var found = GetComponentsInChildren<SpecialWalls>(true);
			foreach (var w in found) w.room = this;
			if (started) wallList = found;
			return found;
		}
	}

	public virtual void OnEnable()
	{
		if (rnd == null) rnd = new RandomStream(depth * 1000 + (int)transform.position.x);
		if (crnd == null) crnd = new RandomStream(depth * 1000 + (int)transform.position.x + 1);
		if (!started) {
			started = true;
			foreach (var w in walls) w.Init();
			// A loaded game brings its walls back in place of setting them up anew.
			var saved = Dungeon.instance && Dungeon.instance.saved != null ? Dungeon.instance.saved.Subtree(Index().ToString()) : null;
			for (int j = 0; j < walls.Length; j++)
				if (saved != null) walls[j].Deserialize(saved.Subtree(j.ToString()));
				else walls[j].FirstEnabled();
			if (saved != null) {
				var interactives = GetComponentsInChildren<Interactive>(true);
				for (int j = 0; j < interactives.Length; j++) interactives[j].Deserialize(saved.Subtree("i" + j));
				// Then the creatures and items that no wall kept.
				for (int j = 0; saved.Subtree("c" + j) != null; j++) saved.GetCreature("c" + j);
				for (int j = 0; saved.Subtree("it" + j) != null; j++) saved.GetItem("it" + j);
			}
		}
		foreach (var w in walls) w.Build();
	}

	// The extras' items are made in the room when it first runs, after every room's walls got Init at
	// the level's start (the train's Init makes the mine face's pickaxe sure); a loaded game has its own.
	public virtual void Start()
	{
		if (Dungeon.instance && Dungeon.instance.saved != null) return;
		foreach (var e in extras)
			if (e.initialItems != null && e.initialItems.items != null)
				foreach (var it in InventorySpec.Generate(e.initialItems.items, rnd, this)) {
					it.transform.position = transform.position + new Vector3(width * (0.1f + 0.8f * rnd.NextSingle()), 0, 0);
					it.SetActive(true);
				}
	}

	public virtual void OnDisable()
	{
		foreach (var w in walls) w.Unbuild();
	}

	public virtual bool Contains(Vector3 pos)
	{
		float x = transform.position.x;
		return pos.x >= x && pos.x < x + width;
	}

	/// <summary>The wall whose span holds pos, or null.</summary>
	public virtual SpecialWalls SpecialWallsAt(Vector3 pos)
	{
		foreach (var w in walls)
			if (Mathf.Abs(pos.x - w.Center().x) < w.Width() * 0.5f) return w;
		return null;
	}

	public SpecialWalls SpecialWallsAtIndex(int i)
	{
		return i >= 0 && i < walls.Length ? walls[i] : null;
	}

	int Index()
	{
		return Dungeon.instance ? Array.IndexOf(Dungeon.instance.rooms, this) : -1;
	}

	Room InRow(int i)
	{
		var rooms = Dungeon.instance.rooms;
		return i >= 0 && i < rooms.Length ? rooms[i] : null;
	}

	public Room PathLeft() { int i = Index(); return i < 0 ? null : InRow(i - 1); }
	public Room PathRight() { int i = Index(); return i < 0 ? null : InRow(i + 1); }

	/// <summary>The same room or a neighbour in the row.</summary>
	public bool IsDirectlyConnectedTo(Room r)
	{
		return r && (r == this || r == PathLeft() || r == PathRight());
	}

	/// <summary>The rooms share the row, so a direct connection is one along x.</summary>
	public bool IsDirectlyXConnectedTo(Room r)
	{
		return IsDirectlyConnectedTo(r);
	}

	/// <summary>Seen along x: a neighbour, or a room beyond passages only.</summary>
	public bool IsVisiblyXConnectedTo(Room r)
	{
		if (!r) return false;
		int a = Index(), b = Array.IndexOf(Dungeon.instance.rooms, r);
		if (a < 0 || b < 0) return false;
		if (a == b) return true;
		int step = b > a ? 1 : -1;
		for (int i = a + step; i != b; i += step)
			if (!InRow(i).isPassage) return false;
		return true;
	}
}
