/*
 * Runs a wall feature that releases monsters at a spawn point on a jittered timer and otherwise
 * hands out one-time loot when used. Init picks the CreatureSpawn tier for the room depth.
 * Entering the wall, entering the room, or first enabling (depending on spawnMode) calls
 * MaybeStartSpawning, which rolls against a stealth-scaled rate before StartSpawning arms the
 * timer. Update then emits one monster per delay while its gates pass, stopping at the group count
 * or the total cap. The first spawn, or loading a wall that already spawned, applies
 * FirstSpawnDone's scene changes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class CreatureSpawn {
	public string creature;
	public string animation;
	public int depth;
	public int count = 1;
	public int max = 20;
	public bool clearInventory;
	public InventorySpec[] addInventory;
	public InventorySpec[] loot;
}

public class AnimationClipNameAttribute : PropertyAttribute {
}

public class SpawningWall : SpecialWalls {
	public string label;
	public string interactQuestion = "Investigate?";
	public string interactAnswer = "Yes";
	public string forceInteractFailMessage;
	public CreatureSpawn[] spawns;
	public Transform spawnPoint;
	public GameObject destroyWhenSpawned;
	[AnimationClipName] public string playAnimationWhenSpawned;
	public Rigidbody[] unkinematicWhenSpawned;
	public float spawnRate = 0.37f;
	public float spawnDelay = 1f;
	public float interSpawnGroupDelay;

	public string firstSpawnMessage;
	public string extraInitialSpawn;
	public Transform extraInitialSpawnPoint;
	public InventorySpec[] loot;

	public enum SpawnMode {
		PlayerEnterWall, PlayerInRoom, PlayerEnterRoom, Always
	}
	public Branch depthRelativeTo = Branch.Main;
	public SpawnMode spawnMode = SpawnMode.PlayerEnterWall;
	public float noSpawnIfClosestIsPlayerWithin;
	public string[] noSpawnUnlessFriends;
	public float noSpawnUnlessFriendsRange = 10f;
	public Branch noSpawnIfBranchRuledByPlayer = Branch.None;


	/// <summary>
	/// spawned counts the current group and resets per group; spawnedTotal never resets and is
	/// checked against spawn.max.
	/// </summary>
	bool spawning, looted;
	int spawned, spawnedTotal;
	CreatureSpawn spawn;
	/// <summary>
	/// Compared against Player.creature.time to decide when the next monster may appear.
	/// </summary>
	double spawnTime;
	MonsterType mt;

	public string interactMessage;
	public bool quaffable;

	public override void Init() {
		int x;
		// Takes the last tier whose depth plus the branch top fits the room, stopping at the first
		// that doesn't, so tiers must be in ascending depth. Example: depths 0, 5, 10 with top 2
		// and room depth 8 give 7 ≤ 8 then 12 > 8, so tier 1. Tier 0 is used even if it is too
		// deep.
		for (x = 0;
				x+1 < spawns.Length && spawns[x+1].depth + Dungeon.BranchInfoFor(depthRelativeTo).top <= room.depth;
				x++) {}
		spawn = spawns[x];
		mt = Dungeon.MonsterTypeNamed(spawn.creature);

	}

	public override Color MapColor() {
		// Red only while a run is active and at least one monster has come out.
		if (spawnedTotal > 0 && spawning) return new Color(1, 0, 0, 0.7f);
		if (!looted) return new Color(0.8f, 0.8f, 0.8f, 0.5f);
		return UI.instance.unimportantMapIconColor;
	}

	public override void FirstEnabled() {
		if (!string.IsNullOrEmpty(extraInitialSpawn)) {
			var initialMt = Dungeon.MonsterTypeNamed(extraInitialSpawn);
			Dungeon.instance.GenerateMonster(extraInitialSpawnPoint.position, initialMt);
		}

		if (spawnMode == SpawnMode.Always) MaybeStartSpawning();
	}

	public override void SerializeTo(TextTree t) {
		t.Add("spawning", spawning);
		t.Add("spawnedTotal", spawnedTotal, 0);
		// spawned and spawnTime matter only during a run, so they are written and read only then.
		if (spawning) {
			t.Add("spawned", spawned);
			t.Add("spawnTime", spawnTime);
		}
		t.Add("looted", looted);
	}
	public override void Deserialize(TextTree t) {
		spawning = t.GetBoolean("spawning");
		spawnedTotal = t.GetInt("spawnedTotal", 0);
		if (spawning) {
			spawned = t.GetInt("spawned");
			spawnTime = t.GetDouble("spawnTime");
		}
		looted = t.GetBoolean("looted");
		// Reapplies the one-time scene changes so a reloaded wall that already spawned looks as it
		// did.
		if (spawnedTotal > 0) FirstSpawnDone();
	}

	public int ByDistanceFromSpawnPoint(Creature a, Creature b) {
		// Squared distances sort the same as distances without a square root.
		return (a.HotSpot() - spawnPoint.position).sqrMagnitude.CompareTo((b.HotSpot() - spawnPoint.position).sqrMagnitude);
	}

	public override void Update() {
		if (!spawning || Player.creature.time < spawnTime) return;
		if (noSpawnIfBranchRuledByPlayer > Branch.None && Dungeon.BranchInfoFor(noSpawnIfBranchRuledByPlayer).ruledByPlayer) return;
		// The delay factor lies in [0.875, 1.125). It is added before the gates below, so a
		// blocked attempt still waits a full delay before retrying.
		spawnTime += (((float)room.rnd.NextDouble()*0.25f)-0.125f + 1f) * spawnDelay;
		if (noSpawnIfClosestIsPlayerWithin > 0) {
			var inRange = Creature.AllInRange(spawnPoint.position, noSpawnIfClosestIsPlayerWithin, (c) => c.IsAlive());
			// Only the nearest living creature counts: the loop returns if it is the player or
			// tame and breaks otherwise.
			System.Array.Sort(inRange, ByDistanceFromSpawnPoint);
			foreach (Creature c in inRange) {
				if (c.IsPlayer() || c.tame.On()) return;
				break;
			}
		}
		if (noSpawnUnlessFriends.Length > 0) {
			// A friend must be alive, carry a listed label and stand in a room visibly connected
			// to this one.
			var inRange = Creature.AllInRange(spawnPoint.position, noSpawnUnlessFriendsRange,
					c => c.IsAlive() && System.Array.IndexOf(noSpawnUnlessFriends, c.monsterType.Label1()) >= 0
					&& c.CurrentRoom().IsVisiblyXConnectedTo(room));
			if (inRange.Length == 0) return;
		}
		var monster = Dungeon.instance.GenerateMonster(spawnPoint.position, mt, !spawn.clearInventory);
		if (monster) {
			monster.AddInventory(spawn.addInventory, true);
			monster.FaceDirection(spawnPoint.forward);
			monster.sleep.Set(false); monster.alert.Set(true);
			if (!string.IsNullOrEmpty(spawn.animation)) monster.ForcePlayAnim(spawn.animation);
			spawned ++;
			// Once count is reached, a finite group delay starts the next group after the extra wait;
			// otherwise spawning stops. The total cap below still applies in both cases.
			if (spawned >= spawn.count && interSpawnGroupDelay > 0 && interSpawnGroupDelay < float.PositiveInfinity) { spawnTime += interSpawnGroupDelay; spawned = 0; }
			else if (spawned >= spawn.count) spawning = false;
			spawnedTotal++;
			//these properties of the first spawn are special-case handled
			if (spawnedTotal == 1) {
				if (!string.IsNullOrEmpty(firstSpawnMessage) && Player.CanSee(monster)) {
					// Plural follows the configured group size, not how many monsters have
					// appeared so far.
					bool plural = spawn.count > 1;
					var m = Util.Plural(firstSpawnMessage, plural)
						.Replace("%c", plural ?
								Player.creature.hallucination.On() ? "strange shapes" : monster.monsterType.LabelPlural()
								: monster.LabelA());
					UI.DoQuickMessage(m);
				}
				FirstSpawnDone();
			}
			// The total cap stops spawning even when the group delay would have started another
			// group.
			if (spawnedTotal >= spawn.max) spawning = false;
		}
	}

	public virtual void FirstSpawnDone() {
		if (destroyWhenSpawned) GameObject.Destroy(destroyWhenSpawned);
		if (!string.IsNullOrEmpty(playAnimationWhenSpawned)) animation.Play(playAnimationWhenSpawned);
		foreach (Rigidbody r in unkinematicWhenSpawned) r.isKinematic = false;
	}

	public override void PlayerEnterRoom() {
		// Both room modes start on entry, but only PlayerInRoom stops on exit.
		if (spawnMode == SpawnMode.PlayerInRoom || spawnMode == SpawnMode.PlayerEnterRoom) MaybeStartSpawning();
	}
	public override void PlayerExitRoom() {
		if (spawnMode == SpawnMode.PlayerInRoom) spawning = false;
	}
	/// <summary>
	/// Tries to start whatever spawnMode is set to.
	/// </summary>
	public override void PlayerEnter() {
		MaybeStartSpawning();
	}
	public virtual void MaybeStartSpawning() {
		float rate = spawnRate;
		// Stealth cuts the chance sharply. Example: rate 0.37 at stealth 0.5 becomes 0.37 × 0.3 ×
		// 0.51 ≈ 0.057.
		if (Player.creature.StealthRate() > 0) rate *= 0.3f * (1.01f - Player.creature.StealthRate());
		if (room.rnd.NextDouble() <= rate) {
			StartSpawning();
		}
	}
	public virtual bool StartSpawning() {
		// Also returns true when a run is already active, which DoInteractResult relies on.
		if (!spawning && spawnedTotal < spawn.max) {
			spawning = true;
			spawned = 0;
			spawnTime = Player.creature.time + (((float)room.rnd.NextDouble()*0.25f)-0.125f + 1f) * spawnDelay;
		}
		return spawning;
	}

	public override System.Collections.IEnumerator Interact() { return Player.DoSpawningWall(this); }
	public override void DoInteractResult() {
		// A fail message blocks spawning and loot and only plays the animation.
		if (!string.IsNullOrEmpty(forceInteractFailMessage)) {
			if (!string.IsNullOrEmpty(playAnimationWhenSpawned)) animation.Play(playAnimationWhenSpawned);
			UI.DoMessage(label, forceInteractFailMessage);
		} else if (StartSpawning()) spawnTime = Player.creature.time;
		else {
			// Reached only when spawning can't start, which means spawnedTotal has reached the
			// cap.
			Item[] found = null;
			if (loot != null || spawn.loot != null) {
				if (!looted) {
					found = new Item[0];
					if (loot != null) found = found.Concat(InventorySpec.Generate(loot, room.rnd, room)).ToArray();
					if (spawn.loot != null) found = found.Concat(InventorySpec.Generate(spawn.loot, room.rnd, room)).ToArray();
					// Set even if nothing was generated, so loot is rolled only once.
					looted = true;
				}
			}
			if (found != null && found.Length > 0) {
				Player.didInteract = true;
				UI.DoQuickMessage("You find " + (found.Length == 1 ? found[0].LabelA() : "some items in the "+label) + "!");
				foreach (var it in found) it.DropNear(Player.creature);
			} else if (!string.IsNullOrEmpty(interactMessage)) UI.DoQuickMessage(interactMessage);
		}
	}
	public override bool Quaffable() { return quaffable;}
	/// <summary>
	/// Drinking causes vomiting plus 10 turns each of confusion and sickness.
	/// </summary>
	public override void QuaffBy(Creature creature) {
		creature.Vomit();
		creature.confusion.AddTime(10);
		creature.sickness.AddTime(10);
	}
}
