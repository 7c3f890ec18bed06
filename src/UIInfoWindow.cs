/*
 * Shows one of two flag objects, flight or level, and hides the other; on close it loads the menu
 * scene and destroys itself.
 */
using UnityEngine;

public class UIInfoWindow : MonoBehaviour
{
    public GameObject m_flagflight;
    public GameObject m_flaglevel;
    

    public void ShowFlight()
    {
        m_flagflight.SetActive(true);
        m_flaglevel.SetActive(false);
    }

    public void ShowLevel()
    {
        m_flagflight.SetActive(false);
        m_flaglevel.SetActive(true);
    }

    public void Closed()
    {
        Application.LoadLevel("Sence_Menu");
        Object.Destroy(this.gameObject);
    }

}
