/*
 * Finds the player object at Start. CheckShow then sends the stain message once, when this object
 * is in front of the main camera and within mDistance of the player.
 */
using UnityEngine;

public class CheckStain : MonoBehaviour {
    GameObject mPlayer;
    /// <summary>
    /// Latches true after the first send, so CheckShow never sends twice.
    /// </summary>
    bool bShow = false;
    float mDistance = 50f;   
    
    // Use this for initialization
	void Start () 
    {
        mPlayer = GameObject.Find("MoveParent/WW2");
	}
	
	// Update is called once per frame
	void Update () 
    {

    }

    //检测是否可以显示
    void CheckShow()
    {
        if (!bShow && mPlayer!=null)
        {
            if (Camera.main.WorldToScreenPoint(transform.position).z > 0
                && Vector3.Distance(transform.position, mPlayer.transform.position) < mDistance) 
            {
                bShow = true;
                SendStainMessage();
            }
        }
    }

    //发送油渍信息
    void SendStainMessage()
    { 
        
    }
}
