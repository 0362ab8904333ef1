using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Status
{
	public bool On() { throw new System.NotImplementedException(); }
	public bool Off() { throw new System.NotImplementedException(); }
	public void Set(bool on) { throw new System.NotImplementedException(); }
	public void Set(bool on, Item source) { throw new System.NotImplementedException(); }
	public void AddTime(float t) { throw new System.NotImplementedException(); }
}
