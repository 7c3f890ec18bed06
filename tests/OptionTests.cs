// Options: UIOptionWindow opened from the menu's Option button.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test boots the game, opens the options window from the menu and drives its controls by
/// clicking paths under Win. It then reads the results back from the widgets and from PlayerPrefs.
/// </summary>
public class OptionTests
{
    const string Menu = "UI Root/Camera/UI/UIMenuWindow(Clone)";
    const string Win = "UI Root/Camera/UI/UIOptionWindow(Clone)/Panel";

    /// <summary>
    /// Clicks the Option button and lets 0.6 s run so the window exists before any path under Win
    /// is looked up.
    /// </summary>
    static void OpenOptions()
    {
        GameRun.Click(Menu + "/Right/Option");
        Engine.Run(0.6f);
    }

    static void BootAndOpen()
    {
        GameRun.Boot();
        Engine.Frame();
        OpenOptions();
    }

    static bool On(string name)
    {
        return GameRun.Find(Win + "/" + name).GetComponent<UIToggle>().value;
    }

    static UISlider Slider()
    {
        return GameRun.Find(Win + "/Sensitivity").GetComponent<UISlider>();
    }

    [Fact]
    public void ChangedSettingsAreSavedAndShownWhenOptionsOpenAgain()
    {
        BootAndOpen();
        // Defaults on a fresh boot: sound and music on, rotation off, quality Fantastic and
        // sensitivity 0.4.
        Assert.True(On("Sound") && On("Music") && !On("Rotate"));
        Assert.Equal("Fantastic", GameRun.Text(Win + "/Quality/Level"));
        Assert.Equal(0.4f, Slider().value);
        // One change to each setting: Sound goes off, Rotate goes on and Quality steps from
        // Fantastic round to Fast. Add raises sensitivity by 0.1, from 0.4 to 0.5, which is saved
        // at once.
        GameRun.Click(Win + "/Sound");
        GameRun.Click(Win + "/Rotate");
        GameRun.Click(Win + "/Quality");
        GameRun.Click(Win + "/Add");
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Sensitivity"), 4);
        // Back closes the window within 1 s, so reopening must rebuild every widget from the saved
        // values.
        GameRun.Click(Win + "/Back");
        Engine.Run(1f);
        Assert.Null(GameObject.Find(Win));
        OpenOptions();
        Assert.True(!On("Sound") && On("Music") && On("Rotate"));
        Assert.Equal("Fast", GameRun.Text(Win + "/Quality/Level"));
        Assert.Equal(0.5f, Slider().value, 4);
    }

    [Fact]
    public void MusicAndSoundTogglesSaveAtOnceAndSetTheVolumes()
    {
        BootAndOpen();
        // The music source is on the flight camera and the flying sound is on MainLogic. Muting
        // either sets that volume to 0 and saves 0 under the matching key.
        AudioSource music = GameRun.Find("MoveParent/FlightCamera").GetComponent<AudioSource>();
        AudioSource fly = GameRun.Find("MainLogic").GetComponent<AudioSource>();
        GameRun.Click(Win + "/Music");
        Assert.False(On("Music"));
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal(0f, music.volume);
        GameRun.Click(Win + "/Music");
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.True(music.volume > 0);
        GameRun.Click(Win + "/Sound");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(0f, fly.volume);
    }

    [Fact]
    public void RotateFlipsBetweenOffAndOn()
    {
        BootAndOpen();
        GameRun.Click(Win + "/Rotate");
        Assert.Equal(1, PlayerPrefs.GetInt("ChangeRotate"));
        GameRun.Click(Win + "/Rotate");
        Assert.Equal(0, PlayerPrefs.GetInt("ChangeRotate"));
        // Any other saved value counts as on, and turns off.
        PlayerPrefs.SetInt("ChangeRotate", 2);
        UIOption.Instance.ui.ChangeRotate();
        Assert.Equal(0, PlayerPrefs.GetInt("ChangeRotate"));
    }

    [Fact]
    public void QualityStepsThroughFastGoodFantasticAndIsApplied()
    {
        BootAndOpen();
        // Clicks run Fast (1), Good (3), Fantastic (5) and then wrap to Fast. Each level is both
        // saved and passed to QualitySettings.
        string[] names = { "Fast", "Good", "Fantastic", "Fast" };
        int[] levels = { 1, 3, 5, 1 };
        for (int i = 0; i < 4; i++)
        {
            GameRun.Click(Win + "/Quality");
            Assert.Equal(names[i], GameRun.Text(Win + "/Quality/Level"));
            Assert.Equal(levels[i], PlayerPrefs.GetInt("QualityLevel"));
            Assert.Equal(levels[i], QualitySettings.GetQualityLevel());
        }
    }

    [Fact]
    public void SensitivityIsSavedOnEveryChangeAndHeldAtLeastPointOneWhenLetGo()
    {
        BootAndOpen();
        // Moving the slider saves its value at once, with no lower limit while dragging, so 0.05
        // is stored as is.
        Slider().value = 0.8f;
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("Sensitivity"));
        Slider().value = 0.05f;
        Assert.Equal(0.05f, PlayerPrefs.GetFloat("Sensitivity"));
        // Releasing the press applies the floor: 0.05 becomes 0.1, Cut's 0 becomes 0.1, and 0.3
        // stays 0.3.
        UICamera.Press(GameRun.Find(Win + "/Sensitivity"), false);
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("Sensitivity"));
        GameRun.Click(Win + "/Cut");
        Assert.Equal(0f, Slider().value);
        UICamera.Press(GameRun.Find(Win + "/Sensitivity"), false);
        Assert.Equal(0.1f, Slider().value);
        Slider().value = 0.3f;
        UICamera.Press(GameRun.Find(Win + "/Sensitivity"), false);
        Assert.Equal(0.3f, Slider().value);
    }
}
