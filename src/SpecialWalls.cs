using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A feature of a room (shop, trap, throne, ...). It spans Width() along x around its position.
/// The room calls Init, FirstEnabled, Build and Unbuild; the player's walking calls PlayerEnter,
/// PlayerExit, PlayerEnterRoom and PlayerExitRoom; moving creatures call OnMonsterMoving. The
/// virtuals here are the hooks the features override: they do nothing by default.
/// </summary>
public class SpecialWalls : MonoBehaviour
{
	public Room room;
	public SpecialWallType type;
	public float width = 4;

	public Vector3 Center() { return transform.position; }
	public float Width() { return width; }

	/// <summary>A shop's keeper is alive.</summary>
	public bool ShopKeeperAlive()
	{
		var shop = this as Shop;
		return shop != null && shop.shopKeeper && shop.shopKeeper.IsAlive();
	}

	/// <summary>A shop's keeper is alive and in the shop's room or one next to it.</summary>
	public bool ShopKeeperPresent()
	{
		return ShopKeeperAlive() && room && room.IsDirectlyXConnectedTo(((Shop)this).shopKeeper.CurrentRoom());
	}

	public virtual bool ShowOnMap() { return true; }
	public virtual string Label() { return type != null ? type.mapLabel : string.Empty; }
	public virtual Color MapColor() { return new Color(1, 1, 1, 0.5f); }
	public virtual Texture MapIcon() { return type != null ? type.mapIcon : null; }
	public virtual void Update() {}
	/// <summary>Magic mapping: true when the wall had something to reveal.</summary>
	public virtual bool MagicMap() { return false; }
	public virtual void Init() {}
	public virtual void FirstEnabled() {}
	public virtual void Build() {}
	public virtual void Unbuild() {}
	public virtual void Advance(float dt) {}
	public virtual void SerializeTo(TextTree t) {}
	public virtual void Deserialize(TextTree t) {}
	public virtual void PlayerEnter() {}
	public virtual IEnumerator PlayerExit() { yield break; }
	public virtual void PlayerEnterRoom() {}
	public virtual void PlayerExitRoom() {}
	public virtual void OnMonsterMoving(Creature c) {}
	public virtual IEnumerator Interact() { yield break; }
	public virtual void DoInteractResult() {}
	public virtual bool UsesCreature(Creature c) { return false; }
	public virtual float FloorHeight(Vector3 pos) { return 0; }
	public virtual bool Quaffable() { return false; }
	public virtual void QuaffBy(Creature c) {}
	public virtual bool IsSecure() { return false; }
	public virtual void OnDisable() {}
	public virtual void OnDrawGizmosSelected() {}
}
