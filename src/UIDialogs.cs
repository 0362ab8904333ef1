using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI's frame, its message log and its dialogs: a message box, a modal dialog, a list and the
/// inventory selections. One is open at a time (mode); it is drawn by OnGUI with the focus ring
/// of GameInput and answered there (Tab moves the focus, Return presses).
/// </summary>
public partial class UI : MonoBehaviour
{
	public static UI instance;
	public static int messageAnswer;
	public static Item inventorySelectedItem;
	public static Shop inventoryShop;
	public static ShopMode inventoryShopMode;
	public static UIMode mode;
	/// Every message given, oldest first; OnGUI shows the last few.
	public static List<string> messages = new List<string>();
	const int logLines = 5;

	// The open dialog
	static string dialogTitle;
	static string dialogText;
	static string[] dialogAnswers;
	static Inventory selectInventory;
	static int[] selectIndices;
	static int dialogId;

	/// Keeps a coroutine waiting until the dialog opened with it is answered or replaced.
	class DialogWait : YieldInstruction
	{
		int id = dialogId;
		public override bool keepWaiting { get { return mode != UIMode.None && id == dialogId; } }
	}

	public virtual void Awake()
	{
		instance = this;
		messages.Clear();
		mode = UIMode.None;
		input.LoadFromPrefs();
	}

	public virtual void Update()
	{
		input.Update();
	}

	static YieldInstruction Open(UIMode m, string title, string text, string[] answers)
	{
		mode = m;
		dialogTitle = title;
		dialogText = text;
		dialogAnswers = answers;
		++dialogId;
		// The first control has the focus: Return answers it, each Tab moves to the next.
		if (instance)
			{
			instance.input.SetInitialFocus(0);
			instance.input.SetFocus(0);
			}
		return new DialogWait();
	}

	public static void DoMessage(string title, string text)
	{
		messages.Add(title + ": " + text);
		Open(UIMode.Message, title, text, new string[]{"OK"});
	}

	/// A message about a creature, e.g. its attributes.
	public static void DoMessage(string title, string text, Creature c)
	{
		DoMessage(title, text);
	}

	/// The message is shown with its first letter in upper case.
	public static void DoQuickMessage(string text)
	{
		messages.Add(Capitalize(text));
	}

	/// Sets messageAnswer to the index of the answer chosen.
	public static YieldInstruction DoModalDialog(string title, string text, string[] answers)
	{
		return Open(UIMode.Dialog, title, text, answers);
	}

	/// Sets messageAnswer to the index of the answer chosen, or -1 when cancelled.
	public static YieldInstruction DoList(string[] answers, Texture[] icons, string title, string text)
	{
		return Open(UIMode.List, title, text, answers);
	}

	/// Sets inventorySelectedItem (null when cancelled). When no item qualifies it is null and
	/// nothing opens: the result is null.
	public static YieldInstruction DoInventorySelectOneFiltered(Inventory inv, string action, Func<Item, bool> filter)
	{
		inventorySelectedItem = null;
		if (!Offer(inv, filter)) return null;
		return Open(UIMode.InventoryOne, action, null, new string[]{"Cancel"});
	}

	/// Sets the inventory's flags to the counts chosen (all 0 when cancelled). When no item
	/// qualifies nothing opens: the result is null.
	public static YieldInstruction DoInventorySelectMultipleFiltered(Inventory inv, string title, string action, Func<Item, bool> filter)
	{
		if (!Offer(inv, filter)) return null;
		return Open(UIMode.InventoryMultiple, title, null, new string[]{action, "Cancel"});
	}

	static bool Offer(Inventory inv, Func<Item, bool> filter)
	{
		inv.flags = new int[inv.items.Length];
		var found = new List<int>();
		for (int i=0; i<inv.items.Length; ++i)
			{
			if (inv.items[i] && (filter == null || filter(inv.items[i])))
				found.Add(i);
			}
		selectInventory = inv;
		selectIndices = found.ToArray();
		return found.Count > 0;
	}

	/// The text shown in the dialog just opened.
	public static void SetCurrentMessageText(string text)
	{
		dialogText = text;
	}

	public static string Quote(string s)
	{
		return "\"" + s + "\"";
	}

	public static string Capitalize(string s)
	{
		return string.IsNullOrEmpty(s) ? s : char.ToUpper(s[0]) + s.Substring(1);
	}

	// The label (and price), its details on a second line, and its icon.
	GUIContent ItemLine(Item it, int n)
	{
		string s = it.LabelX();
		if (inventoryShop && inventoryShopMode != ShopMode.Services)
			s += " - " + inventoryShop.PriceLabel(it, n);
		var d = it.SecondLineDetails();
		return new GUIContent(string.IsNullOrEmpty(d) ? s : s + "\n" + d, it.Icon());
	}

	public virtual void OnGUI()
	{
		for (int i=Mathf.Max(0, messages.Count - logLines); i<messages.Count; ++i)
			GUILayout.Label(messages[i]);
		DoMapAndMenu();
		if (mode == UIMode.None || mode == UIMode.Menu)
			return;
		// The answer is applied after the whole ring is drawn, so every pass draws the same controls.
		int chosen = -2;
		Item picked = null;
		input.BeginFocusRing();
		if (!string.IsNullOrEmpty(dialogTitle)) GUILayout.Label(dialogTitle);
		if (!string.IsNullOrEmpty(dialogText)) GUILayout.Label(dialogText);
		if (mode == UIMode.InventoryOne || mode == UIMode.InventoryMultiple)
			foreach (int i in selectIndices)
				{
				var it = i < selectInventory.items.Length ? selectInventory.items[i] : null;
				if (!it)
					continue;
				if (mode == UIMode.InventoryOne)
					{
					if (input.Button(ItemLine(it, 1))) picked = it;
					}
				else
					{
					bool on = selectInventory.flags[i] != 0;
					if (input.Toggle(on, ItemLine(it, it.count), GUI.skin.toggle) != on)
						selectInventory.flags[i] = on ? 0 : it.count;
					}
				}
		for (int i=0; i<dialogAnswers.Length; ++i)
			if (input.Button(dialogAnswers[i])) chosen = i;
		if (mode == UIMode.List && input.Button("Cancel")) chosen = -1;
		input.EndFocusRing();
		// The back binding does what the Cancel button does (a message's OK); a question waits for its answer.
		if (chosen == -2 && !picked && mode != UIMode.Dialog && input.back.DownEvent())
			chosen = mode == UIMode.List ? -1 : dialogAnswers.Length - 1;

		if (chosen == -2 && !picked)
			return;
		// A shop's prices are shown in the one selection that follows setting inventoryShop.
		if (mode == UIMode.InventoryOne || mode == UIMode.InventoryMultiple)
			inventoryShop = null;
		if (picked)
			inventorySelectedItem = picked;
		else if (mode == UIMode.InventoryMultiple)
			{
			if (chosen == 1)
				for (int i=0; i<selectInventory.flags.Length; ++i)
					selectInventory.flags[i] = 0;
			}
		else if (mode == UIMode.Dialog || mode == UIMode.List)
			messageAnswer = chosen;
		mode = UIMode.None;
	}

	public void SaveAndQuit()
	{
		Dungeon.instance.Save();
		Application.Quit();
	}
}
