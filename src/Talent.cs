using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Talent
{
	public int Value() { throw new System.NotImplementedException(); }
}
