/*
 * Drives the in-game menu and map by feeding keys to Host.Frame one frame at a time and reading
 * back the lines in Host.screen. Each test starts with Level.Build. Level.Build(true) is the new
 * start that loads whatever the menu saved, so most tests save, rebuild, then read. Tests that
 * change static settings, Player.demoEndDepth and UI.useControllerIcons, put them back in finally
 * blocks so later tests start from the defaults.
 */
using UnityEngine;
using Xunit;

// The menu (Escape) and the map (M), through the level that the start builds and its keys.
public class MenuTests
{
	/// <summary>
	/// A press is one frame with the key down and then one frame with no keys, so the key is up
	/// again before the next press.
	/// </summary>
	static void Press(KeyCode k) { Host.Frame(k); Host.Frame(); }

	// Picks entry i of the open page: Tab moves the focus, Return picks.
	static void Pick(int entry)
	{
		// Entry 0 needs no Tab. Pick(2), for example, sends two Tab frames and then a Return
		// press.
		for (int i = 0; i < entry; i++) Host.Frame(KeyCode.Tab);
		Press(KeyCode.Return);
	}

	/// <summary>
	/// Entry numbers depend on the page. With no saved game, entry 3 is Save and Quit; once a save
	/// exists, the Continue entry comes first at 0.
	/// </summary>
	internal static void OpenMenu(int entry)
	{
		Press(KeyCode.Escape);
		Pick(entry);
	}

	[Fact]
	public void SaveAndQuitThenTheSavedGameLoadsUnlessItRequiresTheFullVersion()
	{
		Level.Build();
		OpenMenu(3);
		Assert.True(Application.quitRequested);
		// The new start finds the save, so the top of the menu now shows the focus marker on
		// Continue with the saved character's name and depth.
		Level.Build(true);
		Press(KeyCode.Escape);
		Assert.Equal(new[] { "> [Continue Ann]", "[Depth 1]" }, Host.screen.GetRange(0, 2));
		Pick(0);
		// One more frame lets the load that Continue asks for happen before loadedLevel is read.
		Host.Frame();
		Assert.Equal(0, Application.loadedLevel);
		int demoEnd = Player.demoEndDepth;
		// With the demo ending at depth 1, the depth-1 save counts as needing the full version, so
		// Continue has to refuse it.
		Player.demoEndDepth = 1;
		try {
			Level.Build(true);
			OpenMenu(0);
			Host.Frame();
			Assert.Contains("[Requires Full Version]", Host.screen);
			Assert.Equal(-1, Application.loadedLevel);
		} finally {
			Player.demoEndDepth = demoEnd;
		}
	}

	// The controller's icons come from the level's GeneratedIcons.
	[Fact]
	public void ControlsRebindAKeyThatIsKeptAndDefaultsRestoreIt()
	{
		Level.Build();
		// Controller icons put the "(J1)" label beside the bindings, which the next assertion
		// looks for.
		UI.useControllerIcons = true;
		try {
			OpenMenu(0);
			Assert.Contains("[ ] (J1)", Host.screen);
			Host.Frame(KeyCode.Tab);
			Press(KeyCode.Return);
			Press(KeyCode.K);
			Press(KeyCode.Escape);
		} finally {
			UI.useControllerIcons = false;
		}
		// After a new start, K moves the player toward lower x, so the rebinding survived the
		// save.
		Level.Build(true);
		float x = Player.creature.transform.position.x;
		Host.Frame(KeyCode.K);
		Assert.True(Player.creature.transform.position.x < x);
		OpenMenu(0);
		// Shift with Tab moves the focus back from the first entry onto the defaults entry, which
		// sets moveLeft back to A.
		Host.Frame(KeyCode.LeftShift, KeyCode.Tab);
		Press(KeyCode.Return);
		Assert.Equal(KeyCode.A, UI.instance.input.moveLeft.key);
	}

	[Fact]
	public void HelpShowsItsPagesWithTheirImages()
	{
		Level.Build();
		OpenMenu(1);
		// The first page's heading is its title, drawn without SimplifyHtml's marker.
		Assert.Equal("Keys", Host.screen[2]);
		Assert.StartsWith("A and D walk", Host.screen[3]);
		// The second help page carries an image, drawn on screen as "(map)".
		Pick(1);
		Assert.Contains("(map)", Host.screen);
	}

	[Fact]
	public void TheStoreListsItsProductsAndBuysNothing()
	{
		Level.Build();
		OpenMenu(2);
		Assert.Contains("Archer", Host.screen);
		Pick(1);
		// Buying only records the product id asked of InAppBilling; the product stays unowned and
		// nothing quits.
		Assert.Equal("class.archer", InAppBilling.requested);
		Assert.False(UI.instance.products[1].owned || Application.quitRequested);
	}

	[Fact]
	public void BackCancelsTheShopsListThenOpensAndClosesTheMenu()
	{
		Level.Build();
		// Walk(15) brings the player into the shop, where F opens its list.
		RoomFeatureTests.Walk(15);
		Host.Frame(KeyCode.F);
		Assert.Equal(UIMode.List, UI.mode);
		// The first Escape only closes the list. The menu opens only on the second Escape.
		Press(KeyCode.Escape);
		Assert.Equal(UIMode.None, UI.mode);
		Press(KeyCode.Escape);
		Assert.Equal(UIMode.Menu, UI.mode);
		Press(KeyCode.Escape);
		Assert.Equal(UIMode.None, UI.mode);
	}

	[Fact]
	public void MapShowsEachWallsLabelAndColourAsTheyChange()
	{
		Level.Build();
		Press(KeyCode.M);
		// The shop's label is half-transparent white while it holds no credit. One frame after
		// credit is set, it is drawn green.
		Assert.Contains("<color=#ffffff7f>General Store</color>", Host.screen);
		((Shop)Level.rooms[1].walls[0]).storeCredit = 5;
		Host.Frame();
		Assert.Contains("<color=#00ff00ff>General Store</color>", Host.screen);
		// A second M closes the map, leaving nothing on screen.
		Press(KeyCode.M);
		Assert.Empty(Host.screen);
	}
}
