using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialWalls : MonoBehaviour
{
	public Room room;
	public SpecialWallType type;
	public Vector3 Center() { throw new System.NotImplementedException(); }
	public float Width() { throw new System.NotImplementedException(); }
	public bool ShopKeeperPresent() { throw new System.NotImplementedException(); }
	public bool ShopKeeperAlive() { throw new System.NotImplementedException(); }
	public virtual bool ShowOnMap() { throw new System.NotImplementedException(); }
	public virtual string Label() { throw new System.NotImplementedException(); }
	public virtual Color MapColor() { throw new System.NotImplementedException(); }
	public virtual Texture MapIcon() { throw new System.NotImplementedException(); }
	public virtual void Update() { throw new System.NotImplementedException(); }
	public virtual bool MagicMap() { throw new System.NotImplementedException(); }
	public virtual void Init() { throw new System.NotImplementedException(); }
	public virtual void FirstEnabled() { throw new System.NotImplementedException(); }
	public virtual void Build() { throw new System.NotImplementedException(); }
	public virtual void Unbuild() { throw new System.NotImplementedException(); }
	public virtual void Advance(float dt) { throw new System.NotImplementedException(); }
	public virtual void SerializeTo(TextTree t) { throw new System.NotImplementedException(); }
	public virtual void Deserialize(TextTree t) { throw new System.NotImplementedException(); }
	public virtual void PlayerEnter() { throw new System.NotImplementedException(); }
	public virtual IEnumerator PlayerExit() { throw new System.NotImplementedException(); }
	public virtual void PlayerEnterRoom() { throw new System.NotImplementedException(); }
	public virtual void PlayerExitRoom() { throw new System.NotImplementedException(); }
	public virtual void OnMonsterMoving(Creature c) { throw new System.NotImplementedException(); }
	public virtual IEnumerator Interact() { throw new System.NotImplementedException(); }
	public virtual void DoInteractResult() { throw new System.NotImplementedException(); }
	public virtual bool UsesCreature(Creature c) { throw new System.NotImplementedException(); }
	public virtual float FloorHeight(Vector3 pos) { throw new System.NotImplementedException(); }
	public virtual bool Quaffable() { throw new System.NotImplementedException(); }
	public virtual void QuaffBy(Creature c) { throw new System.NotImplementedException(); }
	public virtual bool IsSecure() { throw new System.NotImplementedException(); }
	public virtual void OnDisable() { throw new System.NotImplementedException(); }
	public virtual void OnDrawGizmosSelected() { throw new System.NotImplementedException(); }
}
