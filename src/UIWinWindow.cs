using UnityEngine;

/// <summary>
/// Victory window opened by UIWin.Show. It records the stars earned (which unlocks the next
/// level) and pays the level's reward: the full reward for a first win, the replay reward after.
/// </summary>
public class UIWinWindow : MonoBehaviour
{

    public UILabel m_rewardmoney;
    public UILabel m_rewardkill;
    public GameObject[] m_stars;    //1-3星

    public GameObject m_shipsprite;
    public GameObject m_shipnum;

    void Start()
    {
        int star = GetStar();
        ShowMoney(star);
        ShowStar(star);
        ShowKill();
        ShowShipInfo();
    }

    /// <summary>
    /// One star per third of the health left: above two thirds gives 3, above one third 2, else 1.
    /// </summary>
    private int GetStar()
    {
        float result = GameObject.Find("MoveParent").GetComponent<Move>().GetResultStar();
        if (result > 2f / 3f)
        {
            return 3;
        }
        if (result > 1f / 3f)
        {
            return 2;
        }
        return 1;
    }

    /// <summary>
    /// A level with no star yet is won for the first time; the stars are recorded after the
    /// check, so the next win of it pays the replay reward.
    /// </summary>
    private void ShowMoney(int star)
    {
        int reward;
        if (UILevelData.GetLevelStar(EnemyData.Level) <= 0)
        {
            reward = UILevelData.GetLevelMoney(EnemyData.Level);
        }
        else
        {
            reward = UILevelData.GetLevelReplayMoney(EnemyData.Level);
        }
        UILevelData.UpdateLevel(star);
        m_rewardmoney.text = reward.ToString();
        UIShopData.Money += reward;
    }

    private void ShowStar(int star)
    {
        for (int i = 0; i < m_stars.Length; i++)
        {
            m_stars[i].SetActive(i < star);
        }
    }

    private void ShowShipInfo()
    {
        int all = NewEnemy.GetEnemyshipCount();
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
