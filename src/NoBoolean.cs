/// <summary>
/// Base of the input bindings (GameInputField). A plain class, not an engine Object, so a binding
/// has no truth value of its own: callers test it against null.
/// </summary>
[System.Serializable]
public class NoBoolean
{
}
