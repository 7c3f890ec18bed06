/*
 * Start fills in the failure summary: a fixed money reward that is also added to the shop balance,
 * the kill count, and the enemy ship total minus the ships still listed. Its buttons either reload
 * the "Classic" scene or load the menu scene.
 */
using UnityEngine;

public class UIFailWindow : MonoBehaviour
{

    public UILabel m_rewardmoney;
    public UILabel m_rewardkill;
    private float m_result;

    public GameObject m_shipsprite;
    public GameObject m_shipnum;

    void Start()
    {
        ShowMoney();
        ShowKill();
        ShowShipInfo();
    }

    private void ShowMoney()
    {
        // The 50 is credited each time Start runs, which is once per window instance.
        int reward = 50;
        m_rewardmoney.text = reward.ToString();
        UIShopData.Money += reward;
    }

    private void ShowShipInfo()
    {
        int all = NewEnemy.GetEnemyshipCount();
        // With no enemy ships the counter and its icon are hidden; otherwise a total of 8 with 3
        // still in the list shows 5.
        if (all > 0)
        {

            m_shipsprite.SetActive(true);
            m_shipnum.SetActive(true);
            m_shipnum.GetComponent<UILabel>().text = (all - NewEnemy.m_shipList.Count).ToString();
        }
        else
        {
            m_shipnum.SetActive(false);
            m_shipsprite.SetActive(false);
        }
    }

    private void ShowKill()
    {
        m_rewardkill.text = NewEnemy.m_Count.ToString();
       
    }

    public void ReStart()
    {
        Application.LoadLevel("Classic");
    }

    public void Closed()
    {
        Application.LoadLevel("Sence_Menu");
        Object.Destroy(this.gameObject);
    }

}
