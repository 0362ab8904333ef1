/*
 * Draws parts of the game's IMGUI menus and turns help pages into rich text. The game and buy
 * buttons report clicks through the shared input helper, while store rows call
 * InAppBilling.Purchase directly. HtmlImage caches the component it finds on the /HtmlImages
 * object. SimplifyHtml rewrites HTML through an ordered chain of regex replacements in which later
 * rules depend on earlier ones.
 */
using UnityEngine;
using Boo.Lang;
using System.Collections; using System.Collections.Generic; using System.Linq;
using System;using System.Text.RegularExpressions;
public partial class UI : MonoBehaviour
{
    public virtual bool GameButton(string prefix, GameInfo game, string secondLine)
    {
        var tf = input.Button(prefix + game.name, "GameButton");
        // A player who is not logged in sees a fixed notice instead of the caption for games at or
        // past the demo depth limit, but the button still reports clicks.
        if (!LoggedIn() && game.depth >= Player.demoEndDepth) secondLine = "Requires Full Version";
        // Draws the second line over the rect the first button just used, so a click on either
        // counts as one press.
        if (GUI.Button(GUILayoutUtility.GetLastRect(), secondLine, "GameButtonSecondLine")) tf = true;
        return tf;
    }

    public virtual System.Collections.IEnumerator LoadLevelNextFrame(int lvl)
    {
        // Waits for two end-of-frame points so the current and next frames finish drawing before
        // the level loads.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Application.LoadLevel(lvl);
    }

    public virtual void BuyButton(string label)
    {
        if (mobile)
        {
            var av = InAppBilling.availability;
            // NotAvailable still opens the Store menu, and only Unknown shows the connecting
            // label; any other state draws nothing.
            if (av == BillingAvailability.Available || av == BillingAvailability.NotAvailable)
            {
                if (input.Button(new GUIContent(label))) GoInto(Menu.Store);
            }
            else if (av == BillingAvailability.Unknown) GUILayout.Label("Connecting...", labelCenterWrapStyle);
        }
        else if (input.Button(label))
        {
            OpenURL(storeUrl, true);
            SaveAndQuit();
        }
    }

    public virtual void StoreProductButton(ClassProductInfo prod)
    {
        if (prod == null) return;
        // The style is looked up once and cached in the field.
        if (classChoiceStyle == null) classChoiceStyle = skin.GetStyle("ClassChoiceSelected");
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(prod.icons[0], classChoiceStyle);
        GUILayout.Label(prod.icons[1], classChoiceStyle);
        GUILayout.Label(prod.label, GUILayout.Width(280));
        // Draws the description inside the product label's rect, pushed down two lines so it sits
        // under the title.
        GUI.Label(GUILayoutUtility.GetLastRect(), "\n\n" + prod.description, "LabelSecondLine");
        // Busy takes priority over owned, and the price button appears only when neither applies.
        if (prod.busy) GUILayout.Label(BusyIcon(), "ClassBuyButton", GUILayout.Width(60));
        else if (prod.owned) GUILayout.Label(tickIcon, "ClassBuyButtonBought", GUILayout.Width(60));
        else if (input.Button(prod.price, "ClassBuyButton", GUILayout.Width(60))) InAppBilling.Purchase(prod.id);
        GUILayout.Space(10);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    public static bool IsAdmin()
    {
        if (!instance || !instance.adminOnMyDevices) return false;
        // The device identifier is cached in a static field on the first call.
        if (string.IsNullOrEmpty(mdid)) mdid = SystemInfo.deviceUniqueIdentifier;

        var tf = mdid == "fd5a1ad535c8c6618c1db2441306a321";
        if (!tf) tf = mdid == "c265f2bb053df9c81aa39055e1562508";
        if (!tf) tf = mdid == "816933209dd4a169fe2b3af6cdcc3292";
        return tf;
    }

    public virtual Texture2D HtmlImage(string name)
    {
        // If the object or component is missing, crossOutIcon is returned and the search runs
        // again on the next call.
        if (!htmlImageObject) { var go = GameObject.Find("/HtmlImages"); if (go) htmlImageObject = go.GetComponent<ResourcesObject>(); if (!htmlImageObject) return crossOutIcon; }
        var tex = htmlImageObject.Find(name) as Texture2D;
        return tex ? tex : crossOutIcon;
    }

    public static string SimplifyHtml(string helpText)
    {
        // Removes everything up to and including the opening content div and the whitespace after
        // it; Singleline lets the lazy match cross newlines.
        helpText = new Regex(".*?<div class=\"content\">\\s*", RegexOptions.Singleline | RegexOptions.CultureInvariant).Replace(helpText, String.Empty);
        helpText = new Regex("<h1[^>]*>").Replace(helpText, "<title>");
        helpText = new Regex("</h1>").Replace(helpText, String.Empty);
        helpText = new Regex("<h3[^>]*>").Replace(helpText, "<size=25>");
        // Must run after the h1 and h3 rules: </h1> has already been removed, so a closing tag
        // such as </h3> becomes </size>.
        helpText = new Regex("</h.>").Replace(helpText, "</size>");
        helpText = new Regex("</?font[^>]*>").Replace(helpText, String.Empty);
        // For example, <img src="a/b/icon.png" alt=x> becomes <img src=icon.png>, because the
        // greedy match runs up to the last slash.
        helpText = new Regex("<img[^>]*/([^\\.]+).png[^>]*>").Replace(helpText, "<img src=$1.png>");
        helpText = new Regex("</?table[^>]*>").Replace(helpText, String.Empty);
        helpText = new Regex("<tr><td[^>]*>").Replace(helpText, String.Empty);
        helpText = new Regex("</?tr>").Replace(helpText, String.Empty);
        helpText = new Regex("</td><td>").Replace(helpText, String.Empty);
        helpText = new Regex("</?ul>").Replace(helpText, String.Empty);
        helpText = new Regex("</li>").Replace(helpText, String.Empty);
        helpText = new Regex("<br>").Replace(helpText, String.Empty);
        helpText = new Regex("</?p>").Replace(helpText, String.Empty);
        helpText = new Regex("&amp;").Replace(helpText, "&");
        helpText = new Regex("\r").Replace(helpText, String.Empty);
        // Collapses each newline and the whitespace or blank lines after it into one newline.
        helpText = new Regex("\n\\s+", RegexOptions.Singleline | RegexOptions.CultureInvariant).Replace(helpText, "\n");
        helpText = new Regex("<li>").Replace(helpText, "    " + UtilCS.Bullet() + " ");
        // The specific cell forms must be replaced before the generic <td> rule below, or they
        // would no longer match.
        helpText = new Regex("<td align=center>").Replace(helpText, " ...... ");
        helpText = new Regex("<td>&nbsp;</td><td width=50%>").Replace(helpText, " ........... ");
        helpText = new Regex("<td>").Replace(helpText, " ........... ");
        helpText = new Regex("<th>").Replace(helpText, "    ");
        // Drops the closing div and everything after it.
        helpText = new Regex("</div></body>.*", RegexOptions.Singleline | RegexOptions.CultureInvariant).Replace(helpText, String.Empty);
        return helpText;
    }
}
