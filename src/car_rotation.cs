using UnityEngine;

/// <summary>
/// Spins the showcase car around world up.
/// </summary>
public class car_rotation : MonoBehaviour
{
    public float rotationSpeed = 50f;  // Rotation speed of the object

    /// <summary>
    /// Scaling by deltaTime makes rotationSpeed degrees per second, independent of frame rate.
    /// </summary>
    void Update()
    {

        // Rotate the object around the Y-axis
        gameObject.transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);

    }

}
