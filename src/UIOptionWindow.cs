/*
 * Loads saved settings from PlayerPrefs into the options controls on start and writes each change
 * back. Sound, music and rotate are 0/1 flags that each press flips, and audio volumes are
 * refreshed after a sound or music change. Quality steps through levels and is applied at once.
 * Sensitivity is saved on close, and the main menu returns after the closing tween.
 */
using UnityEngine;

public class UIOptionWindow : MonoBehaviour
{

    int m_QualityLevel = 1;
    int m_Sensitivity = 1;

    public TweenPosition m_pt;
    public UILabel m_Level;

    public UISlider m_slider;
    public UIToggle m_sound;
    public UIToggle m_music;
    public UIToggle m_rotate;

    void Start()
    {
        // A missing key reads as 0, which is raised to 1 so the start value matches the step cycle
        // used by ChangeQuality.
        m_QualityLevel = PlayerPrefs.GetInt("QualityLevel");

        if (m_QualityLevel == 0)
        {
            m_QualityLevel++;
        }

        ShowQuality();
        InitSensitivity();
        ShowMusicBg();
        ShowSoundBg();
        ShowRotate();
    }

    void InitSensitivity()
    {
        m_slider.value = PlayerPrefs.GetFloat("Sensitivity");
    }

    public void ChangeSensitivity()
    {
        PlayerPrefs.SetFloat("Sensitivity", m_slider.value);

    }

    public void CheckSensitivity()
    {
        // Keeps sensitivity at 0.1 or more; for example, a slider dragged to 0.05 is set back to
        // 0.1.
        if (m_slider.value <= 0.1f)
        {
            m_slider.value = 0.1f;
        }
    }

    public void AddSlider()
    {
        m_slider.value += 0.1f;
    }

    public void CutSlider()
    {
        m_slider.value -= 0.1f;
    }


    public void ChangeRotate()
    {
        // Flips the stored flag between 0 and 1. A missing key counts as 0, so the first press
        // stores 1.
        if (PlayerPrefs.GetInt("ChangeRotate")==0)
        {
            PlayerPrefs.SetInt("ChangeRotate", 1);
        }
        else
        {
            PlayerPrefs.SetInt("ChangeRotate", 0);
        }
    }

    void ShowRotate()
    {
        if (PlayerPrefs.GetInt("ChangeRotate")==0)
        {
            m_rotate.value = false;
        }
        else
        {
            m_rotate.value = true;
        }
    }

    void ShowSoundBg()
    {
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            m_sound.value = false;
        }
        else
        {
            m_sound.value = true;
        }
    }

    void ShowMusicBg()
    {
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            m_music.value = false;
        }
        else
        {
            m_music.value = true;
        }
    }

    public void ChangeSound()
    {
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            PlayerPrefs.SetInt("Sound", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
        }

        AudioManager.InitVolume();
    }
    public void ChangeMusic()
    {
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            PlayerPrefs.SetInt("Music", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Music", 0);
        }
        AudioManager.InitVolume();
    }

    void InitQuality()
    {
        PlayerPrefs.SetInt("QualityLevel", 5);
    }

    public void ChangeQuality()
    {
        // Steps by 2 and wraps past 6 back to 1, so the levels go 1, 3, 5, 1. From 5, adding 2
        // gives 7, which wraps to 1.
        m_QualityLevel +=2;

        if(m_QualityLevel>6)
        {
            m_QualityLevel = 1;
        }

        PlayerPrefs.SetInt("QualityLevel", m_QualityLevel);

        QualitySettings.SetQualityLevel(m_QualityLevel);

        ShowQuality();
    }
    void ShowQuality()
    {
        
        // A value outside 0..5 leaves the label unchanged.
        switch (m_QualityLevel)
        {
            case (0):
                m_Level.text = "Fastest";
                break;
            case (1):
                m_Level.text = "Fast";
                break;
            case (2):
                m_Level.text = "Simple";
                break;
            case (3):
                m_Level.text = "Good";
                break;
            case (4):
                m_Level.text = "Beautiful";
                break;
            case (5):
                m_Level.text = "Fantastic";
                break;
                
        }
      
    }

    public void Closed()
    {
        AudioManager.Instance.PlayEffects(gameObject, "bt");
        // Saves the slider value first. After the reverse tween, Des shows the menu and destroys
        // this window 1 s later.
        ChangeSensitivity();
        m_pt.Play(false);
        Invoke("Des", 1.0f);
    }

    void Des()
    {
        UIMenu.Instance.Show();
        Destroy(gameObject);
    }
}
