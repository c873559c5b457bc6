/*
 * Runs a parking level on the player car. Start loads the level number and mode, sets how many
 * parking passes are needed, and schedules engine audio and a rotation lock. Trigger volumes
 * tagged Close, NOS and Coins award coins or reveal the boost button, and each exit from a Close
 * volume adds a point that can pass the level in mode 0. Hitting an object tagged Body costs a
 * point and fails the level, and ReviveButton clears the fail state and slides the game-over panel
 * away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ReverseParkCheck : MonoBehaviour
{

    public GameObject ScoreText;
    public GameObject CoinsText;

    bool PassLevel;
    bool FailLevel;
    int Mode;

    /// <summary>
    /// These are static, so they are shared by every instance and reachable without a reference;
    /// Start resets them at each level start.
    /// </summary>
    public static int Score;
    public static int Coins;
    public static int TargetScore;
    int LevelNo;

    public GameObject NosButton;
    GameObject NOS;

    private Rigidbody myCar;

    void Start()
    {
        FailLevel = true;
        Time.timeScale = 1;

        Coins = 0;
        LevelNo = _DataManager.Instance.CurrentLevelNo;
        // PlayerPrefs.GetInt returns 0 when the key is absent, which selects the mode where
        // reaching TargetScore passes the level.
        Mode = PlayerPrefs.GetInt("Mode");
        Score = 0;
        TargetScore = 0;
        myCar = gameObject.GetComponent<Rigidbody>();
        NosButton.SetActive(false);
        // Engine audio comes on 3 s after start, and the rotation lock runs after 6 s.
        Invoke("TurnOn", 3f);
        StartCoroutine("Lock");

        // Levels 0 to 8 need 2*LevelNo+3 passes (level 4 needs 11), and level 9 needs 25. Any
        // other number keeps TargetScore at 0, so in mode 0 the first Close exit already passes.
        switch (LevelNo)
        {
            case 0:
                TargetScore = 3;
                break;

            case 1:
                TargetScore = 5;
                break;

            case 2:
                TargetScore = 7;
                break;

            case 3:
                TargetScore = 9;
                break;

            case 4:
                TargetScore = 11;
                break;

            case 5:
                TargetScore = 13;
                break;

            case 6:
                TargetScore = 15;
                break;

            case 7:
                TargetScore = 17;
                break;

            case 8:
                TargetScore = 19;
                break;

            case 9:
                TargetScore = 25;
                break;

            default:
                Debug.Log("Exception");
                break;
        }

        NOS = GameObject.FindGameObjectWithTag("NOS");
    }

    IEnumerator Lock()
    {
        yield return new WaitForSeconds(6f);
        // Only the raw y component of the quaternion is zeroed. After that, rotation is frozen on
        // all three rigidbody axes, so physics no longer turns or tips the car.
        gameObject.transform.rotation = new Quaternion(gameObject.transform.rotation.x, 0f, gameObject.transform.rotation.z, gameObject.transform.rotation.w);

        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
    }

    void OnTriggerEnter(Collider col)
    {
        Debug.Log("Collision Happened With :" + col.gameObject.tag);
        // The three tag checks are independent ifs. Each entry into Close gives 100 coins, but the
        // score point is only counted on exit.
        if (col.tag == "Close")
        {
            ShowScore();
            _DataManager.Instance.Coins += 100;
        }
        if(col.tag == "NOS")
        {
            NosButton.SetActive(true);
            col.gameObject.SetActive(false);
        }
        if (col.tag == "Coins")
        {
            col.gameObject.SetActive(false);
            _DataManager.Instance.Coins += 10;
            ShowCoins();
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Close")
        {
            // A point is counted when the car leaves a Close volume; the clamp lifts a score left
            // negative by Body hits back to 0.
            Score++;
            Debug.Log("Trigger exit Score :" + Score);
            if (Score < 0)
            {
                Score = 0;
            }
            
            if (Mode ==0 && Score >= TargetScore)
            {
                LevelPass();
            }
        }
    }

    void OnCollisionEnter(Collision other)
    {

        Debug.Log("In Collision Enter");
        Debug.Log("Relative Velocity" + other.relativeVelocity);

        // The hit collider's object is hidden so that the same body cannot register another hit.
        if (other.gameObject.tag == "Body")
        {
            other.collider.gameObject.SetActive(false);
            Score--;
            ScoreText.SetActive(false);

            LevelFail();
        }

        else
        {
            Debug.Log("other tag is :" + other.gameObject.tag);
        }
    }
    void LevelPass()
    {
        
        Debug.Log("In Level Pass Function");

        _EventManager.OnLevelPassed();
        // Besides the 500 coins, driver input is stopped on the car controller and the main
        // camera's listener is muted.
        _DataManager.Instance.Coins += 500;
        gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
        GameObject.FindGameObjectWithTag("MainCamera").gameObject.GetComponent<AudioListener>().enabled = false;

        Debug.Log("Level unlock value"+_DataManager.Instance.LevelsUnlocked);
        
    }
    void LevelFail()
    {
        FailLevel = false;
        {
            Debug.Log("In Level Fail");
           
            // The listener is muted before the failed event is raised; ReviveButton re-enables it.
            GameObject.FindGameObjectWithTag("MainCamera").gameObject.GetComponent<AudioListener>().enabled = false;

            _EventManager.OnLevelFailed();
        }
    }


    public void ReviveButton()
    {
        Time.timeScale = 1;
        FailLevel = true;
        // After resetting the time scale and fail flag, the game-over panel is tweened to the away
        // position over 0.4 s without pixel snapping.
        _UIController.Instance.gameOver_panel.transform.DOMove(_UIController.Instance._sampleAwayPosition.position, 0.4f, false);
        GameObject.FindGameObjectWithTag("MainCamera").gameObject.GetComponent<AudioListener>().enabled = true;
    }

    void ShowScore()
    {
        ScoreText.SetActive(true);
        // Each call starts its own 2 s hide timer, so if the popup is shown again within 2 s, the
        // first call's timer hides it early.
        StartCoroutine("Fade");
    }

    void ShowCoins()
    {
        CoinsText.SetActive(true);
        StartCoroutine("Faded");
    }
    IEnumerator Fade()
    {
        // WaitForSeconds counts scaled time, so the popup stays up while Time.timeScale is 0.
        yield return new WaitForSeconds(2f);
        ScoreText.SetActive(false);
    }

    IEnumerator Faded()
    {
        yield return new WaitForSeconds(2f);
        CoinsText.SetActive(false);
    }

    public void TurnOn()
    {
        // Enables the audios component on this car; Start calls this through Invoke by name.
        gameObject.GetComponent<audios>().enabled = true;
    }
}
