// Stand-in for NGUI's UIScrollView: scrolls the content of the UIPanel on the same object along one axis.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }
    public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }

    public Movement movement = Movement.Horizontal;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    // UI units (pixels) the content moves per unit of Scroll delta.
    public float scrollWheelFactor = 25f;

    // A mouse-wheel scroll, applied at once (no momentum, no clamping to the content):
    // the content moves by delta * scrollWheelFactor, toward the left/top end for a positive delta
    // (Horizontal: panel localPosition.x += d; Vertical: localPosition.y -= d). clipOffset moves
    // the other way, so the clipping window stays where it is on screen.
    public void Scroll(float delta)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        float d = delta * scrollWheelFactor;
        Vector3 pos = transform.localPosition;
        UIPanel panel = GetComponent<UIPanel>();
        Vector2 clip = panel != null ? panel.clipOffset : new Vector2(0f, 0f);
        if (movement == Movement.Horizontal)
        {
            pos.x += d;
            clip.x -= d;
        }
        else
        {
            pos.y -= d;
            clip.y += d;
        }
        transform.localPosition = pos;
        if (panel != null) panel.clipOffset = clip;
    }
}
