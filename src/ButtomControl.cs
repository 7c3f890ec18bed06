/*
 * Runs a cooldown on a button: a click fills msprite and blocks further clicks, then ResetSlowly
 * drains the fill every fixed step until it is empty. The cooldown length is the selected plane's
 * ThermalMissileReload, read at Start.
 */
using UnityEngine;


//UI进度条使用
public class ButtomControl : MonoBehaviour {
  public UISprite msprite;

  BoxCollider mbox;
  //当前角度
  float mAmount;
  //冷却时间
  float mcoolingtime = 3;
  public bool IsEnable = true;
  // Use this for initialization
    void Start()
    {
        mbox = GetComponent<BoxCollider>();
        int BattleShipID = 0;
        if (Application.loadedLevelName == "Wizard")
        {
            // The "Wizard" level uses plane id 999 instead of the saved selection.
            BattleShipID = 999;
        }else{
            //选择机器 
			BattleShipID = PlayerPrefs.GetInt("BattleShip");
		}
        DB_Plane _data = UIShopData.GetPlaneById(BattleShipID);
        mcoolingtime = _data.ThermalMissileReload;
	}


    public void ButtonClick()
    {
        if (!IsEnable)
        {
            return;
        }
        IsEnable = false;
        msprite.fillAmount = 1;
        InvokeRepeating("ResetSlowly", 0.02f, Time.fixedDeltaTime);
    }

    void ResetSlowly()
    {
        // With 3 seconds and a 0.02 step each call removes about 0.0067, so the fill empties after
        // 150 calls.
        msprite.fillAmount -= Time.fixedDeltaTime / mcoolingtime;
        //设置完成
        if (msprite.fillAmount <= 0)
        {
            msprite.fillAmount = 0;
            IsEnable = true;
            CancelInvoke("ResetSlowly");
        }
    }

    //设置冷却时间
    public void SetThermalCoolingTime(float _coolingtime)
    {
        mcoolingtime = _coolingtime;
    }
    
}
