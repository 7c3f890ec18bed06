/*
 * Lazily creates a single UIShop and, the first time one is needed, instantiates the UIShopWindow
 * prefab under UI Root/Camera/UI. Later calls reuse that window, and each Show un-hides,
 * initialises and slides it in again.
 */
using UnityEngine;

public class UIShop {
    static private UIShop m_UIShop = null;
    static public UIShop Instance
    {
        get 
        {
            if (m_UIShop == null)
            {
                m_UIShop = new UIShop();
            }
            return m_UIShop;
        }
    }

    public UIShopWindow ui;

    public void Show()
    {
        if (ui == null)
        {
			GameObject Container = GameObject.Find("UI Root/Camera/UI");
			ui = AssetManager.Instantiate("Prefab/UI/UIShopWindow",Container).GetComponent<UIShopWindow>();
        }
		ui.StopHide();
		ui.Init();
		ui.PtGo();
    }
	
	public void ShowMyShip()
	{
		if (ui == null)
        {
			GameObject Container = GameObject.Find("UI Root/Camera/UI");
			ui = AssetManager.Instantiate("Prefab/UI/UIShopWindow",Container).GetComponent<UIShopWindow>();
        }
		
		ui.ShowMyShip();
	}

    public void Hide()
    {
        // A destroyed window tests false, so Hide does nothing once the window is gone.
        if (ui)
        {
            ui.Closed();
        }
    }
}
