/*
 * A pause window over gameplay. Show hides the play window and freezes time; Closed undoes this by
 * restarting audio, time, player logic, the play window, enemy labels and the map, then destroys
 * itself. On start it shows the current control mode and rotate setting. The first pause since
 * Init gets the ready layout and later pauses get the continue layout. Help appears on the first
 * pause ever. Update pulses a sprite and, while the countdown flag is set, counts down to resume.
 */
using UnityEngine;

public class UIPauseWindow : MonoBehaviour
{
    public TweenPosition m_pt;
    

    Move m_Logic;
    GameObject m_playwindow;

    public UIToggle m_touch;
    public UIToggle m_input;
    GameObject m_map;

    public UILabel m_LableTime;

    bool m_start;

	/// <summary>
	/// This is static, so it lasts across window instances. CheckFirst clears it and Init sets it
	/// back to true.
	/// </summary>
	static bool m_first=true;

    public GameObject m_ready;
    public GameObject m_readygo;
    public GameObject m_continue;
    public UILabel m_text;
    public UISprite m_readysprite;

    int m_time = 3;
    /// <summary>
    /// The countdown starts at 4.0 and drops 0.05 per frame, not per second, so it still runs while
    /// the time scale is 0.
    /// </summary>
    float m_timenow = 4.0f;

    bool m_add;

    public UIToggle m_rotate;

    void Start()
    {
        m_LableTime.gameObject.SetActive(false);

        m_Logic = GameObject.Find("MoveParent").GetComponent<Move>();
        m_map = GameObject.Find("KGFMapSystem");
        // The map is hidden while paused and shown again in Closed.
        m_map.SetActive(false);
        if (m_Logic.m_Touch)
        {
            m_touch.value = true;
        }
        else
        {
            m_input.value = true;
        }

        ShowRotate();

        CheckFirst();

        CheckFirstGame();

        AudioManager.Instance.StopAll();
    }

    public void Init()
    {
        m_first = true;
    }

    void CheckFirstGame()
    {
        // Help is shown only once ever, because the flag is saved right after.
        if (PlayerPrefs.GetInt("FirstHelp")==0)
        {
            UIHelp.Instance.Show();
            UIHelp.Instance.ui.ChangeScale();
            PlayerPrefs.SetInt("FirstHelp", 1);
        }
    }

    void CheckFirst()
    {
      
        if (m_first)
        {
            m_ready.SetActive(true);
            m_readygo.SetActive(true);
            m_continue.SetActive(false);
            m_first = false;

            m_text.text = "<Choose Your Control Mode";
            
        }
        else
        {
            m_ready.SetActive(false);
            m_readygo.SetActive(false);
            m_continue.SetActive(true);
            m_text.text = "<Choose Your Control Mode";
        }
    }

    void ChangeAlpha()
    {
        // Alpha moves back and forth between about 0.1 and 1 in steps of 0.015 per frame. That is
        // about 60 frames in each direction (0.9 / 0.015).
        if (m_readysprite.alpha >= 1)
        {
            m_add = false;
        }
        else if (m_readysprite.alpha <= 0.1f)
        {
            m_add = true;
        }

        if (m_add)
        {
            m_readysprite.alpha += 0.015f;
        }
        else
        {
            m_readysprite.alpha -= 0.015f;
        }
    }

    void Update()
    {
        ChangeAlpha();

        if (m_start)
        {
            ChangeTime();
        }
    }


    public void ChangeToTouch()
    {
        m_Logic.m_Touch = true;
        PlayerPrefs.SetInt("Touch", 1);
        m_touch.value = true;
    }

    public void ChangeToInput()
    {
        m_Logic.m_Touch = false;
        PlayerPrefs.SetInt("Touch", 0);
        m_input.value = true;
    }

    public void Show(GameObject obj)
    {
        m_playwindow = obj;
        obj.SetActive(false);
        // Closed sets the time scale back to 1.
        Time.timeScale = 0;
    }

    public void ContinueGame()
    {
        m_ready.SetActive(false);
       
        // In touch mode the window closes at once; otherwise input is set up before closing.
        if (m_Logic.m_Touch)
        {
            Closed();
            return;
        }
        
        m_Logic.InitInput();
        Closed();
    }

    void ChangeTime()
    {
        m_timenow -= 0.05f;

        // From 4.0 the label shows 3 until the value drops below 3.0, then 2, then 1. Between 0
        // and 1 no branch matches, so 1 stays. Once the value is 0 or below, the game resumes.
        if (m_timenow <3.0f&&m_timenow>=2.0f)
        {
            m_time = 2;
        }
        else if (m_timenow < 2.0f && m_timenow >= 1.0f)
        {
            m_time = 1;
        }
        else if (m_timenow >= 3.0f)
        {
            m_time = 3;
        }
        else if (m_timenow <= 0.0f)
        {
            m_time = 0;
        }

        m_LableTime.text = m_time.ToString();

        if (m_time <= 0)
        {
            m_Logic.InitInput();
            Closed();
        }
    }


    public void ChangeRotate()
    {
        if (PlayerPrefs.GetInt("ChangeRotate") == 0)
        {
            PlayerPrefs.SetInt("ChangeRotate", 1);
        }
        else
        {
            PlayerPrefs.SetInt("ChangeRotate", 0);
        }
        // Applies the new rotate setting to the player right away.
        m_Logic.InitPlayerRotate();
    }

    void ShowRotate()
    {
        if (PlayerPrefs.GetInt("ChangeRotate") == 0)
        {
            m_rotate.value = false;
        }
        else
        {
            m_rotate.value = true;
        }
    }

    public void QuitGame()
    {
        // The time scale goes back to 1 first, because Invoke does not fire while time is frozen.
        Time.timeScale = 1;
        Invoke("Quit", 2f);
    }

    void Quit()
    {
        Application.LoadLevel("Sence_Menu");
    }

    public void Closed()
    {   
        // Show must have run first, since this reactivates the play window that Show stored.
        AudioManager.Instance.PlayAll();

        Time.timeScale = 1;
        m_Logic.StartToinit();
        m_playwindow.SetActive(true);
        NewEnemy.ShowLabel();
        m_map.SetActive(true);
        Destroy(gameObject);
    }
}
