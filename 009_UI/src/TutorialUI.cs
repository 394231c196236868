/*
 * Overlays gesture hints and typed tip text on gameplay. ShowWithDuration starts Show, which hides
 * every panel, activates one gesture panel and records it in cur. ShowTip splits the tip on "_"
 * and types its first segment with ShowContent, while Update counts down showTipTime and hides the
 * text panel when it runs out. OnEnable caches the main camera and hides everything.
 */
using UnityEngine;
using System.Collections;

public class TutorialUI : IptvPanel
{
    public GameObject textPanel;
    public GameObject leftPanel;
    public GameObject rightPanel;
    public GameObject clickPanel;
    public GameObject upPanel;
    public GameObject downPanel;


    
    [HideInInspector]
    public GameObject cur;
    [HideInInspector]
    public GameObject clickTarget;
    float duration;   //提示持续时间
    bool canTouch = false;
    Camera mainCamera;

	public UnityEngine.UI.Text contentLabel; // 对话内容

    int type=0;//手势类型
    int path=0;//游戏路径
    bool showClick;
    bool showTip = false;
    float showTipTime;
    Vector3 clickPos;
    bool isBreak = false;
    string[] talkContent;
    int conIndex = 0;
    public float wordAppearTime = 0.05f;

    public override void OnEnable()
    {
        base.OnEnable();
        mainCamera = Camera.main;
        showClick = false;
        Hide();
    }

    public void SetData(int _type,int _path)
    {
        type = _type;
        path = _path;
    }

    public void ShowWithDuration(Gesture id = Gesture.Left, GameObject _clickTarget = null, float _duration = 2f)
	{
        duration = _duration;
        clickTarget = _clickTarget;
        // Started by name with the gesture as its argument, so each call starts a separate Show.
        StartCoroutine("Show", id);
	}

    public IEnumerator Show(Gesture id)
    {
        Hide();
        switch (id)
        {
            case Gesture.Left:
                {
                    ShowLeft();
                    break;
                }
            case Gesture.Right:
                {
                    ShowRight();
                    break;
                }
            case Gesture.Click:
                {
                    ShowClick();
                    break;
                }
            case Gesture.Up:
                {
                    ShowUp();
                    break;
                }
            case Gesture.Down:
                {
                    ShowDown();
                    break;
                }
        }
        // After this wait the coroutine simply ends; the gesture panel stays on until Hide.
        yield return new WaitForSeconds(duration);
    }

    public void ShowLeft()
    {
        cur = leftPanel;
        cur.SetActive(true);
    }
    public void ShowRight()
    {
        cur = rightPanel;
        cur.SetActive(true);
    }
    public void ShowUp()
    {
        cur = upPanel;
        cur.SetActive(true);
    }
    public void ShowDown()
    {
        cur = downPanel;
        cur.SetActive(true);
    }

    void Update()
    {
        if (showTip)
        {
            // Counts scaled time, so it stalls while timeScale is 0.
            showTipTime -= Time.deltaTime;
            if (showTipTime < 0)
            {
                showTip = false;
                textPanel.SetActive(false);
                HowinLog.Log("textPanel.SetActive(false);");
                canTouch = false;
            }
        }
    }

    public void ShowClick()
    {
        Debug.Log("showClick");
        cur = clickPanel;
        showClick = true;
        cur.SetActive(true);
    }

    public void Hide()
    {
        // showClick is cleared only when the click panel was current; cur itself is never reset.
        if (cur == clickPanel)
            showClick = false;
        leftPanel.SetActive(false);
        rightPanel.SetActive(false);
        clickPanel.SetActive(false);
        upPanel.SetActive(false);
        downPanel.SetActive(false);
        textPanel.SetActive(false);
    }

    public void ShowTip(string tipString,float time)
    {
        showTip = true;
        // "a_b" yields two segments; None keeps empty ones, so "a__b" yields three.
        talkContent = tipString.Split(new string[] { "_" }, System.StringSplitOptions.None);
        conIndex = 0;
        contentLabel.text = "";
        showTipTime = time;
        textPanel.SetActive(true);
        // Stops typing from an earlier tip before starting over on the new text.
        StopCoroutine("ShowContent");
        StartCoroutine("ShowContent");
    }


    /// <summary>
    /// 文字缓慢出现
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowContent()
    {
        canTouch = false;
        if (conIndex >= talkContent.Length)
            yield break;
        char[] talkChar = talkContent[conIndex].ToCharArray();
        for (int i = 0; i < talkChar.Length; i++)
        {
            if (isBreak) // 如果点屏幕直接把文字显示出来
            {
                isBreak = false;
                contentLabel.text = talkContent[conIndex];
                break;
            }
            contentLabel.text += talkChar[i];
            // WaitForSeconds uses scaled time, so multiplying by timeScale keeps real spacing near
            // wordAppearTime; at timeScale 2, 0.05 becomes 0.1 scaled, which is 0.05 real.
            yield return new WaitForSeconds(wordAppearTime * Time.timeScale); // 等待的时间 调解文字说的快慢速度
        }

        // Each ShowTip types only segment 0, since it starts ShowContent once.
        conIndex++;
        canTouch = true;
    }
}
