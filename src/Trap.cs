using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Trap : MonoBehaviour
{
	public bool isDetected;
	public bool isRevealed;
	public string label;
	public int activations;
	public Texture texture;
	public float offScreenHitChance;
	public void Initialize(int depth, RandomStream rnd) { throw new System.NotImplementedException(); }
	public void SerializeTo(TextTree t) { throw new System.NotImplementedException(); }
	public void Deserialize(TextTree t) { throw new System.NotImplementedException(); }
	public bool InRange(Creature c) { throw new System.NotImplementedException(); }
	public void Activate(Creature c) { throw new System.NotImplementedException(); }
}
