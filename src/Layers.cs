using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Layer masks for raycasts.</summary>
public class Layers
{
	// The wall layers 8 and 9.
	public static int AllWalls = (1 << 8) | (1 << 9);
}
