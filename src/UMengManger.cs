/*
 * Lazily creates one analytics component that survives scene loads, and on Init starts the Umeng
 * analytics session with a key and channel chosen by platform.
 */
using UnityEngine;
using Umeng;

public class UMengManger : MonoBehaviour
{
    static UMengManger _inter;
    public static UMengManger inter
    {
        get
        {
            // The first access builds a new GameObject kept across scene loads, and later accesses
            // return that same instance.
            if (_inter == null)
            {
                GameObject go = new GameObject();
                go.AddComponent<UMengManger>();
                DontDestroyOnLoad(go);
                _inter = go.GetComponent<UMengManger>();

            }
            return _inter;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        string id=iosID;
        string platform = "App Store";
        // Android selects the Android key and channel; every other platform keeps the iOS pair.
        if (Application.platform == RuntimePlatform.Android)
        {
            id = androidID;
            platform = "Google Play";
        }
        Analytics.StartWithAppKeyAndChannelId(id, platform);
        Analytics.SetLogEnabled(true);      //开启日志
        GA.StartLevel("Start");
    }



    private string androidID = "YOUR_ANDROID_APP_KEY";
    private string iosID = "YOUR_IOS_APP_KEY";

    // Update is called once per frame
    void Update()
    {

    }
}
