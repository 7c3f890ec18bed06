/*
 * Keeps one debug window, creating it under the UI root on the first Log call and passing each
 * message to it; Hide asks that window to destroy itself.
 */
using UnityEngine;

public class UIDebug
{
	public UIDebugWindow ui          = null;

    static private UIDebug m_UIDebug = null;

    static public UIDebug Instance
    {
        get
        {
            if (m_UIDebug == null) m_UIDebug = new UIDebug();
            return m_UIDebug;
        }
    }

    public void Log(string str)
    {
        // Unity's overloaded == treats a destroyed window as null, so the next Log after Hide
        // builds a fresh window.
        if (ui == null)
        {
            GameObject parent = GameObject.Find("UI Root/Camera/UI");
            ui = AssetManager.Instantiate("Prefab/UI/UIDebugWindow", parent).GetComponent<UIDebugWindow>();
        }
        ui.Log(str);
    }

    public void Hide()
    {
        if (ui)
        {
            ui.Closed();
        }
    }
}
