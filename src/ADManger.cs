/*
 * Routes ad requests through static calls. Banner and interstitial requests go to a Java SDK class
 * via CallSDK on Android only. A lazily created persistent instance holds the banner whose height
 * ADHight reports, and isShowDate checks the clock against showDate.
 */
using UnityEngine;

public class ADManger : MonoBehaviour {

	static string androidBanner = "";

	
	static string androidInterstitial = "";
	static string iosBanner = "";

	static string iosInterstitial = "";
	static System.DateTime showDate = new System.DateTime(2014,8,18);
	
	public void Init()
	{
	}

	/// <summary>
	/// Gets the ADHight.
	/// </summary>
	/// <value>The ADHight.</value>
	public	static int ADHight {
	
		get {
		
			if (inter.banner1 == null) {
				return 0;
			}
			
			if (!inter.banner1.IsOnScreen) {
				return 0;
			}
			
			// Scales the banner's pixel height to a 720-high reference using integer division; a
			// 100-pixel banner on a 1440-pixel screen gives 100*720/1440 = 50.
			int ret = inter.banner1.height * 720 / Screen.height;


			 // On iPhone screens other than 768 tall the result doubles, so that example reports
			 // 100.
			 if(Application.platform == RuntimePlatform.IPhonePlayer && Screen.height!=768)
				ret *= 2;
			return ret;
		}
	}


	public	static string getAdmobBannerId {

		get {
			return androidBanner;
		}

	
	}

	private bool IsInterstisialsAdReady;
	private GoogleMobileAdBanner banner1;
	
	private static ADManger _inter;
	public static ADManger inter {
		get {
			// First access builds a GameObject carrying this component and keeps it across scene
			// loads, so later calls reuse it.
			if (_inter == null) {
				GameObject go = new GameObject();
				go.AddComponent<ADManger>();
				
				DontDestroyOnLoad(go);
				
				_inter = go.GetComponent<ADManger>();
			}
			
			return _inter;
		}
	}
	void OnLevelWasLoaded()
	{
	}

	/// <summary>
	/// Calls a static method of the game's Java SDK class; the Java bridge exists only on Android.
	/// </summary>
	public static void CallSDK(string method)
	{
		// On other platforms the call is skipped.
		if (Application.platform == RuntimePlatform.Android)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.gamemenu.engine.SDK"))
			{
				jc.CallStatic(method);
			}
		}
	}
	
	/// <summary>
	/// Shows the interstitial.
	/// </summary>
	public static bool ShowInterstitial()
	{
		CallSDK("onShowInteristitial");
		
		// Returns true whatever the SDK does.
		return true;
	}

	
	public static void Hide()
	{
		CallSDK("onHideBanner");
	}
	public static void Show()
	{
		CallSDK("onShowBanner");
	}

	void  OnInterstisialsLoaded()
	{
		CallSDK("onShowInteristitial");
	}

	void  OnInterstisialsOpen()
	{
		IsInterstisialsAdReady = false;
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}
		
	}
	
	public static bool isShowDate{
		get{
			System.DateTime now = System.DateTime.Now;
			
			// Ads are allowed from showDate onward, including exactly at it.
			if( System.DateTime.Compare(showDate,now)<=0){			
				Debug.Log("Is Show AD Date.");
				return true;
			}
			
			return false;
		}
	}
	
}
