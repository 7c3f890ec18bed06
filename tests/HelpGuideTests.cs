// Help window, guide scene, info and debug windows.
using UnityEngine;
using Xunit;

/// <summary>
/// Every test boots to the menu scene and drives it by scene paths. GameRun.Find and GameRun.Click
/// fail the test when the path has no active object or when a click is ignored.
/// </summary>
public class HelpGuideTests
{
    const string Menu = "UI Root/Camera/UI/UIMenuWindow(Clone)";
    const string UI = "UI Root/Camera/UI/";

    /// <summary>
    /// The extra frame after Boot lets the menu window created by MainLogic start, so that its
    /// buttons exist before they are clicked.
    /// </summary>
    static void BootMenu()
    {
        GameRun.Boot();
        Engine.Frame();
    }

    /// <summary>
    /// Returns the names, in child order, of those direct children of UI Root/Guide whose own
    /// active flag is set. An empty array means no panel is showing.
    /// </summary>
    static string[] ActivePanels()
    {
        var names = new System.Collections.Generic.List<string>();
        foreach (Transform t in GameRun.Find("UI Root/Guide").transform)
            if (t.gameObject.activeSelf) names.Add(t.name);
        return names.ToArray();
    }

    [Fact]
    public void HelpOpensOverTheMenuAndCloses()
    {
        BootMenu();
        GameRun.Click(Menu + "/Right/Help");
        // Find serves as the check here: it fails the test if the help window's close button is
        // not active.
        GameRun.Find(UI + "UIHelpWindow(Clone)/Panel/Close");
        Assert.NotNull(GameObject.Find(Menu));
        GameRun.Click(UI + "UIHelpWindow(Clone)/Panel/Close");
        // Runs 1.1 s of game time, enough for the closed window to be gone before the null check;
        // the test then shows that Help opens the window again.
        Engine.Run(1.1f);
        Assert.Null(GameObject.Find(UI + "UIHelpWindow(Clone)"));
        GameRun.Click(Menu + "/Right/Help");
        Assert.NotNull(GameObject.Find(UI + "UIHelpWindow(Clone)"));
    }

    [Fact]
    public void GuideShowsItsPanelsOneAtATimeThenLoadsTheMenuScene()
    {
        BootMenu();
        GameRun.Click(Menu + "/Right/Guide");
        // Timeline from the click: the guide scene loads within 0.5 s and shows no panel at 0.6 s.
        // Panel 1 shows at 3.6 s, 2 at 13.6 s and 4 at 33.6 s. The scene is still guide at 43.1 s,
        // and then up to 40 frames are allowed for the menu load.
        Engine.Run(0.5f);
        Assert.Equal("guide", Application.loadedLevelName);
        Engine.Run(0.1f);
        Assert.Empty(ActivePanels());
        Engine.Run(3f);
        Assert.Equal(new[] { "1" }, ActivePanels());
        Engine.Run(10f);
        Assert.Equal(new[] { "2" }, ActivePanels());
        Engine.Run(20f);
        Assert.Equal(new[] { "4" }, ActivePanels());
        Engine.Run(9.5f);
        Assert.Equal("guide", Application.loadedLevelName);
        for (int i = 0; i < 40 && Application.loadedLevelName == "guide"; i++) Engine.Frame();
        Assert.Equal("Sence_Menu", Application.loadedLevelName);
    }

    [Fact]
    public void InfoWindowSwitchesBetweenFlightAndLevelAndClosesToTheMenuScene()
    {
        BootMenu();
        // Show(false) opens the window on its Level page. BtFlight switches it to Flight, and a
        // second Show(false) brings the Level page back.
        UIInfo.Instance.Show(false);
        Assert.Null(GameObject.Find(UI + "UIInfoWindow(Clone)/Flight"));
        GameRun.Find(UI + "UIInfoWindow(Clone)/Level");
        GameRun.Click(UI + "UIInfoWindow(Clone)/BtFlight");
        GameRun.Find(UI + "UIInfoWindow(Clone)/Flight");
        Assert.Null(GameObject.Find(UI + "UIInfoWindow(Clone)/Level"));
        UIInfo.Instance.Show(false);
        GameRun.Find(UI + "UIInfoWindow(Clone)/Level");
        // This click goes straight to UICamera, so its return value is not checked and no frame
        // runs before the asserts.
        UICamera.Click(GameRun.Find(UI + "UIInfoWindow(Clone)/Close"));
        // The menu scene is loaded anew: the old menu window is gone with the window.
        Assert.Null(GameObject.Find(UI + "UIInfoWindow(Clone)"));
        Assert.Null(GameObject.Find(Menu));
        Assert.NotNull(GameObject.Find("MainLogic"));
    }

    [Fact]
    public void DebugWindowAddsARowPerLogAndClears()
    {
        BootMenu();
        UIDebug.Instance.Log("first");
        UIDebug.Instance.Log("second");
        Engine.Frame();
        // Rows are named 001, 002 and so on and are placed 30 units apart going down, so row 2
        // sits at y -30. After Clear, Grid keeps a single child, and the row for the next log is
        // numbered 001 again.
        Assert.Equal("first", GameRun.Text(UI + "UIDebugWindow(Clone)/Grid/001/Label"));
        Assert.Equal("second", GameRun.Text(UI + "UIDebugWindow(Clone)/Grid/002/Label"));
        Assert.Equal(-30f, GameRun.Find(UI + "UIDebugWindow(Clone)/Grid/002").transform.localPosition.y);
        GameRun.Click(UI + "UIDebugWindow(Clone)/Clear");
        Assert.Equal(1, GameRun.Find(UI + "UIDebugWindow(Clone)/Grid").transform.childCount);
        GameRun.Click(UI + "UIDebugWindow(Clone)/Close");
        Assert.Null(GameObject.Find(UI + "UIDebugWindow(Clone)"));
        UIDebug.Instance.Log("again");
        Engine.Frame();
        Assert.Equal("again", GameRun.Text(UI + "UIDebugWindow(Clone)/Grid/001/Label"));
    }
}
