using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Flickable
{
	public bool active;
	public Vector2 velocity;
	public bool Focusing() { throw new System.NotImplementedException(); }
	public void MakeVisible(Rect r) { throw new System.NotImplementedException(); }
	public void Begin(GUILayoutOption opt) { throw new System.NotImplementedException(); }
	public void End() { throw new System.NotImplementedException(); }
}
