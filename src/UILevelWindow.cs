/*
 * Drives the level-select screen. On start it plays music, loads level data, slides panels in,
 * writes each stage's completion percentage, fills the grid with stage 1's buttons, then moves to
 * the stage of EnemyData.Level and scrolls to it. Each button's parent is named by level id, so
 * StartGame can parse the id into EnemyData.Level, show a tip and a loading panel, and load the
 * Classic or Wizard scene after delays. Stage buttons rebuild the grid after a short tween, and
 * closing slides the panels out before the menu returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILevelWindow : MonoBehaviour {

    public GameObject m_prefab;
    public GameObject m_parent;

    public UILabel m_stage1process;
    public UILabel m_stage2process;
    public UILabel m_stage3process;
    public UILabel m_stage4process;
    public UILabel m_stage5process;

    public UIPanel m_panel;

    public TweenPosition m_tp;
    public TweenPosition m_tp2;
    public TweenPosition m_tp5;


    /// <summary>
    /// This is the stage chosen in changeStage, kept until the delayed InitLevelStage reads it.
    /// </summary>
    int m_stage;

    public TweenPosition m_tp3;
    public TweenPosition m_tp4;

    public GameObject m_loading;

    public GameObject m_GridParent;

    public UIScrollBar m_scrollbar;

    public TweenPosition m_ps1;
    public TweenPosition m_ps2;
    public TweenPosition m_ps3;
    public TweenPosition m_ps4;

    public GameObject m_zhuan;
    public GameObject m_boom;

    public UILabel m_tip;

    /// <summary>
    /// Tips are shown in order before loading, and the position is kept in the "TipIndex" key
    /// between sessions.
    /// </summary>
    List<string> m_tiplist = new List<string>();
	void Start () {
        AudioManager.Instance.PlayMusic("level");
        InitTipList();
        // The level data must be cached before InitProcess and InitLevel query it.
        UILevelData.Init();
        BackPt2();
      
        InitProcess();
       
        // The grid starts on stage 1, and InitPosition may then switch it to another stage.
        InitLevel(1);

        InitPosition();

        

        // The 0.3 s delay comes after InitPosition's 0.2 s stage rebuild and that rebuild's 0.01 s
        // reposition, so the scroll acts on the final grid.
        Invoke("ScrollLevel", 0.3f);


	}

    private void InitTipList()
    {
        m_tiplist.Add("Technology update is applicable to all models of aircrafts");
        m_tiplist.Add("Previous technology update will be valid even if you change your aircraft");
        m_tiplist.Add("Consistent shooting will lead to overheat of the machine gun. Update cooling technology can reduce the warming speed");
        m_tiplist.Add("Timely replacement of new aircraft can increase fighting ability, meanwhile, technology update is also very important");
        m_tiplist.Add("Magazine will be opened in order to target before dropping down bombs");
        m_tiplist.Add("You can close the magazine and go on flying if the dropping target it is too far");
        m_tiplist.Add("Do not fire or drop bombs when landing on a carrier");
        m_tiplist.Add("It is of the highest accuracy to conduct dive bombing on enemy carrier fleet, but the risk is extremely high");
        m_tiplist.Add("The anti-craft fire from the ground and the fleet is threatening, flying higher can reduce danger coefficient");
        m_tiplist.Add("Enhancing armor technology can significantly improve your survival ability on the battlefield");
        m_tiplist.Add("Due to the failure of updating armor protection, Zero fighter pilots had the highest death rate in WWII");
        m_tiplist.Add("The faster the flying speed is, the better. However, when you are following an enemy fighter, it will be embarrassing if you fly faster");
        m_tiplist.Add("You can reduce or increase the navigational speed by sliding the speed controller at the right side of the screen");
        m_tiplist.Add("Enemy flying aces will cause great threat in airfight");
        m_tiplist.Add("New models of aircrafts are available for purchase");
        m_tiplist.Add("Latest technology is available for upgrade");


    }

    private void ShowTip()
    {
        // Cycles through the tips: after the last one, index 15 of 16, the stored index wraps to
        // 0; otherwise it goes up by one.
        int index = PlayerPrefs.GetInt("TipIndex");
        m_tip.gameObject.SetActive(true);

        m_tip.text = "Tip:" + m_tiplist[index];

        if (index == m_tiplist.Count - 1)
        {
            PlayerPrefs.SetInt("TipIndex", 0);
        }
        else
        {
            PlayerPrefs.SetInt("TipIndex", index + 1);
        }
    }


    public void StartGame(GameObject obj)
    {
        AudioManager.Instance.PlayEffects(this.gameObject, "bt");
        // The button's parent carries the level id as its name, set in InitLevel, so "007" parses
        // to 7; 999 loads the Wizard scene instead of Classic.
        int level = int.Parse(obj.transform.parent.name);
        EnemyData.Level = level;
        
        m_tp3.Play(true);
        m_tp4.Play(true);
        // After a click, the tweens play at once, the tip and loading panel appear at 1 s, and the
        // scene loads at 2 s.
        Invoke("ShowTip", 1f);

        Invoke("ShowLoading", 1);

        if (level == 999)
        {
            Invoke("ShowWizard", 2);
        }
        else
        {
            Invoke("ShowGame", 2);
        }
    }

    private void InitPosition()
    {
       

        // Level 0 only selects stage 1's toggle, because Start has already built stage 1; 999
        // leaves the default stage.
        if (EnemyData.Level == 0)
        {
            m_stage1process.transform.parent.GetComponent<UIToggle>().value = true;
            return;
        }

        if (EnemyData.Level == 999)
        {
            return;
        }

        // The stage number comes from blocks of 21 ids: level 45 gives 45/21+1 = 3. A result of 5
        // leaves the current stage in place.
        int stageindex = EnemyData.Level / 21 + 1;

        if (stageindex == 5)
        {
           
            return;
        }
        GameObject stage = m_GridParent.transform.FindChild(stageindex.ToString()).gameObject;

        stage.GetComponent<UIToggle>().value = true;

        changeStage(stage);

    }

    private void ScrollLevel()
    {
        // Gives the position within a block of 21: level 38 gives 17, which is above 15, so the
        // list is scrolled to its end.
        int scrollindex = EnemyData.Level % 21;

        if (scrollindex > 15)
        {
            m_scrollbar.value = 1f;
            m_panel.GetComponent<UIScrollView>().Scroll(-8.0f);
        }
    }



    void SetBarAlpha()
    {
        m_scrollbar.alpha = 1f;
        m_panel.GetComponent<UIScrollView>().showScrollBars = UIScrollView.ShowCondition.Always;
    }



    void ShowLoading()
    {
        m_loading.SetActive(true);
    }

    void ShowGame()
    {
        Application.LoadLevel("Classic");
    }

    void ShowWizard()
    {
        Application.LoadLevel("Wizard");
    }

    /// <summary>
    /// Reverses m_tp and plays it forward again 0.2 s later, a quick out-and-back used when
    /// switching stages.
    /// </summary>
    void GoPt()
    {
        m_tp.Play(false);
        Invoke("BackPt", 0.2f);
    }

    void BackPt()
    {
        m_tp.Play(true);
    }

    void GoPt2()
    {
        m_tp.Play(false);
        m_tp2.Play(false);
        m_tp5.Play(false);
    }

    public void BackPt2()
    {
        m_tp.Play(true);
        m_tp2.Play(true);
        m_tp5.Play(true);
    }

    /// <summary>
    /// Plays all four stage tweens in reverse before changeStage plays the chosen one forward.
    /// </summary>
    private void Over()
    {
        m_ps1.Play(false);
        m_ps2.Play(false);
        m_ps3.Play(false);
        m_ps4.Play(false);
    }

    /// <summary>
    /// The stage number comes from the clicked object's name, so the names must parse as integers;
    /// the grid rebuild waits 0.2 s to match the GoPt bounce.
    /// </summary>
    public void changeStage(GameObject obj)
    {
        AudioManager.Instance.PlayEffects(this.gameObject, "bt");
        Over();
        obj.GetComponent<TweenPosition>().Play(true);
        GoPt();
        m_stage = int.Parse(obj.name);
        Invoke("InitLevelStage", 0.2f);
    }

    private void InitLevelStage()
    {
        InitLevel(m_stage);
    }

    private void InitProcess()
    {
        m_stage1process.text = (UILevelData.GetStageProcess(1)).ToString();
        m_stage2process.text = (UILevelData.GetStageProcess(2)).ToString();
        m_stage3process.text = (UILevelData.GetStageProcess(3)).ToString();
        m_stage4process.text = (UILevelData.GetStageProcess(4)).ToString();
    }

    private void InitLevel(int stage)
    {
        ClearGrid();
        List<DB_Level> m_DB_Level = UILevelData.GetLevelByStage(stage);
        foreach (DB_Level item in m_DB_Level)
        {
        

                // Each clone is named by its zero-padded level id, which StartGame parses back,
                // while the visible label shows LevelIndex and not the id.
                GameObject go = AssetManager.Instantiate(m_prefab, m_parent.transform);
                go.transform.localPosition = new Vector3(0, 0, 0);
                go.SetActive(true);
                go.name = string.Format("{0:000}", item.Id);
                UILabel label = go.transform.FindChild("Button/Label").GetComponent<UILabel>();
                label.text = item.LevelIndex.ToString();
                UISprite locksp = go.transform.FindChild("Button/lock").GetComponent<UISprite>();
                UISprite sp1 = go.transform.FindChild("Button/1").GetComponent<UISprite>();
                UISprite sp2 = go.transform.FindChild("Button/2").GetComponent<UISprite>();
                UISprite sp3 = go.transform.FindChild("Button/3").GetComponent<UISprite>();
                UISprite bosssp1 = go.transform.FindChild("Button/boss1").GetComponent<UISprite>();
                UISprite bosssp2 = go.transform.FindChild("Button/boss2").GetComponent<UISprite>();
                int star = UILevelData.GetLevelStar(item.Id);
                // At -1 the collider is turned off, the label hidden and the lock shown; at 0 to 3
                // the lock is hidden and that many star sprites appear. Any other value leaves the
                // prefab's collider and sprite alphas as they were.
                if (star == -1)
                {
                    go.GetComponentInChildren<BoxCollider>().enabled = false;
                    label.enabled = false;
                    locksp.alpha = 1;
                    sp1.alpha = 0;
                    sp2.alpha = 0;
                    sp3.alpha = 0;
                }
                else if (star == 0)
                {
                    label.enabled = true;
                    locksp.alpha = 0;
                    sp1.alpha = 0;
                    sp2.alpha = 0;
                    sp3.alpha = 0;
                }
                else if (star == 1)
                {
                    label.enabled = true;
                    locksp.alpha = 0;
                    sp1.alpha = 1;
                    sp2.alpha = 0;
                    sp3.alpha = 0;

                }
                else if (star == 2)
                {
                    label.enabled = true;
                    locksp.alpha = 0;
                    sp1.alpha = 1;
                    sp2.alpha = 1;
                    sp3.alpha = 0;
                }
                else if (star == 3)
                {
                    label.enabled = true;
                    locksp.alpha = 0;
                    sp1.alpha = 1;
                    sp2.alpha = 1;
                    sp3.alpha = 1;
                }

                // BossFlag 1 or 2 shows one of the two boss markers and 0 hides both; other values
                // keep the prefab defaults.
                if (item.BossFlag == 0)
                {
                    bosssp1.alpha = 0;
                    bosssp2.alpha = 0;
                }
                else if (item.BossFlag == 1)
                {
                    bosssp1.alpha = 1;
                    bosssp2.alpha = 0;
                }
                else if (item.BossFlag == 2)
                {
                    bosssp1.alpha = 0;
                    bosssp2.alpha = 1;
                }

            
        }


        // Destroy takes effect only at the end of the frame, so the layout is delayed until the
        // old buttons are gone.
        Invoke("Reposition", 0.01f);
    }

    private void ClearGrid()
    {
        foreach (Transform item in m_parent.transform)
        {
            // Only active children are removed, so an inactive child such as the template stays.
            if (item.gameObject.activeSelf)
            {
                Destroy(item.gameObject);
            }


        }

    }

    private void Reposition()
    {

        m_parent.GetComponent<UIGrid>().Reposition();
        // Also puts the scroll panel back to its fixed starting offset, undoing any earlier
        // scroll.
        m_panel.transform.localPosition = new Vector3(-12.83f, 0, 0);
        m_panel.clipOffset = new Vector3(0, -70);

    }


    public void Closed()
    {
        AudioManager.Instance.PlayEffects(this.gameObject, "bt");
        GoPt2();
        // Destruction waits 1 s so GoPt2's reversed slide tweens can play; the menu is shown just
        // before the window goes.
        Invoke("Des", 1);
      
    }

    private void Des()
    {
        UIMenu.Instance.Show();

        Object.Destroy(this.gameObject);
    }

}
