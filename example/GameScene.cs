// Plays Unity's part for the gameplay scene: lays it out as the scene file would (plain objects, no art), runs the
// stand-in's frame loop, and passes on the physics contacts and screen presses, read as commands.
using System;
using System.Globalization;
using System.Linq;
using static System.FormattableString;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class GameScene
{
    public gameplayController Controller;
    public GameObject[] Levels, Spawns, Lights, Tracks, Cars;
    public RCC_CarControllerV3[] Rivals;
    public Text Countdown, TimerText, LevelText;
    public Text[] Results;
    public GameObject TimePanel, GameOver, LevelComplete, Showcase;
    public Transform OnScreen, Away;
    public Image Damage;
    public Button Nos, Gas;
    public AudioListener Listener;
    public MotionBlur Blur;
    public CanvasGroup CompleteFade;
    public LevelsManager FinishLine;
    public PositionCalculator Checkpoint;
    public int ViewSwitches, NosFired;
    Collider playerCollider;

    public GameObject Car => Controller.SelectedCar;

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent);
        return made;
    }

    static T Make<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>LEVEL and CAR are what the menu stores in _DataManager, MODE its PlayerPrefs "Mode" (0 parking, 1 race).</summary>
    public static GameScene Load(int level, int car, int mode)
    {
        GameLoop.Clear();
        var s = new GameScene();
        var data = Make<_DataManager>("DataManager");
        data.CurrentLevelNo = level;
        data.CurrentCarNo = car;
        PlayerPrefs.SetInt("Mode", mode);

        var sound = Make<_SoundManager>("SoundManager");
        sound.gameObject.AddComponent<AudioSource>();
        sound.toonToonClip = new AudioClip { name = "ToonToon" };
        sound.goZooomClip = new AudioClip { name = "GoZooom" };

        var camera = Make("Main Camera", null, "MainCamera");
        s.Listener = camera.AddComponent<AudioListener>();
        s.Blur = camera.AddComponent<MotionBlur>();
        s.Blur.enabled = false;

        s.Countdown = Make<Text>("CountingText");
        s.Countdown.gameObject.SetActive(false);
        s.TimePanel = Make("TimePanel");
        s.TimePanel.SetActive(false);
        s.TimerText = Make<Text>("TimerText", s.TimePanel.transform);
        s.LevelText = Make<Text>("LevelText");
        s.Damage = Make<Image>("DamageImage");
        s.Damage.fillAmount = 0;
        s.Nos = Make<Button>("NosButton");
        s.Nos.onClick.AddListener(() => { s.NosFired++; Debug.Log("NOS fired"); });
        s.Gas = Make<Button>("GasButton");
        s.Gas.gameObject.AddComponent<RCC_UIController>();
        var cameraButton = Make<Button>("CameraButton");
        cameraButton.onClick.AddListener(() => { s.ViewSwitches++; Debug.Log("Camera view switched"); });

        var ui = Make<_UIController>("UIController");
        ui.mainUI_panel = new _UIController.MainUIPanel { LevelText = s.LevelText, Timer_Text = s.TimerText };
        ui._sampleOnScreenPosition = s.OnScreen = Make("OnScreenPosition").transform;
        ui._sampleAwayPosition = s.Away = Make("AwayPosition").transform;
        s.Away.position = new Vector3(0, 2000, 0);
        ui.gameOver_panel = s.GameOver = Make("GameOverPanel");
        s.GameOver.transform.position = s.Away.position;
        ui.levelComplete_panel = s.LevelComplete = Make("LevelCompletePanel");
        s.CompleteFade = s.LevelComplete.AddComponent<CanvasGroup>();
        s.CompleteFade.alpha = 0;
        var fade = s.LevelComplete.AddComponent<TransitionAlpha>();
        fade.from = 0;
        fade.to = 1;
        var results = s.LevelComplete.AddComponent<ScoreUpdate>();
        s.Results = new[] { "RaceComplete", "SafeDriving", "TimeBonus", "EventPrize", "TotalPrize" }
            .Select(name => Make<Text>(name, s.LevelComplete.transform)).ToArray();
        results.RaceComplete = s.Results[0];
        results.SafeDriving = s.Results[1];
        results.TimeBonus = s.Results[2];
        results.EventPrize = s.Results[3];
        results.TotalPrize = s.Results[4];
        s.Showcase = Make<car_rotation>("ShowcaseCar", s.LevelComplete.transform).gameObject;
        s.LevelComplete.SetActive(false);

        var finish = Make("FinishLine");
        s.FinishLine = finish.AddComponent<LevelsManager>();
        s.FinishLine.TotalLaps = 1;
        s.Checkpoint = finish.AddComponent<PositionCalculator>();
        s.Checkpoint.CarPositions = new string[4];

        s.Levels = Enumerable.Range(0, 15).Select(i => Make("Level " + i)).ToArray();
        s.Spawns = s.Levels.Select((level, i) => Make("Spawn " + i, level.transform)).ToArray();
        for (var i = 0; i < 15; i++) s.Spawns[i].transform.position = new Vector3(100 * i, 0, 0);
        s.Rivals = s.Levels.Select(level => Make<AICars>("Rival", level.transform).gameObject.AddComponent<RCC_CarControllerV3>()).ToArray();
        s.Lights = Enumerable.Range(0, 3).Select(i => Make("Directional Light " + i)).ToArray();
        foreach (var light in s.Lights) light.SetActive(false);
        s.Tracks = Enumerable.Range(0, 3).Select(i => Make("Track " + i)).ToArray();
        var colliders = new Collider[8];
        s.Cars = Enumerable.Range(0, 8).Select(i => MakeCar(i, s.Nos.gameObject, out colliders[i])).ToArray();
        s.playerCollider = colliders[car];

        var gameplay = s.Controller = Make<gameplayController>("Gameplay");
        gameplay.Levels = s.Levels;
        gameplay.LevelPositions = s.Spawns;
        gameplay.DirectionalLights = s.Lights;
        gameplay.Tracks = s.Tracks;
        gameplay.Cars = s.Cars;
        gameplay.MainCamera = cameraButton;
        gameplay.CountingText = s.Countdown;
        gameplay.NosButton = s.Nos;
        gameplay.GasButton = s.Gas;
        gameplay.DamageImage = s.Damage;
        gameplay.timePannel = s.TimePanel;
        GameLoop.Step();
        return s;
    }

    static GameObject MakeCar(int number, GameObject nosButton, out Collider collider)
    {
        var car = Make("Car " + number);
        var check = car.AddComponent<ReverseParkCheck>();
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<Rigidbody>();
        car.AddComponent<audios>().enabled = false;
        car.AddComponent<AudioSource>().clip = new AudioClip { name = "Engine" };
        check.ScoreText = Make("ScoreText", car.transform);
        check.CoinsText = Make("CoinsText", car.transform);
        check.ScoreText.SetActive(false);
        check.CoinsText.SetActive(false);
        check.NosButton = nosButton;
        collider = Make("Collider", Make("Colliders", car.transform).transform, "Play").AddComponent<Collider>();
        car.SetActive(false);
        return car;
    }

    /// <summary>A new object with the tag and a collider, for one contact.</summary>
    static Collider Prop(string tag, Transform parent = null) => Make(tag, parent, tag).AddComponent<Collider>();

    /// <summary>
    /// wait S; enter, exit or hit TAG (the player's car and a new object with that tag); finish TAG (a collider
    /// leaves the finish line: "Play" the player's, any other tag a rival's); press BUTTON.
    /// </summary>
    public void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var command = words[0];
        var arg = words.Length > 1 ? words[1] : null;
        if (!new[] { "wait", "enter", "exit", "hit", "finish", "press" }.Contains(command))
            Debug.Log("unknown command: " + command);
        else if (arg == null)
            Debug.Log(command + " needs " + (command == "wait" ? "a number of seconds" : "a name"));
        else if (command == "wait")
        {
            if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) GameLoop.Run(seconds);
            else Debug.Log("wait needs a number of seconds, not " + arg);
        }
        else if (command == "enter") Car.SendMessage("OnTriggerEnter", Prop(arg));
        else if (command == "exit") Car.SendMessage("OnTriggerExit", Prop(arg));
        else if (command == "hit") Car.SendMessage("OnCollisionEnter", new Collision(Prop(arg), new Vector3(0, 0, -8)));
        else if (command == "finish") FinishLine.gameObject.SendMessage("OnTriggerExit", arg == "Play" ? playerCollider : Prop(arg, Make("Colliders", Rivals[Controller.SelectedLevel].transform).transform));
        else Press(arg);
    }

    void Press(string button)
    {
        switch (button)
        {
            case "revive": Car.GetComponent<ReverseParkCheck>().ReviveButton(); break;
            case "nos": Controller.NosAvtive(); break;
            case "nosoff": Controller.NosDeactive(); break;
            case "gas": Controller.GasOn(); break;
            case "gasoff": Controller.GasOff(); break;
            case "tilt": Controller.TiltControls(); break;
            case "arrows": Controller.ArrowControls(); break;
            case "damage": Controller.DamageCar(); break;
            case "objective": Controller.ObjectivePannelCheck(); break;
            default: Debug.Log("unknown button: " + button); break;
        }
    }

    /// <summary>The showcase car's turn about world up, in degrees from 0 to 360.</summary>
    public float ShowcaseAngle
    {
        get
        {
            var q = Showcase.transform.rotation;
            return (float)((2 * Math.Atan2(q.y, q.w) * 180 / Math.PI + 360) % 360);
        }
    }

    public string GameOverPlace => GameOver.transform.position == OnScreen.position ? "on" : GameOver.transform.position == Away.position ? "away" : "moving";

    static string Shown(string text) => text == "" ? "-" : text;

    static string Name(Color color) => color == Color.red ? "red" : color == Color.white ? "white" : color.ToString();

    public string State()
    {
        var control = Car.GetComponent<RCC_CarControllerV3>();
        var data = _DataManager.Instance;
        return Invariant($"state: t={Time.time:0.00} count={(Countdown.gameObject.activeSelf ? Countdown.text : "-")} timer={Shown(TimerText.text)} timerColor={Name(TimerText.color)} level={Shown(LevelText.text)}")
            + Invariant($" score={ReverseParkCheck.Score} target={ReverseParkCheck.TargetScore} coins={data.Coins} unlocked={data.LevelsUnlocked} control={control.canControl} maxspeed={control.maxspeed}")
            + Invariant($" nos={Nos.gameObject.activeSelf} damage={Damage.fillAmount:0.0} gameOver={GameOverPlace} complete={LevelComplete.activeSelf} alpha={CompleteFade.alpha:0.00}")
            + Invariant($" results={string.Join(",", Results.Select(r => Shown(r.text)))} timeScale={Time.timeScale} tilt={RCC_Settings.instance.useAccelerometerForSteering}")
            + Invariant($" gas={Gas.GetComponent<RCC_UIController>().pressing} blur={Blur.enabled} audios={Car.GetComponent<audios>().enabled}")
            + Invariant($" frozen={Car.GetComponent<Rigidbody>().constraints == RigidbodyConstraints.FreezeRotation} showcase={ShowcaseAngle:0}")
            + Invariant($" place={FinishLine.MyPosition} lap={FinishLine.CurrentLap} checkpoint={string.Join(",", Checkpoint.CarPositions.Select(p => p ?? "-"))}");
    }
}
