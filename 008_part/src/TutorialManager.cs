/*
 * Runs the swipe tutorial. It decides whether the tutorial is active from a saved flag, the
 * current level and a skip switch, then opens its panel. ShowTutorial shows a gesture prompt and
 * enables input; while the prompt is up, Update slows game time. HandelInput lets through only the
 * prompted swipe, and InputCorrect then hides the prompt and restores normal speed. EndTutorial
 * saves completion so later runs skip it.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    private static TutorialManager instance;

    /// <summary>
    /// Finds the scene's TutorialManager on first access and caches it.
    /// </summary>
    public static TutorialManager Instance
    {
        get
        {
            if (instance == null)
                instance = GameObject.FindObjectOfType<TutorialManager>();
            return instance;
        }
    }

    /// <summary>
    /// Rate at which Update lowers Time.timeScale; because Time.deltaTime is itself scaled, the
    /// fall slows as time slows, e.g. at scale 1 a 0.016 s frame removes 0.016, at 0.5 only 0.008.
    /// </summary>
    public float slowTime = 1f;

    public bool skipTotorial = false;
    public bool isEnableInput = false;
    public bool IsTutorial;
    bool isShowUI;
    TutorialUI tutorialUI;
    Gesture showGesture;
    /// <summary>
    /// Records the tutorial state in game data even when no panel is shown, writing 1 for active
    /// and 0 otherwise.
    /// </summary>
    public void Initialize()
    {
        IsTutorial = IsTutorialByPlayerPrefs;
        if (IsTutorial)
        {
            if(UIManager.instance != null)
                UIManager.instance.ShowPanel(PanelNames.TutorialPanel ,0);
        }

        //记录新手引导状态，方便领奖时判断前后两个独立的新手引导
        GameDataManager.setVal(G_DataType.TutorialMissionEnable, IsTutorial?1:0);
    }

    /// <summary>
    /// The default of 1 means a player with no saved value still needs the tutorial, but only on
    /// level 1; LevelModelManager.Instance must exist unless skipping.
    /// </summary>
    public bool IsTutorialByPlayerPrefs
    {
        get
        {
            if (skipTotorial)
            {
                return false;
            }
            else
                return (PlayerPrefs.GetInt("IsTutorial", 1) == 1 && LevelModelManager.Instance.levelID == 1);
        }
        set
        {
            // Saved immediately so completion survives a crash or quit.
            PlayerPrefs.SetInt("IsTutorial", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    public void Update()
    {
        if (isShowUI)
        {

            Time.timeScale -= Time.deltaTime * slowTime;
            Time.timeScale = Mathf.Clamp01(Time.timeScale);
        }
    }

    /// <summary>
    /// The swipe is passed by ref and cleared to None unless input is enabled and it matches the
    /// prompt. For example, with a Left prompt a Right swipe becomes None and the prompt stays,
    /// while a Left swipe is kept and calls InputCorrect.
    /// </summary>
    public void HandelInput(ref SwipeDir inputDir)
    {
        if (isEnableInput)
        {
            if ((showGesture == Gesture.Left && inputDir == SwipeDir.Left)
              || (showGesture == Gesture.Right && inputDir == SwipeDir.Right)
              || (showGesture == Gesture.Up && inputDir == SwipeDir.Up)
              || (showGesture == Gesture.Down && inputDir == SwipeDir.Down))
            {
                InputCorrect();
            }
            else
            {
                inputDir = SwipeDir.None;
            }
        }
        else
        {
            inputDir = SwipeDir.None;
        }
    }

    public void InputCorrect()
    {
        isShowUI = false;
        // Depends on tutorialUI having been found by an earlier ShowTutorial.
        tutorialUI.Hide();
        isEnableInput = false;
        Time.timeScale = 1.0f;
    }

    public void ShowTutorial(Gesture gesture, GameObject clickTarget)
    {
        GetTutorialPanel();
        if (tutorialUI == null)
            return;

        if (gesture == Gesture.Left)
        {
            MusicManager.PlayOneShotUI("教学左滑");
        }
        else if (gesture == Gesture.Right)
        {
            MusicManager.PlayOneShotUI("教学右滑");
        }
        else if (gesture == Gesture.Up)
        {
            MusicManager.PlayOneShotUI("教学上滑");
        }
        else if (gesture == Gesture.Down)
        {
            MusicManager.PlayOneShotUI("教学下滑");
        }

        showGesture = gesture;
        tutorialUI.ShowWithDuration(showGesture, clickTarget, 2.0f);
        isShowUI = true;
        isEnableInput = true;
        // Time is reset to full speed so the Update slowdown starts from 1 each time a prompt
        // appears.
        Time.timeScale = 1.0f;
    }

    public void ShowTutorialTip(string tipString, float time = 2.0f)
    {
        GetTutorialPanel();
        if (tutorialUI != null)
            tutorialUI.ShowTip(tipString, time);
    }

    /// <summary>
    /// The panel component is looked up once and cached; each failure is only logged, leaving
    /// tutorialUI null so callers skip the UI.
    /// </summary>
    void GetTutorialPanel()
    {
        if (UIManager.instance == null)
        {
            HowinLog.Log("UIManger instance is null!");
        }
        else if (tutorialUI == null)
        {
            GameObject go = UIManager.instance.GetPanel(PanelNames.TutorialPanel);
            if (go == null)
            {
                HowinLog.Log("Can't Find Panel : " + PanelNames.TutorialPanel);
                return;
            }
                

            tutorialUI = go.GetComponent<TutorialUI>();
            if (tutorialUI == null)
                HowinLog.Log(PanelNames.TutorialPanel + " don't have component 'TutorialUI'");
        }
    }
    
    public void EndTutorial()
    {
        // Clears both the in-memory and the saved flag, so the next Initialize reports no
        // tutorial.
        IsTutorial = false;
        isEnableInput = true;
        IsTutorialByPlayerPrefs = false;

        GameDataManager.setVal(G_DataType.TutorialMissionEnable, 0);
        // Requires UIManager.instance and GameControl.Instance to exist at this point.
        UIManager.instance.HidePanel(PanelNames.TutorialPanel);
        if (GameControl.Instance.isLevelMode && LevelModelManager.Instance != null)
        {
            LevelModelManager.Instance.StartLevelAfterTutorial();
        }
        HowinLog.Log("EndTutorial");
    }
}
