// Stand-in for the RCC car controller package: plain fields that the scripts set; it drives nothing.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
    public float maxspeed;
}

public class RCC_Settings
{
    public static readonly RCC_Settings instance = new RCC_Settings();
    public bool useAccelerometerForSteering;
}

public class RCC_UIController : MonoBehaviour
{
    public bool pressing;
}
