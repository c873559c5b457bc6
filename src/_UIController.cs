using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay screens: the HUD texts, the game-over panel and the level-complete panel, and the
/// listener of _EventManager.
/// </summary>
public class _UIController : MonoBehaviour
{
    public static _UIController Instance;

    [Serializable]
    public class MainUIPanel
    {
        public Text LevelText;
        public Text Timer_Text;
    }

    public MainUIPanel mainUI_panel;
    public GameObject gameOver_panel;
    public Transform _sampleOnScreenPosition;
    public Transform _sampleAwayPosition;
    public GameObject levelComplete_panel;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // Assigned, not added, so the listeners of an earlier scene are dropped.
        _EventManager.OnLevelPassed = LevelPassed;
        _EventManager.OnLevelFailed = LevelFailed;
    }

    /// <summary>
    /// Shows the results and unlocks the level after this one.
    /// </summary>
    void LevelPassed()
    {
        levelComplete_panel.SetActive(true);
        if (_DataManager.Instance.LevelsUnlocked <= _DataManager.Instance.CurrentLevelNo)
        {
            _DataManager.Instance.LevelsUnlocked = _DataManager.Instance.CurrentLevelNo + 1;
        }
    }

    /// <summary>
    /// Brings the game-over panel on screen and pauses the game; ReviveButton and ObjectivePannelCheck
    /// set the time scale back.
    /// </summary>
    void LevelFailed()
    {
        gameOver_panel.transform.position = _sampleOnScreenPosition.position;
        Time.timeScale = 0;
    }
}
