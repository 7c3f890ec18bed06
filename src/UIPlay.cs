/*
 * Two lazy singletons for gameplay windows. UIPause creates the pause window once under the UI
 * root and passes it the object to hide. UIPlay finds the same root and closes its play window
 * when one is set.
 */
using UnityEngine;

public class UIPause
{
    public UIPauseWindow ui;

    static UIPause m_UIPause = null;
    public static UIPause Instance
    {
        get
        {
            if (m_UIPause == null)
            {
                m_UIPause = new UIPause();
            }
            return m_UIPause;
        }
    }

    public void Show(GameObject obj)
    {
        if (ui == null)
        {
            GameObject root = GameObject.Find("UI Root/Camera/UI");
            ui = AssetManager.Instantiate("Prefab/UI/UIPauseWindow", root).GetComponent<UIPauseWindow>();
        }
        // Runs on every call, even when the window already exists, so the given object is hidden
        // and time frozen again.
        ui.Show(obj);

    }


    public void Hide()
    {
        if (ui)
        {
            ui.Closed();
        }
    }
}

public class UIPlay
{
    public UIPlayWindow ui;

    static UIPlay m_UIPlay = null;
    public static UIPlay Instance
    {
        get
        {
            if (m_UIPlay == null)
            {
                m_UIPlay = new UIPlay();
            }
            return m_UIPlay;
        }
    }

    public void Show()
    {
        if (ui == null)
        {
            GameObject root = GameObject.Find("UI Root/Camera/UI");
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
