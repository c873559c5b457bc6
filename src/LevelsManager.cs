/*
 * Tracks race laps through a trigger collider: every object leaving it raises a position count,
 * and the player's first exit per lap (tag "Play") records that count and advances the lap. After
 * the last lap, position three or better raises the passed event, otherwise the failed event.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class LevelsManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static LevelsManager instance;


    public int TotalLaps;
    public int CurrentLap;

    public int Positions;
    public int MyPosition;

     
    
    bool playerExitCounts;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    // Use this for initialization
    void Start()
    {
        playerExitCounts = true;
        CurrentLap = 0;
        Positions = 0;
        MyPosition = 0;

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerExit(Collider other)
    {

        // Counted before the tag check, so every exit moves the count; two other exits and then
        // the player's give MyPosition 3.
        Positions++;

        print(other.gameObject.tag + "  : Entered Tag  ");



        if (other.gameObject.CompareTag("Play"))
        {
            if (playerExitCounts)
            {

                playerExitCounts = false;
                MyPosition = Positions;

                LapsManager();
            }
        }

    }
    public void LapsManager()
    {



        CurrentLap++;
        CheckStatus();




    }
    public void CheckStatus()
    {
        if (CurrentLap >= TotalLaps)
        {
            if (MyPosition <= 3)
            {
                _EventManager.OnLevelPassed.Invoke();
            }
            else
            {
                _EventManager.OnLevelFailed.Invoke();
            }
        }
        else
        {
            // Cleared on non-final laps so the next lap's order counts from zero and the player's
            // next exit counts again.
            playerExitCounts = true;
            Positions = 0;
            MyPosition = 0;
        }


    }
}
