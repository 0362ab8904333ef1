using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stat
{
	public int exercise;
	public int Value() { throw new System.NotImplementedException(); }
}
