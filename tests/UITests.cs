/*
 * Drives the game's UI through probe objects and simulated frames: HTML simplification, menu and
 * store buttons, admin checks, icons, platform switches, level loading and the view around the
 * player. Many tests set static flags (demo depth, billing availability, sign-in, supplier,
 * controller icons, mobile) and put them back at the end, since the statics last across tests.
 */
using UnityEngine;
using Xunit;

public class UITests
{
	/// <summary>
	/// One frame with the key held and one with it released.
	/// </summary>
	static void Press(KeyCode k) { Host.Frame(k); Host.Frame(); }

	/// <summary>
	/// The object is created inactive so the test can set fields before its components start on
	/// activation.
	/// </summary>
	static T Inactive<T>(string name) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	[Fact]
	public void SimplifyHtmlKeepsTheContent()
	{
		string html = "<html><body><div class=\"content\">\n  <h1 class=t>Keys</h1>\r\n<h3>Moving</h3>\n   <p>Walk &amp; run<br></p><ul><li>left</li></ul>"
			+ "<img src=\"img/help/map.png\" alt=m><table><tr><td width=9>F<td>Interact</tr></table></div></body></html>";
		// The title heading becomes a title tag, h3 becomes size 25, entities are decoded, list
		// items get bullets, image paths keep only the file name and table cells are joined by
		// dots.
		Assert.Equal("<title>Keys\n<size=25>Moving</size>\nWalk & run    \u2022 left<img src=map.png>F ........... Interact", UI.SimplifyHtml(html));
	}

	[Fact]
	public void GameButtonNeedsFullVersionPastTheDemo()
	{
		var game = new GameInfo { name = "Ann", depth = 6 };
		bool pressed = false;
		UI ui = null;
		ui = GuiProbe.NewUI(() => pressed |= ui.GameButton("Continue ", game, "Depth 6"));
		int demoEnd = Player.demoEndDepth;
		// At the demo's last depth a game needs the full version.
		Player.demoEndDepth = 6;
		try {
			Host.Frame(KeyCode.Tab);
			Press(KeyCode.Return);
			Assert.True(pressed);
			Assert.Equal(new[] { "> [Continue Ann]", "[Requires Full Version]" }, Host.screen);
			// Below that depth the button shows its detail text; deeper games show it again with
			// sign-in set.
			game.depth = 5;
			Host.Frame();
			Assert.Contains("[Depth 6]", Host.screen);
			game.depth = 9;
			SignIn.SignInForTest(true);
			Host.Frame();
			Assert.Contains("[Depth 6]", Host.screen);
		} finally {
			// Restores the shared statics even when an assertion fails.
			SignIn.SignInForTest(false);
			Player.demoEndDepth = demoEnd;
		}
	}

	[Fact]
	public void StoreProductButtonAsksBillingAndBuysNothing()
	{
		var prod = new ClassProductInfo { id = "class.wizard", icons = new Texture[] { new Texture2D { name = "wiz" }, new Texture2D { name = "staff" } },
			label = "Wizard", description = "Casts spells", price = "$2" };
		UI ui = null;
		ui = GuiProbe.NewUI(() => ui.StoreProductButton(prod));
		ui.tickIcon = new Texture2D { name = "tick" };
		InAppBilling.SetAvailabilityForTest(BillingAvailability.Available);
		Host.Frame(KeyCode.Tab);
		Press(KeyCode.Return);
		// The lines are the two icons, the label, the description and the price button.
		Assert.Equal(new[] { "(wiz)", "(staff)", "Wizard", "\n\nCasts spells", "> [$2]" }, Host.screen);
		// Pressing asks billing for the product's id; nothing is bought.
		Assert.Equal("class.wizard", InAppBilling.requested);
		Assert.False(prod.owned);
		prod.owned = true;
		Host.Frame();
		// An owned product shows the tick where the price was.
		Assert.Equal("(tick)", Host.screen[4]);
		// A purchase in progress shows the spinner, even when owned.
		prod.busy = true;
		ui.busyIcons = new Texture[] { new Texture2D { name = "spin" } };
		Host.Frame();
		Assert.Equal("(spin)", Host.screen[4]);
		InAppBilling.SetAvailabilityForTest(BillingAvailability.NotAvailable);
	}

	[Fact]
	public void IsAdminOnlyOnTheListedDevices()
	{
		var ui = GuiProbe.NewUI(null);
		// Admin needs both the flag and a device id that matches a listed device.
		Assert.False(UI.IsAdmin());
		ui.adminOnMyDevices = true;
		Assert.False(UI.IsAdmin());
		// This machine's id, as IsAdmin keeps and compares it, made that of a listed device.
		var id = typeof(UI).GetField("mdid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		try {
			id.SetValue(null, "c265f2bb053df9c81aa39055e1562508");
			Assert.True(UI.IsAdmin());
			ui.adminOnMyDevices = false;
			Assert.False(UI.IsAdmin());
		} finally {
			// The private field is cleared so other tests start without an id.
			id.SetValue(null, null);
		}
	}

	[Fact]
	public void HtmlImageFromTheImagesObject()
	{
		var ui = GuiProbe.NewUI(null);
		ui.crossOutIcon = new Texture2D { name = "x" };
		// Without an HtmlImages object, or with a name it lacks, the cross-out icon stands in.
		Assert.Same(ui.crossOutIcon, ui.HtmlImage("map"));
		var map = new Texture2D { name = "map" };
		new GameObject("HtmlImages").AddComponent<ResourcesObject>().objects = new Object[] { map };
		Assert.Same(map, ui.HtmlImage("map"));
		Assert.Same(ui.crossOutIcon, ui.HtmlImage("mop"));
	}

	[Fact]
	public void LoadLevelNextFrameLoadsAtTheSecondFramesEnd()
	{
		var ui = GuiProbe.NewUI(null);
		ui.StartCoroutine(ui.LoadLevelNextFrame(2));
		Host.Frame();
		// After the first frame no level has loaded yet.
		Assert.Equal(-1, Application.loadedLevel);
		Host.Frame();
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void GeneratedIconsShowControllerButtons()
	{
		GuiProbe.NewUI(null);
		var icons = Inactive<GeneratedIcons>("Icons");
		var j3 = new Texture2D { name = "J3" };
		var axis = new Texture2D { name = "+JA5" };
		icons.icons = new[] { j3, null, axis };
		icons.gameObject.SetActive(true);
		// Icons stay off until controller icons are turned on.
		Assert.Null(UI.KeyIcon(KeyCode.JoystickButton3));
		UI.useControllerIcons = true;
		Assert.Same(j3, UI.KeyIcon(KeyCode.JoystickButton3));
		// Keys with no texture of their own, like A or button 4, get no icon.
		Assert.Null(UI.KeyIcon(KeyCode.A));
		Assert.Null(UI.KeyIcon(KeyCode.JoystickButton4));
		Assert.Same(axis, UI.JoyAxisContent("JA5", true).image);
		// The negative side of the axis has no texture here, so it shows its name as text.
		Assert.Equal("-JA5", UI.JoyAxisContent("JA5", false).text);
		UI.useControllerIcons = false;
	}

	[Fact]
	public void IfMobileAndIfSupplierSwitchTheirObjects()
	{
		GuiProbe.NewUI(null);
		var touchOnly = Inactive<IfMobile>("Touch");
		// Set to show only on mobile, so it turns off on the desktop once active.
		touchOnly.activate = true;
		touchOnly.deactivate = false;
		touchOnly.gameObject.SetActive(true);
		var desktopOnly = new GameObject("Mouse").AddComponent<IfMobile>();
		Assert.False(touchOnly.gameObject.activeSelf);
		Assert.True(desktopOnly.gameObject.activeSelf);

		UI.supplier = "Desura";
		// Default settings hide the object under the first supplier name and leave it active under
		// the second.
		var notOnDesura = new GameObject("Shop link").AddComponent<IfSupplier>();
		Assert.False(notOnDesura.gameObject.activeSelf);
		UI.supplier = "Steam";
		notOnDesura.gameObject.SetActive(true);
		Assert.True(notOnDesura.gameObject.activeSelf);
		UI.supplier = null;
	}

	// The view follows the player along x.
	[Fact]
	public void OnScreenNearThePlayer()
	{
		Level.Build();
		float x = Player.creature.transform.position.x;
		// Eight units to the side, even at height 5, is on screen; nine to either side is not.
		Assert.True(UI.OnScreen(new Vector3(x + 8, 5, 0)));
		Assert.False(UI.OnScreen(new Vector3(x + 9, 0, 0)));
		Assert.False(UI.OnScreen(new Vector3(x - 9, 0, 0)));
	}

	// Billing decides on mobile; the desktop opens the store's page, then saves and quits.
	[Fact]
	public void BuyButtonGoesToTheStore()
	{
		Level.Build();
		var ui = UI.instance;
		ui.storeUrl = "https://example.com/store";
		ui.gameObject.AddComponent<GuiProbe>().draw = () => { ui.input.BeginFocusRing(); ui.BuyButton("Buy"); ui.input.EndFocusRing(); };
		UI.mobile = true;
		try {
			InAppBilling.SetAvailabilityForTest(BillingAvailability.Unknown);
			Host.Frame();
			// Before billing answers, a wait message replaces the button.
			Assert.Contains("Connecting...", Host.screen);
			Assert.DoesNotContain("[Buy]", Host.screen);
			InAppBilling.SetAvailabilityForTest(BillingAvailability.NotAvailable);
			Host.Frame(KeyCode.Tab);
			// With billing not available, mobile opens the store menu and no page.
			Press(KeyCode.Return);
			Assert.Equal(Menu.Store, ui.menu);
			Assert.Null(Application.openedURL);
			UI.mobile = false;
			// On the desktop the same press opens the store page and requests quit.
			Press(KeyCode.Return);
			Assert.Equal(ui.storeUrl, Application.openedURL);
			Assert.True(Application.quitRequested);
		} finally {
			UI.mobile = false;
			InAppBilling.SetAvailabilityForTest(BillingAvailability.NotAvailable);
		}
	}
}
