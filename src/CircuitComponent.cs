using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CircuitComponent : MonoBehaviour
{
	public virtual float Voltage() { throw new System.NotImplementedException(); }
}
