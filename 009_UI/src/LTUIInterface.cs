using UnityEngine;

/// <summary>
/// The bridge between the UI and the game's scenes.
/// </summary>
public class LTUIInterface
{
    private static LTUIInterface _instance;
    public static LTUIInterface instance
    {
        get
        {
            if (_instance == null)
                _instance = new LTUIInterface();
            return _instance;
        }
    }

    /// <summary>
    /// Whether the opening CG has been played; kept in the save.
    /// </summary>
    public bool IsCgStartPlay
    {
        get { return PlayerPrefs.GetInt("IsCgStartPlay", 0) == 1; }
        set { PlayerPrefs.SetInt("IsCgStartPlay", value ? 1 : 0); }
    }
}
