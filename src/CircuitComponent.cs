using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A part of an electric circuit; generators override Voltage.</summary>
public class CircuitComponent : MonoBehaviour
{
	public virtual float Voltage() { return 0; }
}
