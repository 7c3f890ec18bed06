using UnityEngine;

/// <summary>
/// Victory window opened by UIWin.Show.
/// </summary>
public class UIWinWindow : MonoBehaviour
{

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
