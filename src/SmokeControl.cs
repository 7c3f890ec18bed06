using UnityEngine;

/// <summary>
/// Smoke trail detached from a dead plane: it stops emitting and is removed once its particles
/// have faded.
/// </summary>
public class SmokeControl : MonoBehaviour
{
    public float m_fadetime = 3.0f;  //烟雾消散时间

    public void SetDestoy()
    {
        Destroy(this.gameObject, m_fadetime);
    }
}
