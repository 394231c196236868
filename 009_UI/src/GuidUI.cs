/*
 * Runs in-game tutorial prompts in three modes: shooting, a skill button, and an energy target
 * shown through an extra highlight camera. Show lays out a dimming background and a finger or
 * marker around the target, types a message from ShowMessage, and starts a coroutine that winds
 * Time.timeScale down to zero. Update then watches for the input that ends the current mode and
 * calls EndTowerTutorial. That method undoes the layout, destroys the highlight camera, sets
 * timeScale back to 1 and invokes the callback passed to Show.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GuidUI : MonoBehaviour
{
    private static GuidUI _instance;
    /// <summary>
    /// Returns the component set in Awake; it is null until one has woken.
    /// </summary>
    public  static GuidUI Instance
    {
        get { return _instance; }
    }
    void Awake()
    {
        _instance = this;
    }

    public GameObject textArea;
    public string[] ShowMessage;        //每个指引提示文本根据显示顺序定

    public Text talkLab;

    public GameObject ClickPanel;

    public GameObject ScrollUp;

    public GameObject ScrollDown;

    public GameObject ScrollLeft;

    public GameObject ScrollRight;

    public GameObject LeftRightMoveFinger;

    public SimpleTweenAni textAreaAnim;

    public GameObject Background;

    public GameObject SkillBtn;

    public GameObject WeaponBtn;

    public UITutorialType tutorialType = UITutorialType.None;       //引导类型

    public string shootContent = "这里是射击引导信息";

    public Camera mainCamera;

    /// <summary>
    /// Counts Show calls since InitShowCount and selects the ShowMessage entry to display.
    /// </summary>
    private int ShowTimes = 0;

    private GameObject GameCamera;      //相机
    private GameObject ClickFingerInGame;       //Game界面手指摆放在相机中对应的物体
    

    private bool isShowEnergyGuider = false;        //能量提示是否已经显示
    /// <summary>
    /// Real-time stamps, unaffected by timeScale 0, that measure how long the energy prompt has
    /// been visible.
    /// </summary>
    private float lastTime = 0f;
    private float curTime = 0f;
    public float WaitTimesForEnergy = 2f;       //发现敌人后多少时间开始提示能量点
    /// <summary>
    /// When set, ShowContent stops typing, writes the whole current line at once and clears the
    /// flag.
    /// </summary>
    private bool isBreak = false;

    /// <summary>
    /// Hides the shoot-mode finger each time the object is enabled, so a finger left from an
    /// earlier prompt does not reappear.
    /// </summary>
    void OnEnable()
    {
        if (LeftRightMoveFinger.activeSelf)
        {
            LeftRightMoveFinger.SetActive(false);
        }
    }

    void Update()
    {
        // Update still runs at timeScale 0, so input can end a tutorial while time is frozen.
        switch (tutorialType)
        { 
            case UITutorialType.Shoot:
                // Shoot mode ends on the first touch, on a mouse press, or on IPTV while any arrow
                // key is held.
                if (Input.touchCount != 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        EndTowerTutorial();
                    }
                }

                if (Input.GetMouseButtonDown(0))
                {
                    EndTowerTutorial();
                }

                if (DataController.IsIPTV)
                {
                    if (Input.GetKey(KeyCode.UpArrow) ||
                    Input.GetKey(KeyCode.DownArrow) ||
                    Input.GetKey(KeyCode.LeftArrow) ||
                    Input.GetKey(KeyCode.RightArrow))
                    {
                        EndTowerTutorial();
                    }
                }
                break;

            case UITutorialType.Enengy:
                // lastTime is stamped on the first frame after SlowTimeScale flags the energy
                // prompt as shown, and curTime then follows real time. The mode ends after
                // WaitTimesForEnergy seconds (2 by default) or on a click, whichever comes first,
                // provided a target is set.
                if (lastTime == 0 && isShowEnergyGuider == true)
                {
                    lastTime = Time.realtimeSinceStartup;
                }
                if (isShowEnergyGuider == true)
                {
                    curTime = Time.realtimeSinceStartup;
                }
                
                
                if (curObject != null && (Input.GetMouseButtonDown(0) || curTime - lastTime >= WaitTimesForEnergy) && isShowEnergyGuider == true)
                {
                    EndTowerTutorial();
                }
                if (DataController.IsIPTV)
                {
                    if (Input.GetKey(KeyCode.UpArrow) ||
                    Input.GetKey(KeyCode.DownArrow) ||
                    Input.GetKey(KeyCode.LeftArrow) ||
                    Input.GetKey(KeyCode.RightArrow))
                    {
                        EndTowerTutorial();
                    }
                }
                break;

            case UITutorialType.Skill:
                // Skill mode ends once the event system reports the highlighted target as the
                // selected object, as happens when the button is pressed.
                if (curObject != null && EventSystem.current.currentSelectedGameObject == curObject)
                {
                    EndTowerTutorial();
                }
                if (DataController.IsIPTV && curObject != null)
                {
                    if (Input.GetKey(KeyCode.UpArrow) ||
                    Input.GetKey(KeyCode.DownArrow) ||
                    Input.GetKey(KeyCode.LeftArrow) ||
                    Input.GetKey(KeyCode.RightArrow))
                    {
                        EndTowerTutorial();
                    }
                }
                break;       
        }
    }

    /// <summary>
    /// Resets the message index, so the next Show starts again from ShowMessage[0].
    /// </summary>
    public void InitShowCount()
    {
        ShowTimes = 0;
    }

    //显示指引提示
    public void Show(UITutorialType type, GameObject TargetObj, Vector3 ClickPosOffset, Camera camera, CallBack_Void callback = null)
    {
        tutorialType = type;

        endCallback = callback;

        // Each mode needs a different target: shoot takes none, while skill and energy require
        // one. Any other combination logs an error, clears the mode and returns without text or
        // slow-down.
        if(TargetObj == null && type == UITutorialType.Shoot)
        {
            // Placed last among its siblings so the tutorial draws over the rest of the canvas.
            // The background goes first inside it, so it sits behind the finger.
            gameObject.transform.SetAsLastSibling();
            
            Background.SetActive(true);

            Background.transform.SetParent(gameObject.transform);

            Background.transform.localScale = Vector3.one;

            Background.transform.localPosition = Vector3.zero;

            Background.transform.SetAsFirstSibling();

            LeftRightMoveFinger.SetActive(true);
            LeftRightMoveFinger.transform.SetParent(gameObject.transform);
            LeftRightMoveFinger.transform.localScale = Vector3.one;
            // The finger goes to this object's own local position plus the offset, expressed in
            // the tutorial's local space.
            LeftRightMoveFinger.transform.localPosition = gameObject.transform.localPosition + ClickPosOffset;
            LeftRightMoveFinger.transform.SetAsLastSibling();
            MusicManager.instance.PlayShootTutorial();
        }
        else if (type == UITutorialType.Skill && TargetObj != null)
        {
            curObject = TargetObj;
            // Every ancestor up to, but not including, one named UIPanel is moved last among its
            // siblings, so the target's branch draws above its neighbours. Without such an
            // ancestor the walk goes up to the root.
            Transform upObj = TargetObj.transform.parent;
            while (upObj != null)
            {
                if (upObj.gameObject.name == "UIPanel")
                {
                    break;
                }
                upObj.SetAsLastSibling();
                upObj = upObj.parent;

            }

            Background.SetActive(true);

            // The background joins the target's parent and goes last, then the target is moved
            // after it. The target alone therefore draws above the dimming layer, and the click
            // marker is placed after both.
            Background.transform.SetParent(TargetObj.transform.parent);

            Background.transform.localScale = Vector3.one;

            Background.transform.localPosition = Vector3.zero;

            Background.transform.SetAsLastSibling();

            TargetObj.transform.SetAsLastSibling();

            this.transform.SetAsLastSibling();

            ClickPanel.SetActive(true);

            ClickPanel.transform.SetParent(TargetObj.transform.parent);

            ClickPanel.transform.localScale = Vector3.one;
            ClickPanel.transform.localPosition = TargetObj.transform.localPosition + ClickPosOffset;

            ClickPanel.transform.SetAsLastSibling();
                MusicManager.instance.PlayPlayerSkillTutorial();
        }
        else if (type == UITutorialType.Enengy && TargetObj != null && camera.gameObject != null)
        {
            mainCamera = camera;
            // Loads a highlight camera prefab and parents it to the caller's camera, then moves
            // the target recursively to the UI layer. EndTowerTutorial moves the target back to
            // Default and destroys this camera.
            GameCamera = Instantiate(Resources.Load("UI/Item/ObjectHighLightCamera")) as GameObject;

            GameCamera.transform.SetParent(mainCamera.transform, false);

            ClickFingerInGame = GameCamera.transform.FindChild("ClickPanel").gameObject;

            if (GameCamera.activeSelf)
            {
                GameCamera.SetActive(false);
            }

            curObject = TargetObj;

            gameObject.transform.SetAsLastSibling();

            Background.SetActive(true);

            Background.transform.SetParent(gameObject.transform);

            Background.transform.localScale = Vector3.one;

            Background.transform.localPosition = Vector3.zero;

            Background.transform.SetAsFirstSibling();

            GameCamera.SetActive(true);
            TargetObj.SetRecursivelyLayer(LayerMask.NameToLayer("UI"));

            MusicManager.instance.PlayBossFightTutorial();
        }
        else
        {
            HowinLog.Error(new object[] { "射击引导输入有误！" });
            tutorialType = UITutorialType.None;
            return;
        }

        // With three messages, calls 1 to 3 show entries 0 to 2, and every later call repeats
        // entry 2. An empty ShowMessage array throws here.
        if(ShowTimes >= ShowMessage.Length)
        {
            ShowTip(ShowMessage[ShowMessage.Length - 1]);
        }
        else
        {
            ShowTip(ShowMessage[ShowTimes]);
        }
        ShowTimes++;

        // Started by name so that EndTowerTutorial can stop it with StopCoroutine(string).
        StartCoroutine("SlowTimeScale");
    }

    IEnumerator SlowTimeScale()
    {
        // Lowers timeScale by 0.1 per step, so from 1 it takes about ten steps. The step that
        // drops below 0.1 snaps to 0, and in energy mode it also places the in-game finger and
        // starts the energy timer.
        while(Time.timeScale > 0f)
        {
            Time.timeScale -= 0.1f;
            if (Time.timeScale < 0.1f)
            {
                if (tutorialType == UITutorialType.Enengy)
                {
                    //给Game界面暂停的手指设置相对应的点击位置
                    ClickFingerInGame.transform.localPosition = new Vector3(0.14f, 1.25f, 8.05f);
                    isShowEnergyGuider = true;
                }
                Time.timeScale = 0f;
            }
            yield return new WaitForSeconds(0.1f);
        }
        yield return null;
    }
    
    /// <summary>
    /// The highlighted target for skill or energy mode. Update's end checks require it, and
    /// EndTowerTutorial restores its layer and clears it.
    /// </summary>
    GameObject curObject;
    
    /// <summary>
    /// Undoes whatever Show set up, whichever mode ran. It stops the slow-down coroutine before
    /// setting timeScale to 1, so the coroutine cannot lower it again.
    /// </summary>
    public void EndTowerTutorial()
    {
        Background.SetActive(false);

        if (isShowEnergyGuider == true)
        {
            isShowEnergyGuider = false;
        }
        lastTime = 0f;
        if (curObject != null && curObject.layer != LayerMask.NameToLayer("Default"))
        {
            curObject.SetRecursivelyLayer(LayerMask.NameToLayer("Default"));
        }
        curObject = null;
        StopCoroutine("SlowTimeScale");
        Time.timeScale = 1f;
        if (ClickPanel.activeSelf)
        {
            ClickPanel.SetActive(false);
        }
        if (LeftRightMoveFinger.activeSelf)
        {
            LeftRightMoveFinger.SetActive(false);
        }
        if (GameCamera != null)
        {
            Destroy(GameCamera);
        }

        textArea.SetActive(false);

        // Shoot and energy return to None here, so Update stops checking them.
        switch (tutorialType)
        { 
            case UITutorialType.Shoot:
                tutorialType = UITutorialType.None;
                break;
            
            case UITutorialType.Enengy:
                tutorialType = UITutorialType.None;
                break;
            
            // The skill type is kept for the skill button's tap, which clears it (GameRunUI).
            case UITutorialType.Skill:
                break;
        } 

        // The callback runs last, after layout and time are restored, and it stays assigned for
        // any later call.
        if (endCallback != null)
            endCallback();
    }

    private CallBack_Void endCallback = null;       //指引结束后执行的回调

    #region 文字格式
    /// <summary>
    /// Shows only the text box, after pausing through LTUIInterface; only Shoot has content, and no
    /// dimming, finger or slow-down is applied. The mode set here lets Update end the prompt on the
    /// next tap.
    /// </summary>
    public void ShowTextPanel(UITutorialType type)
    {
        LTUIInterface.instance.PauseGame();
        tutorialType = type;
        switch (type)
        { 
            case UITutorialType.Shoot:
                ShowTip(shootContent);
                break;
        }
    }

    public void ShowTip(string tipString)
    {
        textArea.SetActive(true);
        textArea.transform.localPosition = textAreaAnim.from;
        // The text is split on underscores, and ShowContent types only the segment at conIndex 0
        // per run; "a_b" shows only "a".
        talkContent = tipString.Split('_');
        conIndex = 0;
        talkLab.text = "";
        // Reset to the tween's start first, so the slide plays from the beginning on every tip.
        textAreaAnim.PlayForward();
        StartCoroutine("ShowContent");

    }

    string[] talkContent;
    int conIndex = 0;
    public float wordAppearTime = 0.1f;

    IEnumerator ShowContent()
    {
        if (conIndex < talkContent.Length)
        {
            char[] wordChar = talkContent[conIndex].ToCharArray();

            //显示文字
            for (int i = 0; i < wordChar.Length; i++)
            {

                if (isBreak)
                {
                    isBreak = false;
                    talkLab.text = talkContent[conIndex];
                    break;
                }

                talkLab.text += wordChar[i];

                // WaitForSeconds uses scaled time, so multiplying by timeScale keeps about
                // wordAppearTime of real time per letter: 0.1 × 0.5 scaled seconds at half speed
                // is 0.1 real seconds. At timeScale 0 the wait is zero, and letters appear one per
                // frame.
                yield return new WaitForSeconds(wordAppearTime * Time.timeScale);
            }

            conIndex++;
        }

    }

    #endregion

}
