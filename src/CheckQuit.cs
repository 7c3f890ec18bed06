using UnityEngine;

public class CheckQuit : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
        CheckEscape();
	}

    /// <summary>
    /// 检测返回键
    /// </summary>
    void CheckEscape()
    {
        // On Android, Escape is the back key. Exiting is handed to the Java SDK class's static
        // onExit.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AndroidJavaClass cp = new AndroidJavaClass("com.gamemenu.engine.SDK");
            cp.CallStatic("onExit");
        }
    }
}
