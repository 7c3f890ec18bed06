/*
 * On close, plays the slide tween in reverse and destroys the window one second later so the tween
 * can run; ChangeScale sets the tweened object's scale to 1.1.
 */
using UnityEngine;

public class UIHelpWindow : MonoBehaviour
{
    public TweenPosition m_TweenPosition;
	void Start ()
	{
	
	}

    public void ChangeScale()
    {
        m_TweenPosition.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
    }

    public void Closed()
    {
        m_TweenPosition.Play(false);
        Object.Destroy(this.gameObject,1);
    }
}
