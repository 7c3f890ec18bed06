// Stand-in for NGUI's UIToggle: a checkbox / radio button; a click flips value, toggles of one group exclude each other.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    // Toggles that have woken in the scene, for the group rule.
    static readonly List<UIToggle> mAll = new List<UIToggle>();

    // Non-zero: turning this toggle on turns off the active toggles with the same group, and a
    // click on a toggle that is on leaves it on (radio button).
    public int group;
    // Optional change handler: eventReceiver.SendMessage(functionName, this toggle's GameObject)
    // whenever value changes (by click or by code), once the toggle is in the scene.
    public GameObject eventReceiver;
    public string functionName;

    bool mValue;
    bool mAwake;

    public bool value
    {
        get { return mValue; }
        set { Set(value); }
    }

    protected virtual void Awake()
    {
        mAwake = true;
        mAll.RemoveAll(t => t == null);
        if (!mAll.Contains(this)) mAll.Add(this);
    }

    // NGUI click (UICamera.Click): list UIToggle before other OnClick handlers of the object so
    // that they read the new value.
    protected virtual void OnClick()
    {
        if (!enabled) return;
        if (group != 0 && mValue) return;
        Set(!mValue);
    }

    void Set(bool state)
    {
        if (mValue == state) return;
        mValue = state;
        if (!mAwake) return;
        if (state && group != 0)
        {
            mAll.RemoveAll(t => t == null);
            foreach (UIToggle other in mAll.ToArray())
            {
                if (other != this && other.group == group && other.enabled && other.gameObject.activeInHierarchy)
                    other.Set(false);
            }
        }
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, gameObject);
    }
}
