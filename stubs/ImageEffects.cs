// Stand-in for the standard assets' image effects: a plain component that can be enabled and disabled; it draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : MonoBehaviour { }
}
