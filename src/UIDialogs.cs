using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class UI : MonoBehaviour
{
	public static UI instance;
	public static int messageAnswer;
	public static Item inventorySelectedItem;
	public static Shop inventoryShop;
	public static ShopMode inventoryShopMode;
	public static UIMode mode;
	public static void DoMessage(string title, string text) { throw new System.NotImplementedException(); }
	public static void DoMessage(string title, string text, Creature c) { throw new System.NotImplementedException(); }
	public static void DoQuickMessage(string text) { throw new System.NotImplementedException(); }
	public static Coroutine DoModalDialog(string title, string text, string[] answers) { throw new System.NotImplementedException(); }
	public static YieldInstruction DoInventorySelectOneFiltered(Inventory inv, string action, Func<Item, bool> filter) { throw new System.NotImplementedException(); }
	public static YieldInstruction DoInventorySelectMultipleFiltered(Inventory inv, string title, string action, Func<Item, bool> filter) { throw new System.NotImplementedException(); }
	public static Coroutine DoList(string[] answers, Texture[] icons, string title, string text) { throw new System.NotImplementedException(); }
	public static void SetCurrentMessageText(string text) { throw new System.NotImplementedException(); }
	public static string Quote(string s) { throw new System.NotImplementedException(); }
	public static string Capitalize(string s) { throw new System.NotImplementedException(); }
	public void SaveAndQuit() { throw new System.NotImplementedException(); }
}
