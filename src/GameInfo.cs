using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameInfo
{
	public string name;
	public int depth;
}
