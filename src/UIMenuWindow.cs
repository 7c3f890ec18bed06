/*
 * Drives the main menu scene. On start it resets the main camera, plays menu audio, starts the
 * camera path and puts the saved ship model under a new plane holder. Repeating invokes and
 * FixedUpdate shake the camera and pull it back toward a rest rotation. Each button plays a click
 * effect and, after a short delay, opens another window or scene. Opening the shop, the options or
 * level select destroys this window, and the window's pending invokes stop with it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMenuWindow : MonoBehaviour
{

    private MainCameraMove m_cameramove;
    List<GameObject> m_planeList = new List<GameObject>();

    public GameObject m_fiveplane;
    public TweenPosition m_pt;
    public TweenPosition m_o1;
    public TweenPosition m_o2;

    // Use this for initialization
    void Start()
    {
		Camera.main.GetComponent<CameraRotatePlane>().m_Target=null;

		Camera.main.transform.localPosition=new Vector3(16,47,0);
        AudioManager.Instance.PlayMusic("menu");
        AudioManager.Instance.PlayEffects(gameObject, "huaguo");

        m_cameramove = GameObject.Find("MoveParent").GetComponent<MainCameraMove>();
        // A holder left from an earlier menu visit is removed before a new one is made, so ships
        // do not end up under two holders. Destroy takes effect at the end of the frame.
        GameObject oldfiveplane = GameObject.Find("FivePlane(Clone)");
        if (oldfiveplane)
        {
            Destroy(oldfiveplane);
        }
        m_fiveplane = AssetManager.Instantiate("Prefab/UI/FivePlane");
		m_cameramove.StartToMoveP(1);

        InitShipList();

        Camera.main.fieldOfView = 100;

       
            // Lerp(100, 20, 0.5) is 60. So from 0.01 s on, every 0.02 s, this sets the field of
            // view to 60, replacing the 100 set just above.
            InvokeRepeating("ChangeCameraField", 0.01f, 0.02f);
        // From 3 s on, every 0.1 s, the camera angles move 10% of the way toward a fixed rest
        // rotation. This counters the random jitter that FixedUpdate adds.
        InvokeRepeating("RockBack", 3.0f, 0.1f);
    }
    private void FixedUpdate()
    {
        CameraRock();
    }


    void  ClearPlaneList()
    {
        // Only active children are destroyed; inactive children of the holder stay.
        foreach (Transform pl in m_fiveplane.transform)
        {
            if (pl.gameObject.activeSelf)
            {
				Destroy(pl.gameObject);
            }
        }
    }

    void InitShipList()
    {
        ClearPlaneList();
        Dictionary<int, DB_Plane> list = UIShopData.GetAllPlane();

        int index = 0;

        // The Wizard scene always uses plane key 999. Other scenes use the saved BattleShip
        // choice, which reads as 0 if it was never saved. A key missing from the dictionary makes
        // the indexer throw KeyNotFoundException.
        if(Application.loadedLevelName=="Wizard")
        {
            index = 999;
        }
        else
        {
            index = PlayerPrefs.GetInt("BattleShip");
        }
        
        DB_Plane p = list[index];
        InitShipPosition(1, p.AssetPath, "3");
    }

    void InitShipPosition(int index, string path, string name)
    {
        //创建第五个飞机
        GameObject five = AssetManager.Instantiate(path);
        five.name = index.ToString();
        m_planeList.Add(five);
        five.transform.parent = m_fiveplane.transform;

        // The slot index picks a preset position and a rotate offset for the fly component. An
        // index outside -1..3 gets neither a position nor a fly component.
        switch (index)
        {
            case 1:
                five.transform.localPosition = new Vector3(-21.1f, -8.689941f, 52.5f);
                PlaneFlyAndRotate p = five.AddComponent<PlaneFlyAndRotate>();
                p.InitRotate(new Vector3(0, 0, 0));
                break;
            case 0:
                five.transform.localPosition = new Vector3(27.8f, 3.112793f, 93.91916f);
                PlaneFlyAndRotate p2 = five.AddComponent<PlaneFlyAndRotate>();
                p2.InitRotate(new Vector3(-1, 0, -1));
                break;
            case -1:
                five.transform.localPosition = new Vector3(70.06f, 24.78198f, 142.6352f);
                PlaneFlyAndRotate p3 = five.AddComponent<PlaneFlyAndRotate>();
                p3.InitRotate(new Vector3(-2, 0, -1));
                break;
            case 2: 
                five.transform.localPosition = new Vector3(-94.3f, 1.802002f, 53.87123f);
                PlaneFlyAndRotate p4 = five.AddComponent<PlaneFlyAndRotate>();
                p4.InitRotate(new Vector3(1, 0, 0));
                break;
            case 3:
                five.transform.localPosition = new Vector3(-192f, 17.68262f, 48.07118f);
                PlaneFlyAndRotate p5 = five.AddComponent<PlaneFlyAndRotate>();
                p5.InitRotate(new Vector3(2, 0, 0));
                break;
        }
        // The same tilt is applied to every slot, after its position is set.
        five.transform.localEulerAngles = new Vector3(8.991153f, 279.1459f, 30.21949f);
    }

    public void OpenShop()
    {
        AudioManager.Instance.PlayEffects(gameObject, "bt");

        // The 0.5 s delay lets the click sound start before ShowShop destroys this window.
        Invoke("ShowShop", 0.5f);
    }

    public void QuitGame()
    {
        AudioManager.Instance.PlayEffects(gameObject, "bt");
        m_o1.Play(true);
        m_o2.Play(true);

        Application.Quit();
    }

    void ShowShop()
    {
        m_cameramove.StopAllP();
        UIShop.Instance.Show();
        ClearPlaneList();
        Closed();
    }

    void ShowOption()
    {
        UIOption.Instance.Show();
        Closed();
    }

    public void OpenOption()
    {
        AudioManager.Instance.PlayEffects(gameObject, "bt");

        Invoke("ShowOption", 0.5f);
    }



    void StartRotateFly()
    {
        foreach (GameObject obj in m_planeList)
        {
            PlaneFlyAndRotate p = obj.GetComponent<PlaneFlyAndRotate>();
            p.StartFly();
        }
    }

    void ChangeCameraField()
    {
        Camera.main.fieldOfView = Mathf.Lerp(100, 20, 0.5f);
    }

    void CameraRock()
    {
        Camera.main.transform.localEulerAngles += new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0);
    }

    void CameraBigRock()
    {
        Camera.main.transform.localEulerAngles += new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0);
    }

    void RockBack()
    {
        Camera.main.transform.localEulerAngles = Vector3.Lerp(Camera.main.transform.localEulerAngles, new Vector3(348.286f, 327.1f, 0.7477266f), 0.1f);
    }

    public void OpenLevel()
    {
        m_cameramove.StopAllP();

        // Strong shaking runs every 0.02 s until StopRock cancels it at 1 s. At that same moment
        // ShowLevel opens level select and destroys this window.
        InvokeRepeating("CameraBigRock", 0.01f, 0.02f);

        Invoke("StopRock", 1);
        StartRotateFly();

        AudioManager.Instance.PlayEffects(gameObject, "huaguo");
        Invoke("ShowLevel", 1.0f);
        
    }

    void StopRock()
    {
        CancelInvoke("CameraBigRock");
    }

    void ShowLevel()
    {
        
        UILevel.Instance.Show();
        Closed();
    }

    void ShowThis()
    {
    }

    public void OpenHelpWindow()
    {
        UIHelp.Instance.Show();
    }
    public void Show()
    {
        Invoke("ShowThis", 1f);
    }

    public void Closed()
    {
       Destroy(gameObject);
    }

    public void OpendGuideMenu()
    {
        AudioManager.Instance.PlayEffects(gameObject, "bt");
        // Plays the tween in reverse, then loads the guide scene 0.5 s later.
        m_pt.Play(false);
        Invoke("OpenGuide", 0.5f);
    }

    void OpenGuide()
    {
        Application.LoadLevel("guide");
    }
}
