using UnityEngine;

/// <summary>
/// The player car's sound. It starts disabled, so Start runs only when ReverseParkCheck.TurnOn
/// enables it.
/// </summary>
public class audios : MonoBehaviour
{
    void Start()
    {
        GetComponent<AudioSource>().Play();
    }
}
