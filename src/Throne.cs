/*
 * Runs a throne that seats a named creature on first enable and lets the player claim a branch
 * once that creature is gone or away. Interact has two paths: while the creature is alive, nearby
 * and on its seat, the player may wake it from sleep; otherwise the player may claim the throne,
 * which marks claimBranch as ruled and destroys the listed objects. Init re-destroys those objects
 * whenever the branch is already ruled. The creature reference is saved through the TextTree and
 * relinked on load.
 */
using System.Collections;
using UnityEngine;

public class Throne : SpecialWalls {
	public string monsterType = "Roman god";
	public string monsterName = "Bacchus";
	public Transform spawnPoint;
	public bool peaceful;
	public Branch claimBranch = Branch.FortLudios;
	public string claimedMessage = "Fort Ludios is under your rule.";
	public GameObject[] destroyOnClaim;
	public string mapLabel = "Throne";

	/// <summary>
	/// Not saved by Unity serialization; SerializeTo and Deserialize store the reference instead.
	/// </summary>
	[System.NonSerialized]
	public Creature creature;

	public override void SerializeTo(TextTree t) {
		t.Add("creature", creature);
	}
	public override void Deserialize(TextTree t) {
		creature = t.GetCreature("creature");
		if (creature) {
			// Relinks the creature to this wall and restores its sleeping pose after load.
			creature.specialWalls = this;
			if (creature.sleep.On()) creature.ForcePlaySleepAnim();
		}
	}

	public override void Init() {
		type.mapLabel = mapLabel;
		if (Dungeon.BranchInfoFor(claimBranch).ruledByPlayer) DestroyOnClaim();
	}

	public override void FirstEnabled() {
		var mt = Dungeon.MonsterTypeNamed(monsterType);
		// The creature walks back to spawnPoint because targetLocation is set there, and its z is
		// snapped to the seat.
		creature = Dungeon.instance.GenerateCreature(spawnPoint.position, mt, room.crnd, false, true, true);
		creature.targetLocation = spawnPoint.position;
		creature.characterName = monsterName;
		creature.FaceDirection(spawnPoint.forward);
		creature.transform.position = creature.transform.position.Set(z: spawnPoint.position.z);
		creature.specialWalls = this;
		if (peaceful) creature.peace.Set(true);
	}

	public override void PlayerEnter() {
	}
	public override IEnumerator PlayerExit() { yield break;}
	public override bool UsesCreature(Creature c) {
		// Claims the creature only while it sleeps within 0.5 units of the seat.
		return c == creature && c.sleep.On() && creature.DistanceTo(spawnPoint.position) < 0.5f;
	}

	public override IEnumerator Interact() {
		// A dead creature, or one whose room is not directly connected, opens the claim path
		// below.
		if (creature && creature.IsAlive() && creature.CurrentRoom().IsDirectlyConnectedTo(room)) {
			if (creature.DistanceTo(spawnPoint.position) < 0.5f) {
				if (creature.sleep.On()) {
					yield return UI.DoModalDialog("Throne",
							creature.LabelThe()+" sleeps upon "+creature.MyP()+" throne.",
							new[]{ "Leave", "Wake" });
					// Answer 1 is "Wake", the second button.
					if (UI.messageAnswer == 1) {
						Player.didInteract = true;
						creature.sleep.Set(false);
					}
				} else if (creature.peace.On()) {

				}
			} else UI.DoQuickMessage(creature.LabelThe()+" still reigns here.");
		} else {
			// Once claimed, the throne only repeats the claimed message.
			if (Dungeon.BranchInfoFor(claimBranch).ruledByPlayer) UI.DoQuickMessage(claimedMessage);
			else {
				yield return UI.DoModalDialog(string.IsNullOrEmpty(monsterType) ? "Throne" : "Throne of "+(string.IsNullOrEmpty(monsterName) ? monsterType : monsterName),
						"What do you want to do?",
						new[]{ "Nothing", "Claim the Throne" });
				if (UI.messageAnswer == 1) {
					Player.didInteract = true;
					Dungeon.BranchInfoFor(claimBranch).ruledByPlayer = true;
					DestroyOnClaim();
					UI.DoMessage("Throne Claimed", claimedMessage);
				}
			}
		}
	}
	public virtual void DestroyOnClaim() {
		foreach (var go in destroyOnClaim) {
			// Skips entries that are already destroyed.
			if (go) GameObject.Destroy(go);
		}
	}

	public override float FloorHeight(Vector3 pos) {
		//when the player is on the raised part, the floor needs to be lowered
		if (pos.z > 2.1f) {
			// Casts down from 4 units above the room floor over 5 units. Example: a hit at
			// distance 3.5 returns 0.5, the height of the surface above the floor.
			pos.y = Dungeon.instance.FloorY(room);
			RaycastHit hit;
			if (Physics.Raycast(pos+new Vector3(0, 4f, 0), Vector3.down, out hit, 5f, Layers.AllWalls))
				return 4f - hit.distance;
		}
		return 0;
	}
}
