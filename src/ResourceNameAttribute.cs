/*
 * An inspector attribute that names a resource type and a folder prefixed with "Assets/", or
 * "Assets" alone.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ResourceNameAttribute : PropertyAttribute {
	public string dir;
	public Type type;
	public ResourceNameAttribute(Type t, string d) {
		dir = "Assets/" + d;
		type = t;
	}

	public ResourceNameAttribute(Type t) {
		dir = "Assets";
		type = t;
	}
}
