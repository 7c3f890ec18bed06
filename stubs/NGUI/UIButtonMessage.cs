// Stand-in for NGUI's UIButtonMessage: on its trigger (click, press or release) calls target.functionName(button).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnPress, OnRelease }

    // null: this object.
    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    protected virtual void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick) Send();
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!enabled) return;
        if (isPressed ? trigger == Trigger.OnPress : trigger == Trigger.OnRelease) Send();
    }

    // The handler may take no parameter or the button's GameObject.
    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject go = target != null ? target : gameObject;
        go.SendMessage(functionName, gameObject);
    }
}
