// Stand-in for the Standard Assets image effect Vignetting: a camera post-effect, here only switched on and off (enabled).
using UnityEngine;

public class Vignetting : MonoBehaviour
{
}
