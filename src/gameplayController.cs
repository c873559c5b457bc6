/*
 * Sets up and runs one race scene from the level and car numbers stored in _DataManager. Start
 * turns on the level's lights, track and level object, then the chosen car, which it places and
 * gives a top speed. It also collects the AI cars. After a short delay, MapActive starts a 3-2-1
 * countdown coroutine that hands control to the player and releases the AI cars. For levels 1 and
 * 3 it also starts a once-per-second countdown timer that raises the level-failed event when time
 * runs out. Other public methods are hooks for UI buttons: steering mode, nitro blur, gas, damage
 * fill and the objective panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;
public class gameplayController : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake so other scripts can reach this controller without a scene
    /// search.
    /// </summary>
    public static gameplayController instance;
    /// <summary>
    /// Indexed by level number; ManageLevels keeps only Levels[SelectedLevel] active.
    /// </summary>
    public GameObject[] Levels;
    /// <summary>
    /// Indexed by car number; ManageCars keeps only Cars[CarPref] active.
    /// </summary>
    public GameObject[] Cars;
    /// <summary>
    /// Spawn points indexed by level number, read by SpawnPosition.
    /// </summary>
    public GameObject[] LevelPositions;
    public GameObject[] Env;
    public Material[] DTime;
    public GameObject[] EnvironmentPosition;
    public GameObject[] OnewayTraffic;
    public GameObject[] TwowayTraffic;
    public Text CoinsUI, ScoreAchieved, SpeedText;
    public GameObject timePannel;
    public GameObject TimeFillImageParent;
    public GameObject[] DirectionalLights;
    public GameObject[] Tracks;


    public int SelectedLevel;
    public int CarPref;
    int Mode, Environment, DayTime, Traffic;
    public GameObject SelectedCar;
    [SerializeField]
    public GameObject ControlsMode;
    public Button MainCamera;
    public Transform DefaultPosition;
    public GameObject RainEffect, SnowEffect;
    public Image TimeFillImage, DamageImage, NOSImage;
    public AICars[] AiArray;
    public Text CountingText;
    public Button NosButton, GasButton;
    public Toggle Controller;
    /// <summary>
    /// Countdown length in seconds, split into minutes and seconds by StartTimer; being static, the
    /// value lasts across scene loads.
    /// </summary>
    public static int levelTimer;
    Text _timerText;
    /// <summary>
    /// Lazily fetches the timer label from the main UI panel the first time it is read while the
    /// cached field is null, then reuses the cached reference.
    /// </summary>
    Text TimerText {get {
        if (_timerText.IsNull())
        {
            _timerText = _UIController.Instance.mainUI_panel.Timer_Text;
        }
        return _timerText;}}
    public int minutes, seconds;
    Text timer_Text;
    private void Awake()
    {//To make gameplay contoller available as  singleton
        // Only the first controller to wake becomes the instance; a later one leaves it unchanged
        // but is not destroyed.
        if (instance == null)
        {
            instance = this;
        }
    }
        // Start is called before the first frame update
    void Start()
    {
        print("Destroy load value" + _DataManager.Instance.loadNo);
        
        Debug.Log("gameplay controller start called");
        SelectedLevel = _DataManager.Instance.CurrentLevelNo;

        Debug.Log("Selected Level" + _DataManager.Instance.CurrentLevelNo);
        // Level bands pick the light and track: up to 4 uses index 0, 5 to 9 uses index 1, 10 and
        // above uses index 2. For example, level 7 turns on DirectionalLights[1] and Tracks[1].
        if (SelectedLevel <= 4)
        {
            DirectionalLights[0].SetActive(true);
            Tracks[0].SetActive(true);
            Tracks[1].SetActive(false);
            Tracks[2].SetActive(false);
        }
        if (SelectedLevel > 4 && SelectedLevel <= 9)
        {
            DirectionalLights[1].SetActive(true);
            Tracks[0].SetActive(false);
            Tracks[1].SetActive(true);
            Tracks[2].SetActive(false);
        }
        if (SelectedLevel > 9)
        {
            DirectionalLights[2].SetActive(true);
            Tracks[0].SetActive(false);
            Tracks[1].SetActive(false);
            Tracks[2].SetActive(true);
        }
        CarPref = _DataManager.Instance.CurrentCarNo;
        Debug.Log("Car pref : " + _DataManager.Instance.CurrentCarNo);

        Traffic = PlayerPrefs.GetInt("Traffic");
        // Levels are activated before cars because ManageCars places the car at the spawn point of
        // SelectedLevel.
        ManageLevels();
        ManageCars();
        // Runs after the level and car are switched on, because FindObjectsOfType returns only
        // active objects, so AI cars in disabled levels are left out.
        AiArray = FindObjectsOfType(typeof(AICars)) as AICars[];
        // The countdown starts 0.55 seconds after Start, through MapActive.
        Invoke("MapActive", 0.55f);
        if (SelectedLevel > 14)
        {
            SelectedLevel = 0;
        }
    }

    public void TiltControls()
    {
        RCC_Settings.instance.useAccelerometerForSteering = true;
    }

    public void ArrowControls()
    {
        RCC_Settings.instance.useAccelerometerForSteering = false;
    }
    public void NosAvtive()
    {
        // Finds the MotionBlur component in the scene and turns it on, then fires the nitro
        // button's own click handlers.
        FindObjectOfType<MotionBlur>().enabled = true;
        NosButton.onClick.Invoke();
    }

    public void NosDeactive()
    {
        FindObjectOfType<MotionBlur>().enabled = false;
    }
    /// <summary>
    /// Runs once per car slot: the slot matching CarPref is activated, placed and given its speed,
    /// and every other slot is deactivated.
    /// </summary>
    void ManageCars()
    {
        for (int i = 0; i < Cars.Length; i++)
        {
            if (i == CarPref)
            {
                Cars[i].SetActive(true);
                Debug.Log("Car Activate =" + i);
                SelectedCar = Cars[i];
                SpawnPosition();
                // First sets top speed to the saved Total_Speed; SetSpeed may then raise it to the
                // car's minimum.
                SelectedCar.GetComponent<RCC_CarControllerV3>().maxspeed = _DataManager.Instance.Total_Speed;
                SetSpeed();
            }
            else
            {
                Cars[i].gameObject.SetActive(false);
                Debug.Log("Car Deactivated =" + i);
            }
        }
    }

    void ManageLevels()
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            if (i == SelectedLevel)
            {

                Levels[i].SetActive(true);

            }
            else
            {
                Levels[i].SetActive(false);
            }
        }
    }

    void EnvironmentSelection()
    {
        Debug.Log("In environment Selection");
        // Shows only the environment whose index equals Environment and moves the car to the
        // matching EnvironmentPosition.
        for (int i = 0; i < Env.Length; i++)
        {
            if (i == Environment)
            {
                Debug.Log("In environment Selection if parrt" + i);
                Env[i].SetActive(true);
                SelectedCar.transform.position = EnvironmentPosition[i].transform.position;
                SelectedCar.transform.rotation = EnvironmentPosition[i].transform.rotation;
            }
            else
            {
                Debug.Log("In environment Selection else parrt" + i);
                Env[i].SetActive(false);
            }
        }
    }

    void timeModeSelection()
    {
        // Uses DTime[DayTime] as the skybox; every other index only logs.
        for (int i = 0; i < DTime.Length; i++)
        {
            if (i == DayTime)
            {
                RenderSettings.skybox = DTime[i];
            }
            else
            {
                Debug.Log("Nothing Selected");
            }
        }
    }

    void trafficSelection()
    {
        // In mode 1, a Traffic value of 1 turns off all one-way traffic objects and any other
        // value turns off all two-way ones. Outside mode 1, two-way traffic is always turned off.
        if (Mode == 1)
        {
            if (Traffic == 1)
            {
                for (int i = 0; i < OnewayTraffic.Length; i++)
                {
                    OnewayTraffic[i].gameObject.SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < TwowayTraffic.Length; i++)
                {
                    TwowayTraffic[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < TwowayTraffic.Length; i++)
            {
                TwowayTraffic[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called once a second through InvokeRepeating. Each call takes one second off the clock,
    /// borrowing a minute when the seconds drop below zero.
    /// </summary>
    void Timer()
    {

        if (minutes >= 0 && seconds >= 0)
        {
            seconds--;
            if (seconds < 0)
            {
                minutes--;
                seconds = 59;
            }
            // Under 20 seconds in the last minute, the label turns red and the panel pulses on
            // each tick. Exactly 20 seconds matches neither test, so the color stays as it was.
            if (minutes <= 0 && seconds < 20)
            {
                TimerText.color = Color.red;
                timePannel.transform.DOPunchScale(new Vector3(TimerText.transform.localScale.x + 0.02f, TimerText.transform.localScale.y + 0.02f), 0.3f, 1, 0.2f);
            }
            if (minutes <= 0 && seconds > 20)
            {
                TimerText.color = Color.white;
            }
            // Tracing 00:00: seconds goes to -1, minutes to -1 and seconds to 59. The label is not
            // redrawn, so it still shows 00:00. On the next tick the outer test fails and the
            // level is failed.
            if (minutes >= 0)
            {
                TimerText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
            }
           


        }
        else
        {
            Debug.Log("Level Failed");
             // Stops the repeating call so the failure event is raised only once.
             CancelInvoke("Timer");
             _EventManager.OnLevelFailed.Invoke();
        }
    }
    public void StartTimer()
    {
        _UIController.Instance.mainUI_panel.LevelText.text = gameObject.name;
        // Example: a levelTimer of 30 gives 0 minutes and 30 seconds, shown as 00:30.
        minutes = levelTimer / 60;
        seconds = levelTimer % 60;
        TimerText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
        // A zero delay runs the first Timer tick at once, so the display drops to 00:29 right
        // after it is set.
        InvokeRepeating("Timer", 0, 1);
    }
    void MapActive()
    {
        print("In map active");
        // Clicks the camera button before the countdown; ChangeCamera clicks it again when the
        // countdown ends.
        MainCamera.onClick.Invoke();
        StartCoroutine("StartCounting");
    }
    void ChangeCamera()
    {
        MainCamera.onClick.Invoke();
        print("cAMERAcLICKED");
    }
    /// <summary>
    /// Shows 3, 2 and 1, each for three seconds, so the car stays locked for about nine seconds.
    /// Then it enables player control, switches the camera and calls threetwo on each AI car found
    /// in Start.
    /// </summary>
    IEnumerator StartCounting()
    {
        CountingText.gameObject.SetActive(true);
        CountingText.text = 3.ToString();
        _SoundManager.Instance.ToonToon();
        yield return new WaitForSeconds(3);
        CountingText.text = 2.ToString();
        _SoundManager.Instance.ToonToon();
        yield return new WaitForSeconds(3);
        CountingText.text = 1.ToString();
        _SoundManager.Instance.ToonToon();
        yield return new WaitForSeconds(3);
        _SoundManager.Instance.GoZooom();
        CountingText.gameObject.SetActive(false);
        SelectedCar.GetComponent<RCC_CarControllerV3>().canControl = true;
        ChangeCamera();
        foreach (AICars item in AiArray)
        {
            item.threetwo();
        }
        // Only current levels 1 and 3 get a timer: 30 seconds, with the time panel shown.
        if (_DataManager.Instance.CurrentLevelNo == 1 || _DataManager.Instance.CurrentLevelNo == 3)
        {
            levelTimer = 30;
            StartTimer();
            timePannel.SetActive(true);
        }
    }
    
    void Update()
    {

      
    }

    /// <summary>
    /// Every case from 0 to 14 moves and turns the car to LevelPositions[SelectedLevel]. A level
    /// outside that range leaves the car where it already stands.
    /// </summary>
    void SpawnPosition()
    {
        Debug.Log("In spawn position");
        switch (SelectedLevel)
        {
            case 0:
                Debug.Log("Case 0");
                SelectedCar.transform.position = LevelPositions[SelectedLevel].transform.position;
                SelectedCar.transform.rotation = LevelPositions[SelectedLevel].transform.rotation;
                break;
            case 1:
                Debug.Log("Case 1");
                SelectedCar.transform.position = LevelPositions[SelectedLevel].transform.position;
                SelectedCar.transform.rotation = LevelPositions[SelectedLevel].transform.rotation;
                break;
            case 2:
                Debug.Log("Case 2");
                SelectedCar.transform.position = LevelPositions[SelectedLevel].transform.position;
                SelectedCar.transform.rotation = LevelPositions[SelectedLevel].transform.rotation;
                break;
            case 3:
                Debug.Log("Case 3");
                SelectedCar.transform.position = LevelPositions[SelectedLevel].transform.position;
                SelectedCar.transform.rotation = LevelPositions[SelectedLevel].transform.rotation;
                break;
            case 4:
                Debug.Log("Case 4");
                SelectedCar.transform.position = LevelPositions[SelectedLevel].transform.position;
                SelectedCar.transform.rotation = LevelPositions[SelectedLevel].transform.rotation;
                break;
            case 5:
                Debug.Log("Case 5");
                SelectedCar.transform.position = LevelPositions[SelectedLevel].transform.position;
                SelectedCar.transform.rotation = LevelPositions[SelectedLevel].transform.rotation;
                break;
            case 6:
                Debug.Log("Case 6");
                SelectedCar.transform.position = LevelPositions[SelectedLevel].transform.position;
                SelectedCar.transform.rotation = LevelPositions[SelectedLevel].transform.rotation;
                break;
            case 7:
                Debug.Log("Case 7");
                SelectedCar.transform.position = LevelPositions[SelectedLevel].transform.position;
                SelectedCar.transform.rotation = LevelPositions[SelectedLevel].transform.rotation;
                break;
            case 8:
                Debug.Log("Case 8");
                SelectedCar.transform.position = LevelPositions[SelectedLevel].transform.position;
                SelectedCar.transform.rotation = LevelPositions[SelectedLevel].transform.rotation;
                break;
            case 9:
                Debug.Log("Case 9");
                SelectedCar.transform.position = LevelPositions[SelectedLevel].transform.position;
                SelectedCar.transform.rotation = LevelPositions[SelectedLevel].transform.rotation;
                break;
            case 10:
                Debug.Log("Case 9");
                SelectedCar.transform.position = LevelPositions[SelectedLevel].transform.position;
                SelectedCar.transform.rotation = LevelPositions[SelectedLevel].transform.rotation;
                break;
            case 11:
                Debug.Log("Case 9");
                SelectedCar.transform.position = LevelPositions[SelectedLevel].transform.position;
                SelectedCar.transform.rotation = LevelPositions[SelectedLevel].transform.rotation;
                break;
            case 12:
                Debug.Log("Case 9");
                SelectedCar.transform.position = LevelPositions[SelectedLevel].transform.position;
                SelectedCar.transform.rotation = LevelPositions[SelectedLevel].transform.rotation;
                break;
            case 13:
                Debug.Log("Case 9");
                SelectedCar.transform.position = LevelPositions[SelectedLevel].transform.position;
                SelectedCar.transform.rotation = LevelPositions[SelectedLevel].transform.rotation;
                break;
            case 14:
                Debug.Log("Case 9");
                SelectedCar.transform.position = LevelPositions[SelectedLevel].transform.position;
                SelectedCar.transform.rotation = LevelPositions[SelectedLevel].transform.rotation;
                break;
        }
    }

    public void ObjectivePannelCheck()
    {
       
        // Sets time back to normal speed and sets the data manager's loadNo to 1.
        Time.timeScale = 1;
        _DataManager.Instance.loadNo = 1;
    }
    public void DamageCar()
    {
        // Each hit adds a fifth to the damage bar. Unity clamps fillAmount to the range 0 to 1, so
        // five hits fill it.
        DamageImage.fillAmount += 0.2f;
    }

    public void GasOn()
    {
        // Marks the gas button's RCC_UIController as pressed, as if the player were holding it.
        GasButton.GetComponent<RCC_UIController>().pressing = true;
    }
    public void GasOff()
    {
        GasButton.GetComponent<RCC_UIController>().pressing = false;
    }

    /// <summary>
    /// Gives each car number 0 to 7 a minimum top speed. If the saved Total_Speed is below that
    /// minimum, the car's maxspeed is raised to it. For example, car 3 with Total_Speed 140 gets
    /// maxspeed 153. Car numbers outside 0 to 7 keep Total_Speed.
    /// </summary>
    public void SetSpeed()
    {
        switch (_DataManager.Instance.CurrentCarNo)
        {
            case 0:
                if(_DataManager.Instance.Total_Speed< 120)
                {SelectedCar.GetComponent<RCC_CarControllerV3>().maxspeed = 120;}
                break;
            case 1:
                if(_DataManager.Instance.Total_Speed < 131)
                {SelectedCar.GetComponent<RCC_CarControllerV3>().maxspeed = 131;}                
                break;
            case 2:
                if (_DataManager.Instance.Total_Speed < 139)
                { SelectedCar.GetComponent<RCC_CarControllerV3>().maxspeed = 139; }
                break;
            case 3:
                if (_DataManager.Instance.Total_Speed < 153)
                { SelectedCar.GetComponent<RCC_CarControllerV3>().maxspeed = 153; }
                break;
            case 4:
                if (_DataManager.Instance.Total_Speed < 164)
                { SelectedCar.GetComponent<RCC_CarControllerV3>().maxspeed = 164; }
                break;
            case 5:
                if (_DataManager.Instance.Total_Speed < 177)
                { SelectedCar.GetComponent<RCC_CarControllerV3>().maxspeed = 177; }
                break;
            case 6:
                if (_DataManager.Instance.Total_Speed < 180)
                { SelectedCar.GetComponent<RCC_CarControllerV3>().maxspeed = 180; }
                break;
            case 7:
                if (_DataManager.Instance.Total_Speed < 189)
                { SelectedCar.GetComponent<RCC_CarControllerV3>().maxspeed = 189; }
                break;
        }
        // Afterwards the stored Total_Speed is raised to at least 120. The maxspeed already set
        // above is not changed by this.
        if (_DataManager.Instance.Total_Speed < 120)
        {
            _DataManager.Instance.Total_Speed = 120;
        }
    }
}
