using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Minimap : MonoBehaviour
{
	public static Minimap instance;
	public void UpdateSpecialWalls() { throw new System.NotImplementedException(); }
}
