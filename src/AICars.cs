using UnityEngine;

/// <summary>
/// A rival car; it waits for the countdown like the player's car.
/// </summary>
public class AICars : MonoBehaviour
{
    /// <summary>
    /// Called by gameplayController when the countdown ends; gives the car controller control.
    /// </summary>
    public void threetwo()
    {
        GetComponent<RCC_CarControllerV3>().canControl = true;
    }
}
