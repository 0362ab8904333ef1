using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameInput
{
	private void TryGetFocus() { throw new System.NotImplementedException(); }
}
