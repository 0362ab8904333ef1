using System;
using UnityEngine;
using Xunit;

// Draws what a test gives it in OnGUI, after the UI's own OnGUI.
public class GuiProbe : MonoBehaviour
{
	public Action draw;
	void OnGUI() { if (draw != null) draw(); }

	// A clean world with the UI object (its bindings loaded) and a probe drawing inside a focus ring.
	public static UI NewUI(Action draw)
	{
		Host.Reset();
		UI.mobile = false;
		UI.useControllerIcons = false;
		var go = new GameObject("UI");
		var ui = go.AddComponent<UI>();
		ui.skin = new GUISkin();
		ui.input.LoadFromPrefs();
		MyInput.joystickChoice = 0;
		if (draw != null) go.AddComponent<GuiProbe>().draw = () => { ui.input.BeginFocusRing(); draw(); ui.input.EndFocusRing(); };
		return ui;
	}
}

public class InputTests
{
	static void Press(KeyCode k) { Host.Frame(k); Host.Frame(); }

	[Fact]
	public void KeyLabelsAndKeyStates()
	{
		foreach (var k in new[] { KeyCode.Q, KeyCode.Alpha7, KeyCode.Keypad3, KeyCode.KeypadMinus, KeyCode.JoystickButton12, KeyCode.PageDown, KeyCode.Escape, KeyCode.Comma })
			Assert.Equal(k, GameInputKey.KeyCodeFromLabel(GameInputKey.KeyLabel(k)));
		Assert.Equal("KP3", GameInputKey.KeyLabel(KeyCode.Keypad3));
		Assert.Equal("", GameInputKey.KeyLabel(KeyCode.KeypadEnter));
		Assert.Equal(KeyCode.None, GameInputKey.KeyCodeFromLabel("Shift"));

		string seen = "";
		UI ui = null;
		ui = GuiProbe.NewUI(() => { if (ui.input.interact.DownEvent()) seen += "v"; if (ui.input.interact.UpEvent()) seen += "^"; });
		var f = ui.input.interact;
		Host.Frame(KeyCode.F);
		Assert.True(f.Pressed() && f.Down() && !f.Up());
		Host.Frame();
		Assert.True(!f.Pressed() && !f.Down() && f.Up());
		Assert.Equal("v^", seen);
	}

	[Fact]
	public void BindingsDefStringPrefsAndDefaults()
	{
		Host.Reset();
		var gi = new GameInput();
		gi.LoadFromPrefs();
		string defaults = gi.ToDefString();
		Assert.StartsWith("moveLeft:97/276;moveRight:100/275;moveUp:119/273;moveDown:115/274;moveHorizontal:0/+JA5;moveVertical:0/-JA6;attack:118/+JA4;", defaults);
		Assert.True(gi.moveVertical.invert);

		// The corrupt "jump" entry ends the parse: lootLock before it is taken, pickUp after it is not.
		gi.FromDefString("lootLock:111/331;jump:3x/0;pickUp:104/0");
		Assert.Equal(KeyCode.O, gi.lootLock.key);
		Assert.Equal(KeyCode.JoystickButton1, gi.lootLock.altKey);
		Assert.Equal(KeyCode.Space, gi.jump.key);
		Assert.Equal(KeyCode.G, gi.pickUp.key);
		gi.SaveToPrefs();

		var loaded = new GameInput();
		loaded.LoadFromPrefs();
		Assert.Equal(KeyCode.O, loaded.lootLock.key);
		loaded.ResetToDefaults();
		Assert.Equal(defaults, loaded.ToDefString());
		Assert.Equal(defaults, PlayerPrefs.GetString("GameInput"));
	}

	[Fact]
	public void SettingsScreenRebindsKeyFromKeyboard()
	{
		UI ui = null;
		ui = GuiProbe.NewUI(() => ui.input.DoGUI());
		Host.Frame();
		foreach (var field in typeof(GameInput).GetFields())
			if (field.GetValue(ui.input) is GameInputField g) Assert.Contains(g.label, Host.screen);
		Assert.Contains("[ ] +JA5", Host.screen);
		// Control 0 is the mode button, 1 the first binding's key.
		Host.Frame(KeyCode.Tab);
		Host.Frame(KeyCode.Tab);
		Press(KeyCode.Return);
		Assert.Contains("Press key to bind.", Host.screen);
		Host.Frame(KeyCode.K);
		Assert.Equal(KeyCode.K, ui.input.moveLeft.key);
		Assert.Equal(KeyCode.LeftArrow, ui.input.moveLeft.altKey);
		Assert.Contains("Select key to change.", Host.screen);
	}

	[Fact]
	public void FocusRingChoosesAndMovesControls()
	{
		int clicks = 0;
		bool on = false;
		float v = 0.5f;
		UI ui = null;
		ui = GuiProbe.NewUI(() => {
			if (ui.input.Button("Go")) clicks++;
			on = ui.input.Toggle(on, "Loud");
			v = ui.input.HorizontalSlider(v, 0, 1, 0.25f, GUILayout.Width(100));
		});
		Host.Frame(KeyCode.Tab);
		Press(KeyCode.Return);
		Assert.Equal(1, clicks);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Space);
		Assert.True(on);
		Press(KeyCode.DownArrow);
		Press(KeyCode.D);
		Assert.Equal(0.75f, v);
		Assert.Contains("> <0.75>", Host.screen);
		Press(KeyCode.UpArrow);
		Assert.Equal(1, ui.input.Focus());
	}

	[Fact]
	public void VirtualKeyboardTypesIntoField()
	{
		string text = "";
		UI ui = null;
		ui = GuiProbe.NewUI(() => text = ui.input.PasswordField(text, 8, GUILayout.Width(100)));
		MyInput.joystickChoice = 1;
		try {
			Host.Frame(KeyCode.Tab);
			// Backspace in the empty field, its caret sent past the end, deletes nothing.
			Press(KeyCode.JoystickButton2);
			Assert.Equal("", text);
			// The controller's select opens the keyboard on G; select again types it, a stick step right moves to H.
			Press(KeyCode.JoystickButton0);
			Press(KeyCode.JoystickButton0);
			Assert.Contains("[g]", Host.screen);
			Host.SetAxis("JA5", 1);
			Host.Frame();
			Host.SetAxis("JA5", 0);
			Press(KeyCode.JoystickButton0);
			Assert.Equal("gh", text);
			// Back closes the keyboard; the caret stepped left past the start types at the start.
			Press(KeyCode.JoystickButton1);
			for (int i = 0; i < 3; i++) { Host.SetAxis("JA5", -1); Host.Frame(); Host.SetAxis("JA5", 0); Host.Frame(); }
			Press(KeyCode.JoystickButton0);
			Host.SetAxis("JA5", 1);
			Host.Frame();
			Host.SetAxis("JA5", 0);
			Press(KeyCode.JoystickButton0);
			Assert.Equal("hgh", text);
		} finally {
			MyInput.joystickChoice = 0;
		}
	}

	// The controller chosen decides which stick's buttons count; a bound axis half acts as a key.
	[Fact]
	public void JoystickChoiceAxesAndFocusRules()
	{
		UI ui = null;
		ui = GuiProbe.NewUI(() => { ui.input.Button("A"); ui.input.Button("B"); ui.input.Button("C"); });
		try {
			var chat = ui.input.chat; // alt JoystickButton4
			Host.Frame(KeyCode.JoystickButton4);
			Assert.False(chat.Pressed());
			MyInput.joystickChoice = 1;
			Host.Frame(KeyCode.JoystickButton4);
			Assert.True(chat.Pressed());
			MyInput.joystickChoice = 3; // Joystick 2: 40 codes on
			Host.Frame(KeyCode.JoystickButton4);
			Assert.False(chat.Pressed());
			Host.Frame(KeyCode.Joystick2Button4);
			Assert.True(chat.Pressed() && chat.Down());
			Assert.True(MyInput.IsJoystick(KeyCode.Joystick2Button4) && !MyInput.IsJoystick(KeyCode.PageDown));

			Host.SetAxis("JA4", 0.5f);
			Host.Frame();
			Assert.True(ui.input.attack.Pressed() && ui.input.attack.joyAxisDown);
			MyInput.joystickChoice = 0;
			Assert.False(ui.input.attack.Pressed());
		} finally {
			MyInput.joystickChoice = 0;
		}
		// Focus taken from the engine's focused control, and wrapping both ways.
		GUI.FocusControl("F1");
		Host.Frame(KeyCode.Tab);
		Assert.Equal(2, ui.input.Focus());
		Host.Frame(KeyCode.Tab);
		Assert.Equal(0, ui.input.Focus());
		Host.Frame(KeyCode.LeftShift, KeyCode.Tab);
		Assert.Equal(2, ui.input.Focus());
	}
}
