using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MyInput
{
	public static bool[] joyKeyPressed;
	public static bool[] joyKeyDown;
	public static bool[] joyKeyUp;
	public static int joystickChoice;
	public static float GetAxisRaw(string axis) { throw new System.NotImplementedException(); }
	public static bool GetKey(KeyCode k) { throw new System.NotImplementedException(); }
	public static bool GetKeyDown(KeyCode k) { throw new System.NotImplementedException(); }
	public static bool GetKeyUp(KeyCode k) { throw new System.NotImplementedException(); }
	public static bool IsJoystick(KeyCode k) { throw new System.NotImplementedException(); }
}
