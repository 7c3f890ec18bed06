/*
 * Keeps one level-select window, creating it under the UI root if none exists, and replays its
 * slide-in tweens on every Show; Hide runs the window's animated close.
 */
using UnityEngine;

public class UILevel
{
	public UILevelWindow ui          = null;

    static private UILevel m_UILevel = null;

    static public UILevel Instance
    {
        get
        {
            if (m_UILevel == null) m_UILevel = new UILevel();
            return m_UILevel;
        }
    }

    public void Show()
    {
        if (ui == null)
        {
            GameObject parent = GameObject.Find("UI Root/Camera/UI");
            ui = AssetManager.Instantiate("Prefab/UI/UILevelWindow", parent).GetComponent<UILevelWindow>();
        }
        // A freshly built window also calls BackPt2 from its own Start, so in that case the tweens
        // are started twice.
        ui.BackPt2();
    }

    public void Hide()
    {
        if (ui)
        {
            ui.Closed();
        }
    }
}
