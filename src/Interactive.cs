using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Interactive : MonoBehaviour
{
	public virtual void Awake() { throw new System.NotImplementedException(); }
	public virtual void Update() { throw new System.NotImplementedException(); }
	public virtual void SerializeTo(TextTree t) { throw new System.NotImplementedException(); }
	public virtual void Deserialize(TextTree t) { throw new System.NotImplementedException(); }
	public virtual bool Interact(Creature c) { throw new System.NotImplementedException(); }
	public virtual void UpdateEnablements() { throw new System.NotImplementedException(); }
}
