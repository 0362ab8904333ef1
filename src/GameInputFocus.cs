using UnityEngine;

public partial class GameInput
{
	/// <summary>
	/// Takes the focus ring's place from the engine's focused control, e.g. a text field clicked
	/// into. Ring controls are named "F" + index by FocusStyle; any other name leaves focus as it is.
	/// </summary>
	private void TryGetFocus()
	{
		string name = GUI.GetNameOfFocusedControl();
		int i;
		if (!string.IsNullOrEmpty(name) && name[0] == 'F' && int.TryParse(name.Substring(1), out i) && i != focus) {
			focus = i;
			focusChanged = true;
		}
	}
}
