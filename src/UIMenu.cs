using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The menu (the menu key): the saved game, the controls, the help pages, the store, save and quit;
/// the back key leaves a page, then closes it. The map key shows the overview map's marks.
/// </summary>
public partial class UI : MonoBehaviour
{
	// The store's products, each a StoreProductButton on the store's page.
	public ClassProductInfo[] products;
	public bool showMap;
	int helpPage;

	void DoMapAndMenu()
	{
		// The marks are gathered when drawn, so a wall's change shows at once.
		if (showMap && Minimap.instance)
			{
			Minimap.instance.UpdateSpecialWalls();
			foreach (var m in Minimap.instance.marks)
				GUILayout.Label(string.Format("<color=#{0:x2}{1:x2}{2:x2}{3:x2}>{4}</color>", (int)(m.color.r * 255), (int)(m.color.g * 255), (int)(m.color.b * 255), (int)(m.color.a * 255), m.label));
			}
		if (mode == UIMode.None)
			{
			if (input.map.DownEvent()) showMap = !showMap;
			if (input.menu.DownEvent())
				{
				Open(UIMode.Menu, null, null, null);
				menu = Menu.Main;
				}
			}
		else if (mode == UIMode.Menu)
			DoMenu();
	}

	void DoMenu()
	{
		if (input.back.DownEvent())
			{
			if (menu == Menu.Controls) { input.ClearEditing(); input.SaveToPrefs(); }
			if (menu == Menu.Main) mode = UIMode.None;
			else GoInto(Menu.Main);
			return;
			}
		input.BeginFocusRing();
		if (menu == Menu.Controls)
			{
			input.DoGUI();
			if (input.Button("Defaults")) input.ResetToDefaults();
			}
		else if (menu == Menu.Help)
			{
			var go = GameObject.Find("/HelpTexts");
			var pages = go ? go.GetComponent<HelpTexts>().helpTexts : new HelpText[0];
			for (int i = 0; i < pages.Length; i++)
				if (input.Button(pages[i].page)) helpPage = i;
			var text = helpPage < pages.Length ? SimplifyHtml(pages[helpPage].content) : "";
			// SimplifyHtml marks the heading's line <title>: that line is drawn first, as the page's title.
			var title = Regex.Match(text, "<title>(.*)\n?");
			if (title.Success) { GUILayout.Label(title.Groups[1].Value); text = text.Remove(title.Index, title.Length); }
			// SimplifyHtml leaves each image as <img src=name.png>: the text is drawn around it.
			var parts = Regex.Split(text, "<img src=([^>]*)\\.png>");
			for (int i = 0; i < parts.Length; i++)
				if (i % 2 == 0) GUILayout.Label(parts[i]);
				else GUILayout.Label(HtmlImage(parts[i]));
			}
		else if (menu == Menu.Store)
			{
			if (products != null) foreach (var p in products) StoreProductButton(p);
			}
		else
			{
			var saved = Dungeon.instance ? Dungeon.instance.savedGame : null;
			var info = saved != null ? saved.Subtree("game") : null;
			var game = info != null ? new GameInfo { name = info.GetString("name", ""), depth = info.GetInt("depth") } : null;
			// A game that requires the full version is not loaded.
			if (game != null && GameButton("Continue ", game, "Depth " + game.depth) && (LoggedIn() || game.depth < Player.demoEndDepth))
				StartCoroutine(LoadLevelNextFrame(0));
			if (input.Button("Controls")) GoInto(Menu.Controls);
			if (input.Button("Help")) GoInto(Menu.Help);
			BuyButton("Buy Full Version");
			if (input.Button("Save and Quit")) SaveAndQuit();
			}
		input.EndFocusRing();
	}
}
