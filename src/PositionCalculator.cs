using UnityEngine;

public class PositionCalculator : MonoBehaviour
{
    public static PositionCalculator instance;
    public string[] CarPositions;
    public int Counter, Player;

    void Awake()
    {
        // The first instance stays shared; later ones never replace it.
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start()
    {
        Counter = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnTriggerExit(Collider other)
    {
        print(other.transform.parent.gameObject.name + "  entered checkpoint trigger");
        if (other.transform.parent.gameObject.name == "Colliders")
        {
            // Records the car that holds the "Colliders" object. Counter points at the next free
            // slot, so the array's length caps how many exits are recorded.
            CarPositions[Counter] = other.transform.parent.parent.gameObject.name;
            Counter += 1;
        }
       
    }
}
