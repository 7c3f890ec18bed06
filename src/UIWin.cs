/*
 * Lazily created singleton that instantiates the win window prefab once under the UI root and
 * keeps a reference to it. Hide closes that window if one exists and always sends the SDK
 * "onGameOver" call.
 */
using UnityEngine;

public class UIWin
{

    private static UIWin m_UIWin = null;

    public static UIWin Instance
    {
        get
        {
            if (m_UIWin == null)
            {
                m_UIWin = new UIWin();
            }
            return m_UIWin;
        }
    }

    public UIWinWindow ui;

    public void Show()
    {
        if (ui == null)
        {
            GameObject uiroot = GameObject.Find("UI Root/Camera/UI");
            ui = AssetManager.Instantiate("Prefab/UI/UIWinWindow",uiroot).GetComponent<UIWinWindow>();
        }
    }

    public void Hide()
    {
        if (ui)
        {
            ui.Closed();
        }
        ADManger.CallSDK("onGameOver");
    }
}
