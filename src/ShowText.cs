using UnityEngine;

/// <summary>
/// HUD missile alert: "DANGER" while an enemy missile is close, "WARNING" while one flies.
/// UIPlayWindow calls it every FixedUpdate, so it acts only when the state changes.
/// </summary>
public class ShowText : MonoBehaviour
{
    public UILabel m_label;     //警告文字

    int m_state = 0;            //0 无 1 warning 2 danger

    public void ShowDanger()
    {
        SetState(2, "DANGER");
    }

    public void ShowWarnning()
    {
        SetState(1, "WARNING");
    }

    public void Close()
    {
        SetState(0, "");
    }

    void SetState(int state, string text)
    {
        if (m_state == state)
        {
            return;
        }
        m_state = state;
        m_label.text = text;
        m_label.gameObject.SetActive(state != 0);
    }
}
