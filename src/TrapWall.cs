/*
 * Runs a trap built from one TrapSpec, picked at random among those the room's depth allows, and
 * controls how it is detected, shown on the minimap and triggered by moving creatures. trapType -1
 * means no trap has been picked yet. Init, Deserialize, FirstEnabled and MagicMap all route
 * through MakeTrapFloor, which builds the trap only once. The saved type and the trap's own state
 * share one TextTree.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TrapSpec {
	public Trap trap;
	/// <summary>
	/// Both bounds are inclusive.
	/// </summary>
	public int depthMin, depthMax = 100;
	public virtual bool AllowedIn(Room r) {
		return r.depth >= depthMin && r.depth <= depthMax;
	}
}

//function as the floor basically
public class TrapWall : SpecialWalls {
	public TrapSpec[] traps;
	public int trapType = -1;

	Trap builtTrap;

	public override bool ShowOnMap() {
		return builtTrap != null && builtTrap.isDetected;
	}
	public override string Label() {
		return ShowOnMap() ? builtTrap.label : string.Empty;
	}
	public override Color MapColor() {
		// An undetected trap stays fully transparent; a detected but unrevealed one shows faint
		// white.
		if (!builtTrap) return new Color(0, 0, 0, 0);
		if (!builtTrap.isRevealed) return builtTrap.isDetected ? new Color(1,1,1, 0.3f) : new Color(0,0,0, 0);
		if (builtTrap.activations <= 0) return UI.instance.unimportantMapIconColor;
		return builtTrap.texture ? new Color(1, 1, 1, 0.6f) : Color.red;
	}
	public override Texture MapIcon() {
		if (builtTrap && (builtTrap.isRevealed || builtTrap.isDetected))
			return builtTrap.activations > 0 && builtTrap.texture ? builtTrap.texture : type.mapIcon;
		return null;
	}

	public override void Update() {
		// Detection needs the trap revealed or the player's trap detection, plus the wall being on
		// screen.
		if (builtTrap && !builtTrap.isDetected && (builtTrap.isRevealed || Player.DetectsTraps())
				&& UI.OnScreen(Center())) {
			builtTrap.isDetected = true;
			if (!builtTrap.isRevealed) {
				// Finding a hidden trap also marks the room as magic-mapped.
				room.magicMapped = true;
				UI.DoQuickMessage("You detect a "+builtTrap.label);
			}
			Minimap.instance.UpdateSpecialWalls();
		}
	}

	public override bool MagicMap() {
		BuildInitialTrap();
		builtTrap.isDetected = true;
		return true;
	}

	void MakeTrapFloor(TextTree t) {
		if (builtTrap) return;
		// Deserializes the trap before Initialize, so loaded state is in place when Initialize
		// runs.
		builtTrap = (Trap)Instantiate(traps[trapType].trap, transform.position, transform.rotation);
		builtTrap.transform.parent = transform;
		if (t != null) builtTrap.Deserialize(t);
		builtTrap.Initialize(room.depth, room.rnd);
	}

	public override void Init() {
		if (trapType >= 0) MakeTrapFloor(null);
	}

	public override void FirstEnabled() {
		BuildInitialTrap();
	}

	void BuildInitialTrap() {
		if (builtTrap != null) return;
		if (Dungeon.instance.debugTrapIndex >= 0) {
			trapType = Dungeon.instance.debugTrapIndex;
			//not checking allowed in to prevent the need for lots of deep dive recompilation
		} else while (trapType < 0 || !traps[trapType].AllowedIn(room)) trapType = room.rnd.Next(0, traps.Length);
		MakeTrapFloor(null);
	}

	public override void SerializeTo(TextTree t) {
		t.Add("type", trapType);
		// The trap writes its fields into the same tree under the "type" key.
		if (builtTrap) builtTrap.SerializeTo(t);
	}
	public override void Deserialize(TextTree t) {
		trapType = t.GetInt("type");
		if (trapType >= 0) MakeTrapFloor(t);
	}

	public override void PlayerEnter() {}
	public override void OnMonsterMoving(Creature c) {
		if (!builtTrap) return;
		// The trigger state makes a creature set it off once until the state is reset. Stealthy
		// creatures set off only revealed traps.
		if (c.specialWallTriggerState <= 0 && builtTrap.InRange(c) && (c.StealthRate() == 0 || builtTrap.isRevealed)) {
			c.specialWallTriggerState = 1;
			// Off-screen creatures are hit only with offScreenHitChance.
			if (c.OnScreen() || c.rnd.NextSingle() < builtTrap.offScreenHitChance) builtTrap.Activate(c);
		}
	}

	public override System.Collections.IEnumerator Interact() {yield return null;}
}
