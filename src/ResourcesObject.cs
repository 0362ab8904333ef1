using UnityEngine;

/// <summary>
/// A scene object holding assets by name, e.g. the help pages' images on "/HtmlImages".
/// </summary>
public class ResourcesObject : MonoBehaviour
{
	public Object[] objects;

	/// <summary>
	/// The held object of that name, or null.
	/// </summary>
	public virtual Object Find(string name)
	{
		if (objects != null) foreach (Object o in objects) if (o && o.name == name) return o;
		return null;
	}
}
