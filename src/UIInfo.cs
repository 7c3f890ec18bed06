/*
 * Keeps one info window, creating it under the UI root on first Show, and switches it to its
 * flight or level flag; Hide closes it, which also loads the menu scene.
 */
using UnityEngine;

public class UIInfo
{
	public UIInfoWindow ui          = null;

    static private UIInfo m_UIInfo = null;

    static public UIInfo Instance
    {
        get
        {
            if (m_UIInfo == null) m_UIInfo = new UIInfo();
            return m_UIInfo;
        }
    }

    public void Show(bool flight)
    {
        if (ui == null)
        {
            GameObject parent = GameObject.Find("UI Root/Camera/UI");
            ui = AssetManager.Instantiate("Prefab/UI/UIInfoWindow", parent).GetComponent<UIInfoWindow>();
        }

        // This runs on every Show, so an existing window is switched without being rebuilt.
        if (flight)
        {
            ui.ShowFlight();
        }
        else
        {
            ui.ShowLevel();
        }
    }

    public void Hide()
    {
        if (ui)
        {
            ui.Closed();
        }
    }
}
