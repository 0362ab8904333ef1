/*
 * Gives a special wall's map icon and label, which SpecialWalls returns by default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialWallType
{
	public Texture mapIcon;
	public string mapLabel;
}
