/*
 * Holds the game's key and axis bindings and adds a controller-friendly focus layer on top of
 * Unity's immediate-mode GUI. Bindings live in public GameInputKey and GameInputAxis fields, which
 * reflection finds in order to save and load them as one semicolon-separated string in PlayerPrefs
 * and to draw the rebinding screen in DoGUI. Update must run each frame: it latches joystick
 * button and axis-half edges into the MyInput arrays, computes auto-repeating stepped axes, and
 * clears keyboardFocus. During OnGUI, callers bracket controls with BeginFocusRing and
 * EndFocusRing. Each wrapped control names itself "F"+focusid through FocusStyle, and
 * FocusSelected turns select or Space into a click. VirtualKeyboard lets a controller type into
 * the focused text field.
 */
using System;
using System.Linq;
using UnityEngine;

[System.Serializable]
public partial class GameInput
{
	/// <summary>
	/// Builds the default bindings and GUI metrics. The platform config string is only stored here
	/// and is applied later by LoadFromPrefs. The MyInput arrays are allocated before
	/// FindJoystickBases, and focus starts at 0 only when JoystickMode reports true, otherwise at
	/// -1 (nothing focused).
	/// </summary>
	public GameInput()
    {
        // Format parsed by FromDefString: entries separated by ';', each "fieldName:key/alt",
        // where alt is an integer key code or a '+' or '-' followed by an axis name. LoadFromPrefs
        // adopts this as the reset baseline when defaults is still empty.
        defaultPlatformConfig = "moveLeft:97/276;moveRight:100/275;moveUp:119/273;moveDown:115/274;moveHorizontal:0/+JA5;moveVertical:0/-JA6;attack:118/+JA4;rest:9/+JA3;jump:32/330;lootLock:108/0;pickUp:103/44;drop:120/0;quaff:113/0;read:114/0;eat:101/0;thro:116/0;zap:122/0;castSpell:99/332;chat:112/334;interact:102/331;equip:117/335;equipSet1:104/0;equipSet2:106/0;equipSet3:107/0;inventory:105/333;menu:27/341;map:109/0;character:121/340;selectAll:97/333;sortWeight:118/332;back:27/331;select:13/330";

        focusMode = FocusMode.AutoOn;
        buttonWidth=60;
        descriptionWidth=300;
        moveLeft=new GameInputKey(KeyCode.A, KeyCode.LeftArrow,"Left","Move left");
        moveRight=new GameInputKey(KeyCode.D, KeyCode.RightArrow,"Right","Move right");
        moveUp=new GameInputKey(KeyCode.W, KeyCode.UpArrow,"Up","Move up");
        moveDown=new GameInputKey(KeyCode.S, KeyCode.DownArrow,"Down","Move down");
        // WMAIL returns only its third argument, so each five-way call here resolves to one value,
        // for example the axis "JA7".
        moveHorizontal=new GameInputAxis(WMAIL("JA6","JA6","JA7","JA1","JA7"),WMAIL("Horizontal","Horizontal","Horizontal","Horizontal","Horizontal"),WMAIL("Move left and right","Move left and right","Move left and right","Move left and right","Move left and right"));
        moveVertical=new GameInputAxis(WMAIL("JA7","JA7","JA8","JA2","JA8"),WMAIL(false,false,true,false,true),WMAIL("Vertical","Vertical","Vertical","Vertical","Vertical"),WMAIL("Move up and down","Move up and down","Move up and down","Move up and down","Move up and down"));
        attack=new GameInputKey(KeyCode.V, WMAIL("JA3","JA3","JA6","JA3","JA6"), WMAIL(false,false,true,false,true),"Violence","Use secondary/ranged weapon");
        rest=new GameInputKey(KeyCode.Tab,"JA3", true, "Rest","Rest (time passes quicker)");
        jump=new GameInputKey(KeyCode.Space, KeyCode.JoystickButton0, "Jump","Jump");
        lootLock=new GameInputKey(KeyCode.L, "Loot/Lock","Interact with nearby doors and containers");
        pickUp=new GameInputKey(KeyCode.G, KeyCode.Comma, "Get","Pick up nearby items");
        drop=new GameInputKey(KeyCode.X, "Drop","Drop items you are carrying");
        quaff=new GameInputKey(KeyCode.Q, "Quaff","Drink something nearby or in your inventory");
        read=new GameInputKey(KeyCode.R, "Read","Read something nearby or in your inventory");
        eat=new GameInputKey(KeyCode.E, "Eat","Eat something nearby or in your inventory");
        thro=new GameInputKey(KeyCode.T, "Throw","Throw something from your inventory");
        zap=new GameInputKey(KeyCode.Z, "Zap","Zap a wand (+Shift to Cast)");
        castSpell=new GameInputKey(KeyCode.C, WMAIL(KeyCode.JoystickButton2,KeyCode.JoystickButton2,KeyCode.JoystickButton3,KeyCode.JoystickButton2,KeyCode.JoystickButton2), "Cast","Cast a spell");
        chat=new GameInputKey(KeyCode.P, WMAIL(KeyCode.JoystickButton4,KeyCode.JoystickButton4,KeyCode.JoystickButton4,KeyCode.JoystickButton4,KeyCode.JoystickButton4), "People/Pets","Chat/Interact with people or pets");
        interact=new GameInputKey(KeyCode.F, KeyCode.JoystickButton1, "Interact","Interact with current location");
        equip=new GameInputKey(KeyCode.U, WMAIL(KeyCode.JoystickButton5,KeyCode.JoystickButton5,KeyCode.JoystickButton7,KeyCode.JoystickButton5,KeyCode.JoystickButton5), "Use Equipment","Choose your equipment");
        equipSet1=new GameInputKey(KeyCode.H, "Equip set 1", "Change your equipment to the first set");
        equipSet2=new GameInputKey(KeyCode.J, "Equip set 2", "Change your equipment to the second set");
        equipSet3=new GameInputKey(KeyCode.K, "Equip set 3", "Change your equipment to the third set");
        inventory=new GameInputKey(KeyCode.I,WMAIL(KeyCode.JoystickButton3,KeyCode.JoystickButton3,KeyCode.JoystickButton4,KeyCode.JoystickButton3,KeyCode.JoystickButton3),"Inventory","Examine and use items");
        menu=new GameInputKey(KeyCode.Escape,WMAIL(KeyCode.JoystickButton6,KeyCode.JoystickButton6,KeyCode.JoystickButton10,KeyCode.JoystickButton6,KeyCode.JoystickButton6), "Menu","Show main menu");
        map=new GameInputKey(KeyCode.M, "Map","Toggle overview map");
        character=new GameInputKey(KeyCode.Y, WMAIL(KeyCode.JoystickButton7,KeyCode.JoystickButton7,KeyCode.JoystickButton11,KeyCode.JoystickButton7,KeyCode.JoystickButton7),"You","Show your stats, talents, skills, map, etc.");
        // selectAll reuses KeyCode.A, which moveLeft also uses, and sortWeight reuses V from
        // attack; nothing in this class rejects duplicate bindings.
        selectAll=new GameInputKey(KeyCode.A, WMAIL(KeyCode.JoystickButton3,KeyCode.JoystickButton3,KeyCode.JoystickButton4,KeyCode.JoystickButton3,KeyCode.JoystickButton3), "All","Select/toggle all in inventory selections");
        sortWeight=new GameInputKey(KeyCode.V, WMAIL(KeyCode.JoystickButton2,KeyCode.JoystickButton2,KeyCode.JoystickButton3,KeyCode.JoystickButton2,KeyCode.JoystickButton2), "Weight","Sort by weight in Drop menu");
        back=new GameInputKey(KeyCode.Escape,KeyCode.JoystickButton1, "Back","Go back in menus.");
        select=new GameInputKey(KeyCode.Return,KeyCode.JoystickButton0,"Confirm","Confirm items in menus.");

        // focus -1 means no control is focused. focusSelected and focusPressed use -2 as "none",
        // so a cleared value can never equal focus, even when focus itself is -1.
        focus = -1;
        focusHot = -1;
        focusChanged = true;
        focusSelected = -2;
        focusPressed = -2;
        pressedStyles=new System.Collections.Generic.Dictionary<string, UnityEngine.GUIStyle>();

        // Four rows of 10, 11, 11 and 9 characters. With the extra backspace key on row 0 and the
        // shift and OK keys on row 3, every row holds 11 keys (indices 0–43), which
        // VirtualKeyboard relies on for vertical moves of ±11.
        virtualKeyboardRows = new string[4]{"1234567890","QWERTYUIOP@","ASDFGHJKL+-","ZXCVBNM. "};
        useVirtualKeyboard = true;
        virtualKeyboardFocus = -1;
        virtualKeyboardWidth = 198;
        virtualKeyboardShiftWidth = 16;
        virtualKeyboardKeyWidth = 14;
        virtualKeyboardBSWidth = 28;
        virtualKeyboardOKWidth = 26;
        virtualKeyboardIndent = 7;
        scroll=new Flickable();

        // Update indexes these arrays by the unshifted altKey of each joystick button, and those
        // codes are limited to 330–349, so 350 slots cover every index.
        MyInput.joyKeyPressed=new bool[350];
        MyInput.joyKeyDown=new bool[350];
        MyInput.joyKeyUp=new bool[350];

        if (JoystickMode ()) focus = 0;

        // Samples the resting axis values only if the static dictionaries are still null, so later
        // instances reuse the first sample.
        FindJoystickBases ();
    }

	public FocusMode focusMode;
	public int buttonWidth;
	public int descriptionWidth;
    public GameInputKey moveLeft; 
    public GameInputKey moveRight; 
    public GameInputKey moveUp; 
    public GameInputKey moveDown; 
    public GameInputAxis moveHorizontal; 
    public GameInputAxis moveVertical;
    /// <summary>
    /// Persisted as the "runWithAxes" pref; DoGUI shows its toggle only to admins.
    /// </summary>
    public bool runWithAxes;
    /// <summary>
    /// Next realtime at which a held stick may emit another step; 0 means the stick was at rest on
    /// the last update.
    /// </summary>
    private float axisHTimeNext;
    private float axisVTimeNext;
    /// <summary>
    /// One-frame step (-1, 0 or 1) set by UpdateSteppedAxes and read through GetAxisHStepped;
    /// consumers zero it so that the same step is not used twice.
    /// </summary>
    private float axisHStepped;
    private float axisVStepped;
    public GameInputKey attack; 
    public GameInputKey rest; 
    public GameInputKey jump; 
    public GameInputKey lootLock; 
    public GameInputKey pickUp; 
    public GameInputKey drop; 
    public GameInputKey quaff; 
    public GameInputKey read; 
    public GameInputKey eat; 
    public GameInputKey thro; 
    public GameInputKey zap; 
    public GameInputKey castSpell; 
    public GameInputKey chat; 
    public GameInputKey interact; 
    public GameInputKey equip; 
    public GameInputKey equipSet1; 
    public GameInputKey equipSet2; 
    public GameInputKey equipSet3; 
    public GameInputKey inventory; 
    public GameInputKey menu; 
    public GameInputKey map; 
    public GameInputKey character;
    public GameInputKey selectAll;
    public GameInputKey sortWeight;
    public GameInputKey back;
    public GameInputKey select;

    /// <summary>
    /// Raw platform default string; LoadFromPrefs copies it into defaults the first time it runs.
    /// </summary>
    string defaultPlatformConfig;
    /// <summary>
    /// Baseline binding string that ResetToDefaults writes back into PlayerPrefs.
    /// </summary>
    string defaults;

    /// <summary>
    /// Indexed by (int)focusMode in DoGUI, so it needs one entry per focus mode value.
    /// </summary>
    [System.NonSerialized]
    public static string[] focusModeName = new string[]{"Optional","Auto","Primarily"};

    public virtual bool JoystickMode() { return focusMode == FocusMode.AlwaysOn; }

    /// <summary>
    /// Each WMAIL overload ignores four of its arguments and returns only the third.
    /// </summary>
    public static bool WMAIL(bool w, bool m, bool a, bool i, bool l) { return a; }
    public static string WMAIL(string w, string m, string a, string i, string l) { return a; }
    public static KeyCode WMAIL(KeyCode w, KeyCode m, KeyCode a, KeyCode i, KeyCode l) { return a; }

    /// <summary>
    /// Unquantized axis values; the keyboard movement keys play no part here.
    /// </summary>
    public virtual UnityEngine.Vector2 GetAxesProportional () 
    { 
        return new UnityEngine.Vector2(moveHorizontal.Get(),moveVertical.Get()); 
    }

    /// <summary>
    /// Keys count only while no text field holds keyboardFocus. Left sets -1 and right adds 1, so
    /// holding both gives 0. A nonzero stick overrides the keys: left held with the stick pushed
    /// right returns 1.
    /// </summary>
    public virtual int GetAxisH()
    {
        int ret=0;
        if (keyboardFocus < 0)
        {
            if (moveLeft.Pressed()) ret = -1;
            if (moveRight.Pressed()) ret++;
        }
        int h=moveHorizontal.GetInt();
        if (h<0) ret=-1;
        if (h>0) ret=1;
        return ret;
    }
    /// <summary>
    /// Same rule as GetAxisH with up as +1: up and down held together give 0, and a nonzero stick
    /// decides the result.
    /// </summary>
    public virtual int GetAxisV()
    {
        int ret=0;
        if (keyboardFocus < 0)
        {
            if (moveUp.Pressed()) ret = 1;
            if (moveDown.Pressed()) ret--;
        }
        int v=moveVertical.GetInt();
        if (v<0) ret=-1;
        if (v>0) ret=1;
        return ret;
    }
    /// <summary>
    /// Releasing a movement key yields an immediate step and drops any pending stick step.
    /// Otherwise the stick step is returned only on Layout events, so each OnGUI pass counts it
    /// once instead of once per event type.
    /// </summary>
    public virtual int GetAxisHStepped()
    {
        if (keyboardFocus < 0)
        {
            if (moveRight.UpEvent())
            {
                axisHStepped = 0;
                return 1;
            }
            if (moveLeft.UpEvent())
            {
                axisHStepped=0;
                return -1;
            }
        }
        return (UnityEngine.Event.current.type == UnityEngine.EventType.Layout) ? (int)axisHStepped : 0;
    }
    /// <summary>
    /// Vertical counterpart of GetAxisHStepped; releasing up gives +1 and releasing down gives -1.
    /// </summary>
    public virtual int GetAxisVStepped()
    {
        if (keyboardFocus < 0)
        {
            if (moveUp.UpEvent())
            {
                axisVStepped=0;
                return 1;
            }
            if (moveDown.UpEvent())
            {
                axisVStepped = 0;
                return -1;
            }
        }
        return (UnityEngine.Event.current.type == UnityEngine.EventType.Layout) ? (int)axisVStepped : 0;
    }
    /// <summary>
    /// Auto-repeat for the stick. Pushing it at time t emits a step and schedules the next at
    /// t+0.2. Steps are suppressed until then, after which one is emitted every 0.03 s while the
    /// stick stays held. Returning to 0 resets the timer so that the next push steps at once.
    /// </summary>
    private void UpdateSteppedAxes()
    {
        axisHStepped=moveHorizontal.GetInt();
        if (axisHStepped==0) axisHTimeNext=0;
        else if (UnityEngine.Time.realtimeSinceStartup > axisHTimeNext) axisHTimeNext=UnityEngine.Time.realtimeSinceStartup + ((axisHTimeNext==0) ? 0.2f : 0.03f);
        else axisHStepped=0;
        axisVStepped=moveVertical.GetInt();
        if (axisVStepped==0) axisVTimeNext=0;
        else if (UnityEngine.Time.realtimeSinceStartup > axisVTimeNext) axisVTimeNext=UnityEngine.Time.realtimeSinceStartup + ((axisVTimeNext==0) ? 0.2f : 0.03f);
        else axisVStepped=0;
    }

    /// <summary>
    /// AutoOnThenStayOn is chosen only when the operating system string contains the tested marker.
    /// LoadFromPrefs uses this as its fallback and ResetToDefaults applies it.
    /// </summary>
    public virtual FocusMode DefaultFocusMode()
    {
        // Default new controller users to "Optional" focus mode, except on SteamOS
        return (UnityEngine.SystemInfo.operatingSystem.IndexOf("SteamOS") < 0) ? FocusMode.AutoOn : FocusMode.AutoOnThenStayOn;
    }
    /// <summary>
    /// 1 indexes "Any Controller" and 0 indexes "No Controller" in joystickNames. Update polls pads
    /// only when the choice is above 0.
    /// </summary>
    public virtual int DefaultJoystickChoice()
    {
        // Default to any controller if using auto focus mode
        return DefaultFocusMode() == FocusMode.AutoOnThenStayOn ? 1 : 0;
    }

    /// <summary>
    /// Rebuilds the joystick lists after saving, because the saved bindings decide which keys
    /// Update must poll.
    /// </summary>
    public virtual void SaveToPrefs ()
    {
        UnityEngine.PlayerPrefs.SetString("GameInput",ToDefString());
        FindJoysticks ();
    }

    /// <summary>
    /// The first call fixes the reset baseline before the saved string is laid over the fields.
    /// FromDefString ignores an empty string, so with no saved pref the defaults stay in place. The
    /// joystick choice is stored by name, so a name that is no longer present (IndexOf gives -1)
    /// falls back to DefaultJoystickChoice.
    /// </summary>
    public virtual void LoadFromPrefs ()
    {
        // The else belongs to the inner if: when defaults is empty and there is no platform
        // config, the current field values become the baseline.
        if (string.IsNullOrEmpty(defaults)) if (!string.IsNullOrEmpty(defaultPlatformConfig)) { defaults=defaultPlatformConfig; FromDefString(defaultPlatformConfig); } else defaults=ToDefString();
        FromDefString(UnityEngine.PlayerPrefs.GetString("GameInput"));
        focusMode=(FocusMode)(UnityEngine.PlayerPrefs.GetInt("focusMode", (int)DefaultFocusMode()));
        UI.useControllerIcons = (UnityEngine.PlayerPrefs.GetInt("useControllerIcons", UI.useControllerIcons ? 1 : 0)!=0);
        runWithAxes = (UnityEngine.PlayerPrefs.GetInt("runWithAxes", runWithAxes ? 1 : 0)!=0);
        FindJoysticks ();
        string cname=UnityEngine.PlayerPrefs.GetString("joystickChoiceName");
        MyInput.joystickChoice = System.Array.IndexOf(joystickNames,cname);
        if (MyInput.joystickChoice<0) MyInput.joystickChoice = DefaultJoystickChoice();
    }
    /// <summary>
    /// LoadFromPrefs restores focusMode from the saved int, so the choice and focus mode are set to
    /// their defaults again afterwards. Neither is written back to prefs here.
    /// </summary>
    public virtual void ResetToDefaults ()
    {
        if (!string.IsNullOrEmpty(defaults)) {
            UnityEngine.PlayerPrefs.SetString("GameInput", defaults);
            LoadFromPrefs();
        }
        MyInput.joystickChoice = DefaultJoystickChoice();
        focusMode = DefaultFocusMode();
    }

    /// <summary>
    /// Holds two entries with no system joysticks and six otherwise; AnyJoysticks tests for more
    /// than two.
    /// </summary>
    [System.NonSerialized]
    public static string[] joystickNames = new string[0];
    [System.NonSerialized]
    public static string[] systemJoystickNames = new string[0];
    /// <summary>
    /// Keys with no axis whose altKey lies in 330–349, polled by Update; rebuilt by FindJoysticks.
    /// </summary>
    GameInputKey[] joystickButtons;
    /// <summary>
    /// Keys bound to an axis half, polled by Update for edge detection.
    /// </summary>
    GameInputKey[] joystickAxisButtons;
    /// <summary>
    /// Axes whose value was beyond ±0.1 when sampled. DoGUI skips them in that direction, so an
    /// axis that rests off-centre is not taken as a new binding.
    /// </summary>
    [System.NonSerialized]
    public static System.Collections.Generic.Dictionary<string, bool> normallyNegative;
    [System.NonSerialized]
    public static System.Collections.Generic.Dictionary<string, bool> normallyPositive;
    /// <summary>
    /// Field currently being rebound in DoGUI; editingAlt selects the second column (alt key or
    /// axis) over the primary key.
    /// </summary>
    GameInputField editing;
    bool editingAlt;

    public virtual void ClearEditing() { editing = null; }
    /// <summary>
    /// Only keys that KeyLabel can name can be bound.
    /// </summary>
    bool AllowToBind(KeyCode k)
    {
        return (GameInputKey.KeyLabel(k).Length>0);
    }

    public virtual UnityEngine.GUIContent KeyContent(KeyCode k)
    {
        UnityEngine.Texture2D icon=UI.KeyIcon(k);
        return icon ? new UnityEngine.GUIContent(icon) : new UnityEngine.GUIContent(GameInputKey.KeyLabel(k));
    }

    /// <summary>
    /// The alt column shows the bound axis when there is one. The style depends on the label: one
    /// character, or two to three characters starting with 'J', uses KeyButton; longer text uses
    /// KeyButtonLong; an icon with no text uses KeyButtonIcon. FocusStyle runs before
    /// FocusSelected, which is required because FocusSelected checks the id that FocusStyle has
    /// just assigned.
    /// </summary>
    bool KeyButton(bool alt, GameInputKey gik)
    {
        UnityEngine.GUIContent content= (alt && !string.IsNullOrEmpty(gik.joyAxis)) ? UI.JoyAxisContent(gik.joyAxis,gik.joyAxisPositive) : KeyContent(!alt ? gik.key : gik.altKey);
        string contentText=content.text;
        // The toggle stays on while this key and column are being edited.
        bool ret = gik == editing && alt==editingAlt;
        ret=UnityEngine.GUILayout.Toggle(ret, content,FocusStyle(contentText.Length>0 ? ((contentText.Length==1 || (contentText.Length<=3 && contentText.Length>1 && contentText[0]=='J') ) ? "KeyButton" : "KeyButtonLong") : "KeyButtonIcon"),new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(buttonWidth)});
        if (!ret) ret=FocusSelected();
        return ret;
    }

    /// <summary>
    /// Shows the positive direction when invert is false; like KeyButton, a controller select also
    /// counts as a press.
    /// </summary>
    bool AxisButton(GameInputAxis gia)
    {
        UnityEngine.GUIContent content= UI.JoyAxisContent(gia.axisname, !gia.invert);
        bool ret=UnityEngine.GUILayout.Toggle(gia == editing, content,FocusStyle(content.text.Length>0 ? "KeyButton" : "KeyButtonIcon"), new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.ExpandWidth(true)});
        if (!ret) ret=FocusSelected();
        return ret;
    }

    /// <summary>
    /// Walks the public instance fields. A key with an axis goes to the axis list; otherwise it
    /// goes to the button list only if its altKey is in 330–349. Both arrays are rebuilt from
    /// scratch.
    /// </summary>
    public virtual void FindJoysticks()
    {
        joystickButtons=new GameInputKey[0];
        joystickAxisButtons=new GameInputKey[0];
        System.Reflection.FieldInfo[] fields=GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
        foreach (System.Reflection.FieldInfo field in fields)
        {
            GameInputKey gik=field.GetValue(this) as GameInputKey;
            if (gik != null) {
                if (!string.IsNullOrEmpty(gik.joyAxis)) joystickAxisButtons = joystickAxisButtons.Concat(new GameInputKey[]{gik}).ToArray();
                else if ((int)gik.altKey >= 330 && (int)gik.altKey <= 349) joystickButtons = joystickButtons.Concat(new GameInputKey[]{gik}).ToArray();
            }
        }
    }

    /// <summary>
    /// True only when FindJoystickBases saw system joysticks and built the six-name list.
    /// </summary>
    public virtual bool AnyJoysticks() { return (joystickNames.Length>2); }

    /// <summary>
    /// Samples JA1–JA10 once, into static dictionaries shared by all instances. An axis that is
    /// deflected at the moment of sampling is recorded as resting, so DoGUI will ignore it in that
    /// direction.
    /// </summary>
    public virtual void FindJoystickBases()
    {
        if (normallyNegative==null)
        {
            normallyNegative = new System.Collections.Generic.Dictionary<string, bool>();
            normallyPositive = new System.Collections.Generic.Dictionary<string, bool>();
            for (int ji = 1; ji <= 10; ji++) {
                string axisName="JA" + ji;
                float value= MyInput.GetAxisRaw(axisName);
                if (value<-0.1f) normallyNegative.Add(axisName, true);
                else if (value>0.1f) normallyPositive.Add(axisName, true);
            }
            systemJoystickNames=UnityEngine.Input.GetJoystickNames();
            if (systemJoystickNames.Length>0) joystickNames=new string[]{"No Controller","Any Controller","Joystick 1","Joystick 2","Joystick 3","Joystick 4"};
            else joystickNames=new string[]{"No Controller","Any Controller"};
        }
    }

    /// <summary>
    /// Forces a fresh sample, which DoGUI does when the joystick count changes or a rebinding
    /// starts.
    /// </summary>
    public virtual void ReFindJoystickBases()
    {
        normallyNegative=null;
        normallyPositive=null;
        FindJoystickBases ();
    }

    public virtual bool IsIdle()
    {
        return !UnityEngine.Input.anyKey;
    }

    /// <summary>
    /// For choice n&gt;0 the offset is (n-1)*20. Choice 1 reads the generic codes, and with choice
    /// 3 a button with altKey 330 reads code 370. Results are stored under the unshifted code, so
    /// readers need not know the choice. An axis half crossing ±0.1 in its bound direction sets
    /// joyAxisDown for one update, and crossing back sets joyAxisUp. keyboardFocus is cleared so
    /// that text fields must claim it again during the next OnGUI.
    /// </summary>
    public virtual void Update () 
    {
        if (MyInput.joystickChoice>0) {
            int ofs=(MyInput.joystickChoice-1)*20;
            foreach (GameInputKey button in joystickButtons) {
                MyInput.joyKeyDown[(int)button.altKey]= UnityEngine.Input.GetKeyDown((KeyCode)((int)button.altKey+ofs));
                MyInput.joyKeyUp[(int)button.altKey]= UnityEngine.Input.GetKeyUp((KeyCode)((int)button.altKey+ofs));
            }
            foreach (GameInputKey axisButton in joystickAxisButtons)
            {
                float value=MyInput.GetAxisRaw(axisButton.joyAxis);
                bool half = axisButton.joyAxisPositive ? value > 0.1f : value < -0.1f;
                if (half != axisButton.joyAxisLastFrame)
                {
                    axisButton.joyAxisDown=half;
                    axisButton.joyAxisUp= !half;
                }
                else
                {
                    axisButton.joyAxisDown= false;
                    axisButton.joyAxisUp= false;
                }
                axisButton.joyAxisLastFrame= half;
            }
        }
        UpdateSteppedAxes();
        keyboardFocus=-1;
    }

    /// <summary>
    /// Controls take ids in draw order from 0, so the ring only stays stable when the same controls
    /// are drawn in the same order every frame.
    /// </summary>
    public virtual void BeginFocusRing()
    {
        focusid=0;
    }

    public virtual void AllowHFocus(bool on) { focusHV=on; }

    /// <summary>
    /// endfocus records how many ids this pass handed out. Tab moves forward and Shift+Tab back. A
    /// vertical step of +1 (up) moves to the previous control, and when horizontal focus is
    /// allowed, right (h=1, negated to -1) moves to the next. Stick navigation with a joystick
    /// present promotes AutoOnThenStayOn to AlwaysOn. Finally, Unity's keyboard focus is pointed at
    /// the control named "F"+focus.
    /// </summary>
    public virtual void EndFocusRing()
    {
        // Cleared so that each ring must register its scroll area again through SetFlickable.
        focusFlickable = null;
        endfocus=focusid;
        if (endfocus>0) {
            if (UnityEngine.Event.current.type == UnityEngine.EventType.KeyDown) {
                UnityEngine.KeyCode key=UnityEngine.Event.current.keyCode;
                if (key == UnityEngine.KeyCode.Tab) {
                    if (UnityEngine.Event.current.shift) FocusPrevious(); else FocusNext();
                    UnityEngine.Event.current.Use ();
                }
            }
            if (virtualKeyboardFocus < 0) {
                int step= GetAxisVStepped();
                if (step==0 && focusHV) step=-GetAxisHStepped();
                if (step>0) FocusPrevious();
                else if (step<0) FocusNext();
                if (step!=0 && (moveVertical.GetInt()!=0 || moveHorizontal.GetInt()!=0) && focusMode == FocusMode.AutoOnThenStayOn && AnyJoysticks()) focusMode = FocusMode.AlwaysOn;
            }
        }
        if (focus>=0) UnityEngine.GUI.FocusControl("F" + focus);
    }

    /// <summary>
    /// Wraps modulo the last ring size: focus 4 with endfocus 5 becomes 0. The stepped axes are
    /// zeroed so that no other control reads the same step this frame.
    /// </summary>
    public virtual void FocusNext()
    {
        axisHStepped=0;
        axisVStepped=0;
        focusChanged=true;
        if (focus==-1) TryGetFocus();
        focus = ((focus + 1) % endfocus);
    }

    /// <summary>
    /// Wraps backwards: focus 0 with endfocus 5 gives (0+5-1)%5 = 4.
    /// </summary>
    public virtual void FocusPrevious()
    {
        axisHStepped=0;
        axisVStepped=0;
        focusChanged=true;
        if (focus==-1) TryGetFocus();
        focus = ((focus + endfocus - 1) % endfocus);
    }

    /// <summary>
    /// Cached pressed-look copies, keyed by the source style name, so each one is built once.
    /// </summary>
    System.Collections.Generic.Dictionary<string,UnityEngine.GUIStyle> pressedStyles;
    /// <summary>
    /// Copies the style so that its normal and focused states draw with the active (and on-active)
    /// look, making a controller-held button look pressed. Because the cache is keyed by name, two
    /// different styles with the same name share the first copy. With the GUI disabled, the
    /// original style is returned.
    /// </summary>
    public virtual UnityEngine.GUIStyle GetPressedStyle (UnityEngine.GUIStyle s) {
        if (!UnityEngine.GUI.enabled) return s;
        UnityEngine.GUIStyle ret=null;
        if (!pressedStyles.TryGetValue(s.name, out ret)) {
            ret=new UnityEngine.GUIStyle(s);
            ret.normal.background= ret.active.background;
            ret.normal.textColor= ret.active.textColor;
            ret.focused.background= ret.active.background;
            ret.focused.textColor= ret.active.textColor;
            ret.onNormal.background= ret.onActive.background;
            ret.onNormal.textColor= ret.onActive.textColor;
            ret.onFocused.background= ret.onActive.background;
            ret.onFocused.textColor= ret.onActive.textColor;
            ret.name=s.name+"-pressed";
            pressedStyles.Add(s.name,ret);
        }
        return ret;

    }
    /// <summary>
    /// Name-based variant; with the GUI disabled it builds a fresh style from the name on each call
    /// instead of caching.
    /// </summary>
    public virtual UnityEngine.GUIStyle GetPressedStyle (string s) {
        if (!UnityEngine.GUI.enabled) return new UnityEngine.GUIStyle(s);
        UnityEngine.GUIStyle ret=null;
        if (!pressedStyles.TryGetValue(s, out ret)) {
            ret=new UnityEngine.GUIStyle(new UnityEngine.GUIStyle(s));
            ret.normal.background= ret.active.background;
            ret.normal.textColor= ret.active.textColor;
            ret.focused.background= ret.active.background;
            ret.focused.textColor= ret.active.textColor;
            ret.onNormal.background= ret.onActive.background;
            ret.onNormal.textColor= ret.onActive.textColor;
            ret.onFocused.background= ret.onActive.background;
            ret.onFocused.textColor= ret.onActive.textColor;
            ret.name=s+"-pressed";
            pressedStyles.Add(s,ret);
        }
        return ret;

    }

    /// <summary>
    /// Names the next control "F"+focusid, swaps in the pressed look if that id is held, and
    /// advances the counter. Disabled controls get no id, so they are skipped by the ring, and the
    /// ids of later controls shift when the enabled state changes.
    /// </summary>
    public virtual UnityEngine.GUIStyle FocusStyle(string s)
    {
        if (UnityEngine.GUI.enabled) {
            UnityEngine.GUIStyle ret=null;
            UnityEngine.GUI.SetNextControlName("F" + focusid);
            if (focusPressed==focusid) ret=GetPressedStyle(s);
            focusid++;
            if (ret == null) return new UnityEngine.GUIStyle(s);
            return ret;
        }
        return new UnityEngine.GUIStyle(s);
    }
    /// <summary>
    /// Same as the string overload but returns the given style instance when no pressed look
    /// applies.
    /// </summary>
    public virtual UnityEngine.GUIStyle FocusStyle(UnityEngine.GUIStyle s)
    {
        if (UnityEngine.GUI.enabled) {
            UnityEngine.GUI.SetNextControlName("F" + focusid);
            if (focusPressed==focusid) s=GetPressedStyle(s);
            focusid++;
        }
        return s;
    }

    /// <summary>
    /// Focuses control i only in joystick mode; otherwise nothing is focused until input moves
    /// focus.
    /// </summary>
    public virtual void SetInitialFocus(int i) { focusHot = -1; focusPressed = -2; keyboardFocus = -1; if (i!=focus) focusChanged=true; 
        if (JoystickMode ()) {
            focus = i;
        } else {
            focus = -1;
        }
    }
    /// <summary>
    /// Moving to another id drops the hot press, and keyboardFocus survives only when it belongs to
    /// the new focus. The stepped axes are zeroed so the move is not repeated this frame.
    /// </summary>
    public virtual void SetFocus(int i) { focusPressed = -2; if (focus != i) focusHot = -1; focus = i; if (keyboardFocus != focus) keyboardFocus = -1; axisHStepped=0; axisVStepped=0; }
    /// <summary>
    /// Reserves a ring id with no drawn control and reports whether that id is focused.
    /// </summary>
    public virtual bool FocusLogicalPoint() 
    {
        if (!UnityEngine.GUI.enabled) return false;
        focusid++;
        return focus == focusid - 1;
    }
    public virtual int Focus() { return focus; }
    public virtual bool NoFocus() { return focus < 0; }
    /// <summary>
    /// Whether the control registered most recently is the focused one; this is valid only right
    /// after drawing it.
    /// </summary>
    public virtual bool FocusedLast() { return focus == focusid - 1; }
    public virtual bool EditingText() { return keyboardFocus >= 0; }
    public virtual bool VirtualKeyboardActive() { return virtualKeyboardFocus >= 0; }
    public virtual void SetFocusLast() { focus = focusid - 1; }

    /// <summary>
    /// Ring index of the focused control, compared with focusid-1 right after each control
    /// registers.
    /// </summary>
    int focus;
    /// <summary>
    /// Id where a select or Space press began; a release counts only if it happens on that same id.
    /// </summary>
    int focusHot;
	bool focusChanged;
	/// <summary>
	/// Number of ids handed out in the last completed ring; FocusNext and FocusPrevious wrap with
	/// it.
	/// </summary>
	int endfocus;
    int focusid;
    int focusSelected;
    int focusPressed;
    Flickable focusFlickable;
    bool focusHV;
    /// <summary>
    /// Acts only on the control just registered, if it is focused. On the first Layout after a
    /// focus change it stops and scrolls the registered flickable to show the control. A select or
    /// Space press marks the control hot and pressed. A release while it is hot marks it selected.
    /// The result is true once, after which the pressed and selected ids are cleared.
    /// </summary>
    public virtual bool FocusSelected() 
    {
        if (focus == focusid - 1 && UnityEngine.GUI.enabled) {
            if (focusChanged && UnityEngine.Event.current.type == UnityEngine.EventType.Layout) {
                focusChanged=false;
                focusHot = -1;
                if (focusFlickable != null && focusFlickable.active) {
                    focusFlickable.velocity= UnityEngine.Vector2.zero;
                    focusFlickable.MakeVisible(UnityEngine.GUILayoutUtility.GetLastRect());
                }
            }
            bool r=false;
            bool p=false;
            // The select release is consumed only if the press started on this control, so moving
            // focus while holding select does not click the new control.
            if (focusHot == focus && select.UpEvent()) {
                select.ClearEvents();
                r = true;
            }

            if (select.DownEvent()) {
                select.ClearEvents();
                p=true;
            }

            // The else belongs to the inner if: a KeyUp of Space selects only when the press began
            // here, and both events are marked used.
            if (UnityEngine.Event.current.keyCode == UnityEngine.KeyCode.Space) if (UnityEngine.Event.current.type == UnityEngine.EventType.KeyDown) { p = true; UnityEngine.Event.current.Use(); } else if (UnityEngine.Event.current.type == UnityEngine.EventType.KeyUp && focusHot == focus) { r = true; UnityEngine.Event.current.Use(); }
            
            if (p) { focusHot=focus; focusPressed=focus; } 
            else if (r) { focusSelected = focus; focusPressed=-2; }
            if (focusSelected == focus) { focusSelected = -2; focusPressed=-2; return true; }
        }
        return false; 
    }

	/// <summary>
	/// Not part of the ring: it takes no id and needs no focus, so a mouse click, a "Confirm"
	/// button release or a select release anywhere all trigger it.
	/// </summary>
	public virtual bool ConfirmButton(string content, UnityEngine.GUIStyle style) 
	{ 
        bool ret=UnityEngine.GUILayout.Button(content,style);
        if (!ret) ret=Util.GetGUIButtonUp("Confirm");
        if (!ret) ret = select.UpEvent();
        return ret;
	}
	public virtual bool CancelButton(string content, UnityEngine.GUIStyle style) 
	{ 
        bool ret=UnityEngine.GUILayout.Button(content,style);
        if (!ret) ret=Util.GetGUIButtonUp("Cancel");
        if (!ret) ret = back.UpEvent();
        return ret;
	}
    /// <summary>
    /// Accepts confirm and cancel input alike, for dialogs where either answer only dismisses.
    /// </summary>
    public virtual bool AcknowledgeButton(string content, UnityEngine.GUIStyle style) 
    {
        bool ret=UnityEngine.GUILayout.Button(content,style);
        if (!ret) ret=Util.GetGUIButtonUp("Confirm");
        if (!ret) ret = select.UpEvent();
        if (!ret) ret=Util.GetGUIButtonUp("Cancel");
        if (!ret) ret = back.UpEvent();
        return ret;
    }

    /// <summary>
    /// Every Button overload follows one pattern: FocusStyle gives the control its id, then
    /// FocusSelected lets controller or Space input click it when it is focused.
    /// </summary>
    public virtual bool Button(UnityEngine.GUIContent content) 
    {
        bool ret=UnityEngine.GUILayout.Button(content, FocusStyle(UnityEngine.GUI.skin.button)); 
        if (!ret) ret=FocusSelected();
        return ret;
    }

    public virtual bool Button(UnityEngine.Texture content)
    {
        bool ret=UnityEngine.GUILayout.Button(content, FocusStyle(UnityEngine.GUI.skin.button)); 
        if (!ret) ret=FocusSelected();
        return ret;
    }
    public virtual bool Button(string content) 
    {
        bool ret=UnityEngine.GUILayout.Button(content, FocusStyle(UnityEngine.GUI.skin.button)); 
        if (!ret) ret=FocusSelected();
        return ret;
    }
    public virtual bool Button(UnityEngine.GUIContent content, UnityEngine.GUIStyle s)
    {
        bool ret=UnityEngine.GUILayout.Button(content, FocusStyle(s)); 
        if (!ret) ret=FocusSelected();
        return ret;
    }
    public virtual bool Button(UnityEngine.GUIContent content, string s)
    {
        bool ret=UnityEngine.GUILayout.Button(content, FocusStyle(s)); 
        if (!ret) ret=FocusSelected();
        return ret;
    }
    public virtual bool Button(UnityEngine.Texture content, string s)
    {
        bool ret=UnityEngine.GUILayout.Button(content, FocusStyle(s)); 
        if (!ret) ret=FocusSelected();
        return ret;
    }
    public virtual bool Button(UnityEngine.Texture content, UnityEngine.GUIStyle s)
    {
        bool ret=UnityEngine.GUILayout.Button(content, FocusStyle(s)); 
        if (!ret) ret=FocusSelected();
        return ret;
    }
    public virtual bool Button(string content, UnityEngine.GUIStyle s)
    {
        bool ret=UnityEngine.GUILayout.Button(content, FocusStyle(s)); 
        if (!ret) ret=FocusSelected();
        return ret;
    }
    /// <summary>
    /// Fixed-rect variant that uses GUI.Button but takes a ring id the same way.
    /// </summary>
    public virtual bool Button(UnityEngine.Rect r, string content, UnityEngine.GUIStyle s)
    {
        bool ret=UnityEngine.GUI.Button(r, content, FocusStyle(s)); 
        if (!ret) ret=FocusSelected();
        return ret;
    }
    public virtual bool Button(string content, UnityEngine.GUIStyle s, UnityEngine.GUILayoutOption[] opts) 
    {
        bool ret=UnityEngine.GUILayout.Button(content, FocusStyle(s), opts); 
        if (!ret) ret=FocusSelected();
        return ret;
    }

    public virtual bool Button(UnityEngine.GUIContent content, string s, UnityEngine.GUILayoutOption opts)
    {
        bool ret=UnityEngine.GUILayout.Button(content, FocusStyle(s), new UnityEngine.GUILayoutOption[]{opts}); 
        if (!ret) ret=FocusSelected();
        return ret;
    }
    public virtual bool Button(string content, string s, UnityEngine.GUILayoutOption opts)
    {
        bool ret=UnityEngine.GUILayout.Button(content, FocusStyle(s), new UnityEngine.GUILayoutOption[]{opts}); 
        if (!ret) ret=FocusSelected();
        return ret;
    }
    public virtual bool Button(UnityEngine.GUIContent content, UnityEngine.GUIStyle s, UnityEngine.GUILayoutOption[] opts)
    {
        bool ret=UnityEngine.GUILayout.Button(content, FocusStyle(s), opts); 
        if (!ret) ret=FocusSelected();
        return ret;
    }
    public virtual bool Button(UnityEngine.Texture content, UnityEngine.GUIStyle s, UnityEngine.GUILayoutOption[] opts)
    {
        bool ret=UnityEngine.GUILayout.Button(content, FocusStyle(s), opts); 
        if (!ret) ret=FocusSelected();
        return ret;
    }
    /// <summary>
    /// A controller selection flips the value the toggle returned, so select or Space toggles it.
    /// </summary>
    public virtual bool Toggle(bool on, string content) 
    {
        bool ret=UnityEngine.GUILayout.Toggle(on, content, FocusStyle(UnityEngine.GUI.skin.toggle)); 
        if (FocusSelected()) ret=!ret;
        return ret;
    }
    public virtual bool Toggle(bool on, string content, UnityEngine.GUIStyle s) 
    {
        bool ret=UnityEngine.GUILayout.Toggle(on, content, FocusStyle(s)); 
        if (FocusSelected()) ret=!ret;
        return ret;
    }
    public virtual bool Toggle(bool on, string content, UnityEngine.GUIStyle s, UnityEngine.GUILayoutOption opt) 
    {
        bool ret=UnityEngine.GUILayout.Toggle(on, content, FocusStyle(s), new UnityEngine.GUILayoutOption[]{opt}); 
        if (FocusSelected()) ret=!ret;
        return ret;
    }
    public virtual bool Toggle(bool on, UnityEngine.GUIContent content, UnityEngine.GUIStyle s)
    {
        bool ret=UnityEngine.GUILayout.Toggle(on, content, FocusStyle(s)); 
        if (FocusSelected()) ret=!ret;
        return ret;
    }
    public virtual bool Toggle(bool on, UnityEngine.GUIContent content, UnityEngine.GUIStyle s, UnityEngine.GUILayoutOption opt)
    {
        bool ret=UnityEngine.GUILayout.Toggle(on, content, FocusStyle(s), new UnityEngine.GUILayoutOption[]{opt}); 
        if (FocusSelected()) ret=!ret;
        return ret;
    }

    /// <summary>
    /// The thumb style takes the ring id. While focused, each horizontal step moves the value by
    /// quantum, clamped to the range. With v=0.5, quantum 0.1 and a left step the result is 0.4; at
    /// min it stays at min.
    /// </summary>
    public virtual float HorizontalSlider(float v, float min, float max, float quantum, UnityEngine.GUILayoutOption opt)
    {
        v=UnityEngine.GUILayout.HorizontalSlider(v, min, max, UnityEngine.GUI.skin.horizontalSlider, FocusStyle(UnityEngine.GUI.skin.horizontalSliderThumb), new UnityEngine.GUILayoutOption[]{opt});
        if (focus == focusid - 1 && UnityEngine.GUI.enabled) {
            int adv= GetAxisHStepped();
            v+= adv * quantum;
            if (v<min) v=min; else if (v>max) v=max;
        }
        return v;
    }


    /// <summary>
    /// Records the focused control's name before the field is drawn, so EndKeyboard can tell when
    /// the field grabbed Unity's focus on its own, such as by a click.
    /// </summary>
    public virtual void BeginKeyboard()
    {        
        if (useVirtualKeyboard) UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[0]);
        focusBeforeTextField=UnityEngine.GUI.GetNameOfFocusedControl();
    }
    string[] virtualKeyboardRows;
    bool useVirtualKeyboard;
    bool virtualKeyboardShift;
    string focusBeforeTextField;
    public int virtualKeyboardFocus;
    public int virtualKeyboardWidth;
    public int virtualKeyboardShiftWidth;
    public int virtualKeyboardKeyWidth;
    public int virtualKeyboardBSWidth;
    public int virtualKeyboardOKWidth;
    public int virtualKeyboardIndent;
    
    /// <summary>
    /// If Unity's focus changed while the field was drawn, the ring is resynced through
    /// TryGetFocus. When this field is focused, it claims keyboardFocus and draws the virtual
    /// keyboard. On the first Layout after focus arrives it sets the caret to a large index with no
    /// selection.
    /// </summary>
    public virtual string EndKeyboard(string text, bool multiline)
    {
        if (focusBeforeTextField != UnityEngine.GUI.GetNameOfFocusedControl()) TryGetFocus();
        if (FocusedLast()) {
            bool justCatch=focusChanged;
            keyboardFocus=focusid-1;
            text = VirtualKeyboard(text, multiline);
            if (justCatch && UnityEngine.Event.current.type == UnityEngine.EventType.Layout) {
                focusChanged=false;
                UnityEngine.TextEditor te=UnityEngine.GUIUtility.GetStateObject(typeof(UnityEngine.TextEditor), UnityEngine.GUIUtility.keyboardControl) as UnityEngine.TextEditor;
                te.pos=9999;
                te.selectPos=te.pos;
            }
        }
        if (useVirtualKeyboard) UnityEngine.GUILayout.EndVertical();
        return text;
    }

    /// <summary>
    /// Reports nothing while the virtual keyboard is open; the back input then closes the keyboard
    /// instead.
    /// </summary>
    public virtual bool BackPressed() 
    {
        return (virtualKeyboardFocus >= 0) ? false : back.Pressed();
    }

	/// <summary>
	/// While closed (focus below 0), horizontal steps move the caret. Up and down leave the field,
	/// but a multiline field is left only from its start or end. Select opens the grid at key 26
	/// (row 2, fifth key), and castSpell deletes before the caret. While open, it draws the grid
	/// and moves the highlighted key. Steps count only on Layout events.
	/// </summary>
	public virtual string VirtualKeyboard(string text, bool multiline)
    {
        if (!useVirtualKeyboard) return text;

        if (UnityEngine.GUIUtility.keyboardControl == 0) return text;
        UnityEngine.TextEditor te=UnityEngine.GUIUtility.GetStateObject(typeof(UnityEngine.TextEditor), UnityEngine.GUIUtility.keyboardControl) as UnityEngine.TextEditor;
        if (te == null) return text;
        int hStep=GetAxisHStepped();
        int vStep=-GetAxisVStepped();
        if (UnityEngine.Event.current.type != UnityEngine.EventType.Layout) {
            hStep=0;
            vStep=0;
        } else axisHStepped=0;
        // Removes the character before the caret after clamping the caret to the text length:
        // "abc" with the caret at 2 becomes "ac" with the caret at 1. A caret at 0 leaves the text
        // unchanged.
        System.Action backspace= delegate {
            int pos = te.pos;
            if (pos > text.Length) pos = text.Length;
            if (pos > 0) {
                text = text.Substring(0, pos - 1) + text.Substring(pos, text.Length-pos);
                te.pos = pos - 1;
                te.selectPos = te.pos;
            }
        };
        if (virtualKeyboardFocus<0) {
            if (hStep!=0) {
                te.pos=te.pos+hStep;
                te.selectPos=te.pos;
            }
            // Blocks leaving the field on the same frame that focus arrived in it.
            if (!focusChanged) {
                if (moveUp.UpJoystickEvent()) {
                    if (!multiline || te.pos==0) FocusPrevious();
                }
                if (moveDown.UpJoystickEvent()) {
                    if (!multiline || te.pos >= text.Length) FocusNext();
                }
            }
            if (select.UpJoystickEvent()) virtualKeyboardFocus=26;
            if (castSpell.UpJoystickEvent()) backspace();
            return text;
        }
        if (UnityEngine.Event.current.type == UnityEngine.EventType.Layout) {
            axisVStepped=0;
        }
        // Closes the grid and restores the caret colour's alpha to 1, undoing the dimming below.
        System.Action emergencyExit= delegate {
            UnityEngine.Color restored=UnityEngine.GUI.skin.settings.cursorColor;
            restored.a=1f;
            UnityEngine.GUI.skin.settings.cursorColor=restored;
            virtualKeyboardFocus=-1;
        };
        // The caret is drawn at half alpha while the grid is open; emergencyExit restores it.
        UnityEngine.Color cursor=UnityEngine.GUI.skin.settings.cursorColor;
        cursor.a=0.5f;
        UnityEngine.GUI.skin.settings.cursorColor= cursor;
        var normal=new UnityEngine.GUIStyle("VirtualKey");
        var highlight=new UnityEngine.GUIStyle(normal);
        // The highlighted key draws its normal state with the focused look.
        highlight.normal=highlight.focused;
        int rowNum=0;
        int last=0;
        // Must be called exactly once per key, in draw order, because last becomes each key's
        // index. On the highlighted key it turns the vertical step into an index delta. Row 3
        // cannot move down, and moving up from it subtracts 12 because of the leading shift key:
        // the OK key at 43 moves to 31, the last key of row 2. Moving down from row 2 adds 12 for
        // the same reason, and every other case moves by ±11.
        System.Func<UnityEngine.GUIStyle> keyStyle = delegate {
            bool ret = (virtualKeyboardFocus == last);
            if (ret) {
                if (rowNum==3 && vStep>0) vStep=0;
                if (rowNum==3 && vStep<0) vStep=-12;
                else if (rowNum==2 && vStep>0) vStep=12;
                else vStep*=11;
            }
            last++;
            return ret ? highlight : normal;
        };
        // Checks the key just styled (index last-1), so it must follow that key's keyStyle call.
        System.Func<bool> keyDone = delegate {
            return virtualKeyboardFocus == last-1 && select.UpJoystickEvent();
        };
        UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUIStyle("VirtualKeyboard"), new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(virtualKeyboardWidth)});
        foreach (string row in virtualKeyboardRows)
        {
            UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
            if (rowNum == 1) UnityEngine.GUILayout.Space(virtualKeyboardIndent);
            else if (rowNum == 2) UnityEngine.GUILayout.Space(virtualKeyboardIndent * 2);
            else if (rowNum == 3) {
                // Shift is toggled by its own key or by selectAll from anywhere on the grid.
                virtualKeyboardShift = UnityEngine.GUILayout.Toggle(virtualKeyboardShift, UI.instance.shiftKeyIcon, keyStyle(), new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(virtualKeyboardShiftWidth)}); 
                if (keyDone() || selectAll.UpJoystickEvent()) virtualKeyboardShift=!virtualKeyboardShift;
            }
            for (int i = 0; i < row.Length; i++)
            {
              // Letters insert in lower case unless shift is on; shift is turned off after one
              // insertion.
              string k= (!virtualKeyboardShift) ? row.Substring(i, 1).ToLower() : row.Substring(i, 1);
              if (UnityEngine.GUILayout.Button(k, keyStyle(), new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(virtualKeyboardKeyWidth)}) || keyDone())
              {
                // Inserts at the clamped caret: "ab" with the caret at 1 and key "x" becomes "axb"
                // with the caret at 2.
                int pos = te.pos;
                if (pos < 0) pos = 0;
                else if (pos > text.Length) pos = text.Length;
                text = (text.Substring(0, pos) + k) + text.Substring(pos, text.Length - pos);
                te.pos = pos + 1;
                te.selectPos = te.pos;
                virtualKeyboardShift = false;
              }
            }
            if (rowNum == 0) {
                // The backspace key sits at the end of row 0; sortWeight triggers it from anywhere
                // on the grid.
                if (UnityEngine.GUILayout.Button(UI.instance.backspaceKeyIcon, keyStyle(), new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(virtualKeyboardBSWidth)}) || keyDone() || sortWeight.UpJoystickEvent()) backspace();
            } else if (rowNum == 3) {
                // OK or a back release closes the grid.
                if (UnityEngine.GUILayout.Button("OK", keyStyle(), new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(virtualKeyboardOKWidth)}) || keyDone() || back.UpEvent()) emergencyExit();
                back.DownEvent();
            }
            UnityEngine.GUILayout.EndHorizontal();
            rowNum++;
        }
        // Applies the moves after every key has been drawn. Moving up from index 5 gives 5-11 =
        // -6, which closes the grid. Moving right from 43 gives 44, which is clamped back to 43.
        virtualKeyboardFocus += hStep + vStep;
        if (virtualKeyboardFocus <= -1) emergencyExit();
        else if (virtualKeyboardFocus >= last) virtualKeyboardFocus = last-1;
        UnityEngine.GUILayout.EndVertical();
        return text;
    }

    /// <summary>
    /// Masks input with a bullet and wraps the field in BeginKeyboard and EndKeyboard so the
    /// virtual keyboard can attach.
    /// </summary>
    public virtual string PasswordField(string text, int max, UnityEngine.GUILayoutOption opts)
    {
        BeginKeyboard();
        text=UnityEngine.GUILayout.PasswordField(text, '•', max, FocusStyle(UI.instance.skin.textField), new UnityEngine.GUILayoutOption[]{opts});
        return EndKeyboard(text, false);
    }

    UnityEngine.TouchScreenKeyboard mobileKeyboard;
    int keyboardFocus;
    int mobileKeyboardFocus;
    /// <summary>
    /// Draws the text as a button; a tap opens the touch keyboard and ties it to the current
    /// focusid. While tied, the text comes from that keyboard with newlines removed and is cut to
    /// max ("abcdefg" with max 5 becomes "abcde"), and the field claims keyboardFocus. When the
    /// keyboard reports done it is untied and its text cleared. Null input becomes an empty string.
    /// </summary>
    string TextField(string text, int max, UnityEngine.GUIStyle s, UnityEngine.GUILayoutOption[] opts) 
    { 
        if (string.IsNullOrEmpty(text)) text=string.Empty;
        if (UnityEngine.GUILayout.Button(text,s,opts)) { mobileKeyboard = UnityEngine.TouchScreenKeyboard.Open(text); mobileKeyboard.text=text; mobileKeyboardFocus=focusid;}
        if (mobileKeyboard!=null && mobileKeyboardFocus==focusid) {
            text = mobileKeyboard.text.Replace("\n", string.Empty);
            if (text.Length > max) text=text.Substring(0, max);
            keyboardFocus=focusid;
        }
        if (mobileKeyboard!=null && mobileKeyboard.done) {mobileKeyboardFocus=-1; mobileKeyboard.text=string.Empty;}
        return text; 
    }

    /// <summary>
    /// Multiline variant: it keeps newlines, opens the keyboard in multiline mode and advances
    /// focusid itself.
    /// </summary>
    string TextArea(string text, int max, UnityEngine.GUIStyle s, UnityEngine.GUILayoutOption[] opts) 
    { 
        if (UnityEngine.GUILayout.Button(text,s,opts)) { mobileKeyboard = UnityEngine.TouchScreenKeyboard.Open(text, UnityEngine.TouchScreenKeyboardType.Default, true, false); mobileKeyboardFocus=focusid;}
        if (mobileKeyboard!=null && mobileKeyboardFocus==focusid) {
            text = mobileKeyboard.text;
            if (text.Length > max) text=text.Substring(0, max);
            keyboardFocus=focusid;
        }
        if (mobileKeyboard!=null && mobileKeyboard.done) {mobileKeyboardFocus=-1; mobileKeyboard.text=string.Empty;}
        focusid++;
        return text; 
    }

    /// <summary>
    /// These overloads style the field through FocusStyle, and the ones without a max use 255.
    /// </summary>
    public virtual string TextField(string text, int max, UnityEngine.GUILayoutOption[] opts) { return TextField(text, max, FocusStyle(UI.instance.skin.textField), opts); }
    public virtual string TextField(string text, int max, UnityEngine.GUILayoutOption opt) { return TextField(text, max, FocusStyle(UI.instance.skin.textField), new UnityEngine.GUILayoutOption[]{opt}); }
    public virtual string TextField(string text, int max) { return TextField(text, max, FocusStyle(UI.instance.skin.textField), new UnityEngine.GUILayoutOption[0]); }
    public virtual string TextField(string text, int max, string s) { return TextField(text, max, FocusStyle(s), new UnityEngine.GUILayoutOption[0]); }
    public virtual string TextField(string text, UnityEngine.GUILayoutOption opt) { return TextField(text, 255, FocusStyle(UI.instance.skin.textField), new UnityEngine.GUILayoutOption[]{opt}); }
    public virtual string TextField(string text) { return TextField(text, 255, FocusStyle(UI.instance.skin.textField), new UnityEngine.GUILayoutOption[0]); }

      /// <summary>
      /// The hint label is drawn over the field's rect only while the returned text is empty.
      /// </summary>
      public virtual string TextFieldWithHint(string text, string hint, int max)
      {
        string t=TextField(text, max);
        if (string.IsNullOrEmpty(t))
          UnityEngine.GUI.Label(UnityEngine.GUILayoutUtility.GetLastRect(), hint, "TextInputHint");
        return t;
      }

    public virtual string TextArea(string text, int max, UnityEngine.GUILayoutOption opt) { return TextArea(text, max, FocusStyle(UI.instance.skin.textArea), new UnityEngine.GUILayoutOption[]{opt}); }
    public virtual string TextArea(string text, int max, UnityEngine.GUILayoutOption[] opts) { return TextArea(text, max, FocusStyle(UI.instance.skin.textArea), opts); }

    /// <summary>
    /// Registers the scroll area that FocusSelected scrolls. EndFocusRing clears it, so it is
    /// registered again each ring. On registration during Layout, when the area is not already
    /// scrolling to the focus, vertical input adds -30 per unit: holding up (v=1) adds -30 to the y
    /// velocity.
    /// </summary>
    public virtual void SetFlickable(Flickable f) { 
        if (focusFlickable != f) { 
            focusFlickable=f;
            if (f.active && !f.Focusing() && UnityEngine.Event.current.type == UnityEngine.EventType.Layout) {
                int v=GetAxisV();
                f.velocity+= new UnityEngine.Vector2(0,v*-30f);
            }
        }
    }

    public virtual System.String DebugText()
    {
        return "f=" + focus + " kf=" + keyboardFocus + " hf=" + focusHot;
    }

    /// <summary>
    /// Realtime of the last controller-choice change, used for a 0.25 s debounce.
    /// </summary>
    float lastEmergencyJS;
    Flickable scroll;
	/// <summary>
	/// Samples the resting axes again whenever the system joystick count changes. The mode button
	/// moves from AlwaysOn back to AutoOn and otherwise advances to the next mode value, and each
	/// change is saved at once.
	/// </summary>
	public virtual void DoGUI ()
    {
        if (systemJoystickNames.Length!=UnityEngine.Input.GetJoystickNames().Length) ReFindJoystickBases();
        UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
        UnityEngine.GUILayout.Label("Controller Mode:", UI.labelRightStyle, new UnityEngine.GUILayoutOption[0]);
        if (Button(UI.instance.cycleIcon, UI.toolButtonStyle)) {
            if (JoystickMode()) focusMode = FocusMode.AutoOn;
            else focusMode=focusMode + 1;
            UnityEngine.PlayerPrefs.SetInt("focusMode",((int)focusMode));
        }
        UnityEngine.GUILayout.Label(focusModeName[(int)focusMode], new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(100)});
        UnityEngine.GUILayout.EndHorizontal();
        if (AnyJoysticks()){
            if (MyInput.joystickChoice<0 || MyInput.joystickChoice>=joystickNames.Length) MyInput.joystickChoice=0;
            // Advances the choice on a click, or while focused with button 0 held on any pad, at
            // most once every 0.25 s. It wraps modulo the list size (choice 5 of 6 becomes 0) and
            // saves the choice by name.
            if (Button(joystickNames[MyInput.joystickChoice]) && (lastEmergencyJS+0.25f)<UnityEngine.Time.realtimeSinceStartup
            ||(FocusedLast() && (lastEmergencyJS+0.25f)<UnityEngine.Time.realtimeSinceStartup && (UnityEngine.Input.GetKey(UnityEngine.KeyCode.JoystickButton0) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.Joystick1Button0) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.Joystick2Button0) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.Joystick3Button0) || UnityEngine.Input.GetKey(UnityEngine.KeyCode.Joystick4Button0) ))
            ) {
                lastEmergencyJS=UnityEngine.Time.realtimeSinceStartup;
                MyInput.joystickChoice=(MyInput.joystickChoice+1)%joystickNames.Length;
                UnityEngine.PlayerPrefs.SetString("joystickChoiceName",joystickNames[MyInput.joystickChoice]);
            }
            // On mobile, controller icons are forced on and the toggle is not drawn.
            bool toggle = UI.mobile ? true : Toggle(UI.useControllerIcons, "Show Icons");
            if (toggle != UI.useControllerIcons) { UI.useControllerIcons = toggle; UnityEngine.PlayerPrefs.SetInt("useControllerIcons",(UI.useControllerIcons ? 1 : 0)); }
        }

        string cc="Select key to change.";
        string desc=string.Empty;

        SetFlickable(scroll);
        // Screens at least 550 tall get min(450, 0.4×height): 1000 gives 400 and 1200 gives 450.
        // Smaller screens get 220.
        scroll.Begin(UnityEngine.GUILayout.Height(UI.screenHeight>=550 ? UnityEngine.Mathf.Min(450, UI.screenHeight * 0.4f) : 220));
        System.Reflection.FieldInfo[] fields=GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
        KeyCode key=KeyCode.None;
        string axis=string.Empty;
        bool half = false;
        // Captures at most one new input this pass: a KeyDown key, otherwise the first held
        // joystick button and the first axis beyond ±0.1 not recorded as resting in that
        // direction. half is true for the positive side.
        if (UnityEngine.Event.current.type == UnityEngine.EventType.KeyDown) key=UnityEngine.Event.current.keyCode;
        else
        {
            for (KeyCode altKey = KeyCode.JoystickButton0; altKey <= KeyCode.JoystickButton19; altKey++) if (MyInput.GetKey(altKey)) { key=altKey; break; }
            for (int ji = 1; ji <= 10; ji++) {
                string axisName="JA" + ji;
                float value= MyInput.GetAxisRaw(axisName);
                if (value<-0.1f && !normallyNegative.ContainsKey(axisName)) { axis=axisName; half=false; break; }
                if (value>0.1f && !normallyPositive.ContainsKey(axisName)) { axis=axisName; half=true; break; }
            }
        }
        foreach (System.Reflection.FieldInfo field in fields)
        {
            object r=field.GetValue(this);
            GameInputKey gik=r as GameInputKey;
            if (gik != null)
            {
                UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
                UnityEngine.GUILayout.Label(gik.label, "KeyLabel", new UnityEngine.GUILayoutOption[0]);
                // An axis capture stores the axis and clears altKey; when the primary column was
                // being edited, the old alt key first moves into key. A key capture is allowed
                // only if it has a label. If altKey is in 330–349 and the primary column is being
                // edited, that code moves into key and the new key goes into altKey. The lists are
                // then rebuilt and editing ends.
                if (editing == gik) {
                    if (key != 0 || !string.IsNullOrEmpty(axis))
                    {
                        if (!string.IsNullOrEmpty(axis)) {
                            gik.joyAxis=axis;
                            gik.joyAxisPositive=half;
                            if (!editingAlt) gik.key=gik.altKey;
                            gik.altKey=0;
                        } 
                        else if (AllowToBind(key))
                        {
                            if ((int)gik.altKey >= 330 && (int)gik.altKey <= 349 && !editingAlt) { gik.key=gik.altKey; editingAlt=true; }
                            gik.joyAxis=string.Empty;
                            if (editingAlt) gik.altKey=key; else gik.key=key;
                        }
                        FindJoysticks ();
                        editing=null;
                    }
                }
                // Starting an edit samples the resting axes again, so the current stick positions
                // do not count as the new binding. Turning the toggle off cancels the edit for
                // that column.
                if (KeyButton(false, gik)) { ReFindJoystickBases(); editingAlt=false; editing=gik; }
                else if (gik == editing && !editingAlt) editing=null;
                bool fl=FocusedLast();
                if (KeyButton(true, gik)) { ReFindJoystickBases(); editingAlt=true; editing=gik; }
                else if (gik == editing && editingAlt) editing=null;
                fl = fl || FocusedLast();
                UnityEngine.GUILayout.EndHorizontal();
                // The row's description is chosen when the mouse is over the row or either of its
                // buttons is focused.
                if (UnityEngine.GUILayoutUtility.GetLastRect().Contains(UnityEngine.Event.current.mousePosition) || fl) desc=gik.description;
            }
            GameInputAxis gia=r as GameInputAxis;
            if (gia != null)
            {
                UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
                UnityEngine.GUILayout.Label(gia.label, "KeyLabel", new UnityEngine.GUILayoutOption[0]);
                if (editing == gia && !string.IsNullOrEmpty(axis)) 
                {
                    gia.axisname=axis;
                    // A positive capture gives invert false, matching how AxisButton shows the
                    // direction.
                    gia.invert= !half;
                    editing=null;
                }
                if (AxisButton(gia)) { editingAlt=false; editing=gia; }
                UnityEngine.GUILayout.EndHorizontal();
                if (UnityEngine.GUILayoutUtility.GetLastRect().Contains(UnityEngine.Event.current.mousePosition) || FocusedLast()) desc=gia.description;
                // The proportional-speed toggle appears right after the moveVertical row, and only
                // for admins.
                if (field.Name == "moveVertical" && UI.IsAdmin()) {
                    bool on=Toggle(runWithAxes, "Proportional Speed", UI.labelRightStyle);
                    if (on!=runWithAxes) { runWithAxes=on; UnityEngine.PlayerPrefs.SetInt("runWithAxes",(runWithAxes ? 1 : 0)); }
                }
            }
        }
        scroll.End();
        // The chosen description replaces the prompt only while the mouse is over the scroll area.
        if (UnityEngine.GUILayoutUtility.GetLastRect().Contains(UnityEngine.Event.current.mousePosition)) cc=desc;

        if (editing != null) cc="Press key to bind.";
        UnityEngine.GUILayout.Label(cc, UI.labelCenterStyle);
    }

	/// <summary>
	/// Writes "name:key/alt" entries joined by ';'. A key bound to an axis writes a sign and the
	/// axis name after the slash ("attack:118/+JA4"); otherwise it writes the alt code. Axis fields
	/// always write 0 as the key and use '-' when inverted ("moveVertical:0/-JA6").
	/// </summary>
	public virtual string ToDefString()
    {
      string s = string.Empty;
      System.Reflection.FieldInfo[] fields=GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
      foreach (System.Reflection.FieldInfo field in fields)
      {
        GameInputKey gik=field.GetValue(this) as GameInputKey;
        if (gik != null)
        {
          if (!string.IsNullOrEmpty(s)) s = s + ";";
          s = s + field.Name + ":" + Convert.ToInt32(gik.key) + "/";
          if (!string.IsNullOrEmpty(gik.joyAxis)) s = s + (gik.joyAxisPositive ? "+" : "-") + gik.joyAxis;
          else s = s + Convert.ToInt32(gik.altKey);
        }
        else
        {
            GameInputAxis gia=field.GetValue(this) as GameInputAxis;
            if (gia != null)
                {
                  if (!string.IsNullOrEmpty(s)) s = s + ";";
                  s = s + field.Name + ":0/" + (gia.invert ? "-" : "+") + gia.axisname;
                }
        }
      }
      return s;
	}

	/// <summary>
	/// Maps field names to the live key and axis objects, then overwrites them entry by entry.
	/// Names that match no field are ignored. A malformed entry, such as one with no ':' or nothing
	/// after the slash, throws. The error is logged, the remaining entries are skipped and the
	/// earlier ones stay applied.
	/// </summary>
	public virtual void FromDefString(string def)
	{
		if (string.IsNullOrEmpty(def)) return;
		try 
		{
			System.Collections.Generic.Dictionary<string, GameInputKey> keys=new System.Collections.Generic.Dictionary<string, GameInputKey>();
            System.Collections.Generic.Dictionary<string, GameInputAxis> axes=new System.Collections.Generic.Dictionary<string, GameInputAxis>();
			System.Reflection.FieldInfo[] fields=GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
			foreach (System.Reflection.FieldInfo field in fields)
			{
				GameInputKey gik=field.GetValue(this) as GameInputKey;
				if (gik != null) keys.Add(field.Name, gik);
                else
                {
    				GameInputAxis gia=field.GetValue(this) as GameInputAxis;
					if (gia != null) axes.Add(field.Name, gia);
                }
			}
            string[] entries=def.Split(';');
			foreach (string entry in entries)
            {
		        int ci=entry.IndexOf(':');
				string key=entry.Substring(0, ci);
				int coi=entry.IndexOf('/', ci);
				KeyCode directEntry=(KeyCode)int.Parse(entry.Substring(ci+1, coi-ci-1));
				KeyCode altEntry=KeyCode.None; 
				string joyEntry=entry.Substring(coi+1);
                string joyAxis=string.Empty;
                bool joyPositive=false;
                if (joyEntry[0] == '+') { joyAxis=joyEntry.Substring(1); joyPositive = true; }
				else if (joyEntry[0] == '-') {joyAxis=joyEntry.Substring(1); joyPositive = false; }
				else altEntry=(KeyCode)int.Parse(joyEntry);
                // A key entry with a numeric alt clears joyAxis. An axis field reads only the part
                // after the slash, and '+' sets invert to false.
                if (keys.ContainsKey(key)){
                    keys[key].key=directEntry;
                    keys[key].altKey=altEntry;
                    keys[key].joyAxis=joyAxis;
                    keys[key].joyAxisPositive=joyPositive;
                } else if (axes.ContainsKey(key)){
                    axes[key].axisname=joyAxis;
                    axes[key].invert = !joyPositive;
                } 
            }
		} catch (System.Exception e) {
			UnityEngine.Debug.LogError("GameInput definitions corrupted: " + e);
		}
	}
}
