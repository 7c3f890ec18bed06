/*
 * Keeps one failure window, creating it under the UI root on Show unless a win window exists; Hide
 * closes it, which also loads the menu scene.
 */
using UnityEngine;

public class UIFail
{
	public UIFailWindow ui          = null;

    static private UIFail m_UIFail = null;

    static public UIFail Instance
    {
        get
        {
            if (m_UIFail == null) m_UIFail = new UIFail();
            return m_UIFail;
        }
    }

    public void Show()
    {
        // A live win window takes precedence, so the failure window is not created on top of it.
        if (UIWin.Instance.ui)
        {
            return;
        }
        if (ui == null)
        {
            GameObject parent = GameObject.Find("UI Root/Camera/UI");
            ui = AssetManager.Instantiate("Prefab/UI/UIFailWindow", parent).GetComponent<UIFailWindow>();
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
