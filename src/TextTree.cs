using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The save game's tree of named values. Its text form has one node a line: tabs for the depth, the
/// key, and "=value" when the node has a value.
/// </summary>
public class TextTree
{
	public string key;
	public string value;
	public List<TextTree> children = new List<TextTree>();
	// The creatures and items written since Dungeon.Save began, so that each is kept once: an item
	// met again is written as a reference ("ref") to its place in this list, kept with it ("entry").
	public static List<object> written = new List<object>();
	// The items made from the save being loaded, by entry, so that a reference gives the same item.
	static Dictionary<string, Item> loaded = new Dictionary<string, Item>();

	public TextTree Add(string key) {
		var n = new TextTree();
		n.key = key;
		children.Add(n);
		return n;
	}
	public void Add(string key, string value) { if (value != null) Add(key).value = value; }
	public void Add(string key, int value) { Add(key, value.ToString(CultureInfo.InvariantCulture)); }
	// A value equal to its default is left out; the getter's default brings it back.
	public void Add(string key, int value, int defaultValue) { if (value != defaultValue) Add(key, value); }
	public void Add(string key, float value) { Add(key, value.ToString("R", CultureInfo.InvariantCulture)); }
	public void Add(string key, double value) { Add(key, value.ToString("R", CultureInfo.InvariantCulture)); }
	public void Add(string key, bool value) { Add(key, value ? "1" : "0"); }
	// A creature is kept as its type, name, place, hp, level, experience, clock, stats, state and
	// inventory, and made again on load.
	public void Add(string key, Creature value) {
		if (!value) return;
		written.Add(value);
		var n = Add(key);
		n.Add("type", value.monsterType.name);
		n.Add("name", value.characterName);
		n.Add("x", value.transform.position.x);
		n.Add("y", value.transform.position.y);
		n.Add("z", value.transform.position.z);
		n.Add("hp", value.hp);
		n.Add("hpMax", value.hpMax);
		n.Add("xpLevel", value.xpLevel);
		n.Add("xpLevelBest", value.xpLevelBest);
		n.Add("xp", value.xp);
		n.Add("time", value.time);
		var st = n.Add("stats");
		for (int i = 0; value.stats[i] != null; i++) {
			st.Add("value" + i, value.stats[i].value);
			st.Add("max" + i, value.stats[i].max);
		}
		n.Add("asleep", value.sleep.On());
		n.Add("peaceful", value.peace.On());
		n.Add("specialWallTriggerState", value.specialWallTriggerState, 0);
		var inv = n.Add("inventory");
		for (int i = 0; i < value.inventory.items.Length; i++)
			inv.Add(i.ToString(), value.inventory.items[i]);
	}
	public void Add(string key, Item value) {
		if (!value) return;
		if (written.Contains(value)) {
			Add(key).Add("ref", written.IndexOf(value));
			return;
		}
		var n = Add(key);
		n.Add("entry", written.Count);
		written.Add(value);
		value.SerializeTo(n, value.count, value.equipped);
	}

	public TextTree Subtree(string key) {
		foreach (var n in children)
			if (n.key == key) return n;
		return null;
	}
	public string GetString(string key, string defaultValue) {
		var n = Subtree(key);
		return n != null && n.value != null ? n.value : defaultValue;
	}
	public int GetInt(string key) { return GetInt(key, 0); }
	public int GetInt(string key, int defaultValue) {
		var s = GetString(key, null);
		return s != null ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
	}
	public float GetFloat(string key) { return (float)GetDouble(key); }
	public double GetDouble(string key) {
		var s = GetString(key, null);
		return s != null ? double.Parse(s, CultureInfo.InvariantCulture) : 0;
	}
	public bool GetBoolean(string key) { return GetString(key, "0") == "1"; }
	// Made anew, or loaded into the given creature (the player), whose own things are dropped.
	public Creature GetCreature(string key, Creature into = null) {
		var n = Subtree(key);
		if (n == null) return null;
		var pos = new Vector3(n.GetFloat("x"), n.GetFloat("y"), n.GetFloat("z"));
		var c = into;
		if (!c) c = Dungeon.instance.GenerateCreature(pos, Dungeon.MonsterTypeNamed(n.GetString("type", null)), Dungeon.instance.rnd, false, n.GetBoolean("asleep"), false);
		else {
			c.transform.position = pos;
			c.sleep.Set(n.GetBoolean("asleep"));
			foreach (var it in c.inventory.items) it.UseUp();
		}
		c.characterName = n.GetString("name", null);
		c.hp = n.GetFloat("hp");
		c.hpMax = n.GetFloat("hpMax");
		c.xpLevel = n.GetInt("xpLevel");
		c.xpLevelBest = n.GetInt("xpLevelBest");
		c.xp = n.GetInt("xp");
		c.time = n.GetDouble("time");
		var st = n.Subtree("stats");
		for (int i = 0; c.stats[i] != null; i++) {
			c.stats[i].value = st.GetInt("value" + i);
			c.stats[i].max = st.GetInt("max" + i);
		}
		c.peace.Set(n.GetBoolean("peaceful"));
		c.specialWallTriggerState = n.GetInt("specialWallTriggerState");
		var inv = n.Subtree("inventory");
		for (int i = 0; inv.Subtree(i.ToString()) != null; i++)
			c.AddToInventory(inv.GetItem(i.ToString()));
		return c;
	}
	public Item GetItem(string key) {
		var n = Subtree(key);
		if (n == null) return null;
		Item it;
		string entry = n.GetString("ref", n.GetString("entry", null));
		if (entry != null && loaded.TryGetValue(entry, out it)) return it;
		// A reference met before its item's entry: the entry is loaded now.
		if (n.Subtree("ref") != null) n = Dungeon.instance.saved.Entry(entry);
		// Made awake first, so that what Awake sets up does not undo what is loaded.
		it = Dungeon.instance.itemTypes[n.GetInt("type")].Generate(Vector3.zero, Quaternion.identity, null);
		if (entry != null) loaded[entry] = it;
		it.Deserialize(n);
		var room = Dungeon.instance.RoomAt(it.transform.position);
		if (room) it.transform.parent = room.transform;
		return it;
	}
	// The item written with that entry, below this node.
	TextTree Entry(string entry) {
		if (GetString("entry", null) == entry) return this;
		foreach (var c in children) {
			var e = c.Entry(entry);
			if (e != null) return e;
		}
		return null;
	}

	public override string ToString() {
		var sb = new StringBuilder();
		foreach (var n in children) n.Write(sb, 0);
		return sb.ToString();
	}
	void Write(StringBuilder sb, int depth) {
		sb.Append('\t', depth).Append(Escape(key));
		if (value != null) sb.Append('=').Append(Escape(value));
		sb.Append('\n');
		foreach (var n in children) n.Write(sb, depth + 1);
	}
	static string Escape(string s) {
		return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t").Replace("=", "\\e");
	}
	static string Unescape(string s) {
		var sb = new StringBuilder();
		for (int i = 0; i < s.Length; i++) {
			if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
			char c = s[++i];
			sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c == 'e' ? '=' : c);
		}
		return sb.ToString();
	}

	public static TextTree Parse(string text) {
		loaded.Clear();
		var root = new TextTree();
		var path = new List<TextTree> { root };
		foreach (var line in text.Split('\n')) {
			if (line.Length == 0) continue;
			int depth = 0;
			while (line[depth] == '\t') depth++;
			int eq = line.IndexOf('=', depth);
			var n = path[depth].Add(Unescape(eq < 0 ? line.Substring(depth) : line.Substring(depth, eq - depth)));
			if (eq >= 0) n.value = Unescape(line.Substring(eq + 1));
			path.RemoveRange(depth + 1, path.Count - depth - 1);
			path.Add(n);
		}
		return root;
	}
}
