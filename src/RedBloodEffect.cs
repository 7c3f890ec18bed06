using UnityEngine;

/// <summary>
/// Red screen overlay on damage. UIPlayWindow only declares it; RandomRedScreen does the work.
/// </summary>
public class RedBloodEffect : MonoBehaviour
{
}
