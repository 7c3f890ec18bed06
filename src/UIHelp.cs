/*
 * Keeps one help window, creating it under the UI root on Show only if none exists; Hide asks it
 * to close.
 */
using UnityEngine;

public class UIHelp
{
    public UIHelpWindow ui = null;

    static private UIHelp m_UIHelp = null;

    static public UIHelp Instance
    {
        get
        {
            if (m_UIHelp == null) m_UIHelp = new UIHelp();
            return m_UIHelp;
        }
    }

    public void Show()
    {
        // The window is destroyed one second after Closed, so a Show within that second finds the
        // old window and creates nothing.
        if (ui == null)
        {
            GameObject parent = GameObject.Find("UI Root/Camera/UI");
            ui = AssetManager.Instantiate("Prefab/UI/UIHelpWindow", parent).GetComponent<UIHelpWindow>();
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
