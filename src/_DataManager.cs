using UnityEngine;

/// <summary>
/// The saved game data; each value is kept in PlayerPrefs under its own name, as the game's other settings are.
/// </summary>
public class _DataManager : MonoBehaviour
{
    public static _DataManager Instance;

    public int CurrentLevelNo { get { return PlayerPrefs.GetInt("CurrentLevelNo"); } set { PlayerPrefs.SetInt("CurrentLevelNo", value); } }
    public int CurrentCarNo { get { return PlayerPrefs.GetInt("CurrentCarNo"); } set { PlayerPrefs.SetInt("CurrentCarNo", value); } }
    public int Coins { get { return PlayerPrefs.GetInt("Coins"); } set { PlayerPrefs.SetInt("Coins", value); } }
    public int LevelsUnlocked { get { return PlayerPrefs.GetInt("LevelsUnlocked"); } set { PlayerPrefs.SetInt("LevelsUnlocked", value); } }
    public int Total_Speed { get { return PlayerPrefs.GetInt("Total_Speed"); } set { PlayerPrefs.SetInt("Total_Speed", value); } }
    public int loadNo { get { return PlayerPrefs.GetInt("loadNo"); } set { PlayerPrefs.SetInt("loadNo", value); } }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}
