/*
 * Keeps one main menu window, creating it under the UI root if none exists, and calls its Show on
 * every request; Hide asks it to close.
 */
using UnityEngine;

public class UIMenu
{
	public UIMenuWindow ui          = null;

    static private UIMenu m_UIMenu = null;

    static public UIMenu Instance
    {
        get
        {
            if (m_UIMenu == null) m_UIMenu = new UIMenu();
            return m_UIMenu;
        }
    }

    public void Show()
    {
        if (ui == null)
        {
            GameObject parent = GameObject.Find("UI Root/Camera/UI");
            ui = AssetManager.Instantiate("Prefab/UI/UIMenuWindow", parent).GetComponent<UIMenuWindow>();
        }
        // This runs for new and reused windows alike, so each request refreshes the window.
        ui.Show();
    }

    public void Hide()
    {
        if (ui)
        {
            ui.Closed();
        }
    }
}
