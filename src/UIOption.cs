/*
 * A lazily created singleton that opens the options window under the UI root and closes it through
 * the window's Closed.
 */
using UnityEngine;

public class UIOption
{
    public UIOptionWindow ui;

    static UIOption m_UIOption = null;
    public static UIOption Instance
    {
        get
        {
            if (m_UIOption == null)
            {
                m_UIOption = new UIOption();
            }
            return m_UIOption;
        }
    }

    public void Show()
    {
        // Unity's null check is also true for a destroyed window, so calling Show after the window
        // has closed creates a new one.
        if (ui == null)
        {
            GameObject root = GameObject.Find("UI Root/Camera/UI");
            ui = AssetManager.Instantiate("Prefab/UI/UIOptionWindow", root).GetComponent<UIOptionWindow>();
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
