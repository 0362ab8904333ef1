/*
 * Two plain fields, ruledByPlayer and top, with no behaviour of their own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BranchInfo
{
	public bool ruledByPlayer;
	public int top;
}
