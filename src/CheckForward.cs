using UnityEngine;

public class CheckForward : MonoBehaviour
{
    /// <summary>
    /// 控制角色的脚本
    /// </summary>
    [HideInInspector]
    public EnemyAi _enemy_ai;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {

    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {

    }

    void OnTriggerEnter(Collider collider)
    {
        // The name check runs first, so the player plane triggers avoidance even if it also has
        // the Scene tag.
        if (collider.name == "WW2")
        {
            _enemy_ai.NeedAvoid();
        }
        else if (collider.tag == "Scene")
        {
            _enemy_ai.SeteEludeFly();
        }
    }
}
