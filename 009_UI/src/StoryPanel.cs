/*
 * Plays a story as a typed dialogue between a left and a right speaker. Refresh stores the story,
 * shows its first line and pauses the game if the run UI exists. Each tap or confirm press either
 * advances to the next line (canTouch) or finishes the line being typed (isBreak). Entries in
 * contentArry alternate sides, with even talkIndex on the left and odd on the right, and conIndex
 * walks the lines inside the current entry. Once talkIndex passes the last entry, ShowNextRole
 * resumes the game, sets timeScale to 1, runs the StoryManager callback and hides the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class StoryPanel : IptvPanel
{
    public static StoryPanel instance; // 做成静态模式
    public float waitTime = 0.1f;

    /// <summary>
    /// False while a line is typing; ShowTalk sets it true 0.1 seconds after the last character.
    /// </summary>
    bool canTouch = true;

    private StoryClass thisStory;
    public StoryItem leftItem;
    public StoryItem rightItem;
    public UnityEngine.UI.Text talkLabel; // 对话内容
    public UnityEngine.UI.Text talkLabel2;
    public GameObject endIcon;
    public GameObject endIcon2;
    public float labelWaitTime = 0.1f;



    string talkString;
    bool isPause = false;//文字是否加载完
    bool isBreak = false; // 是否跳过
	
	public GameObject name1;
	public GameObject name2;

    private int talkIndex = 0;

    /// <summary>
    /// Incremented in ShowTalkLabel before typing starts, so inside ShowTalk it is one past the
    /// shown line.
    /// </summary>
    private int conIndex=0;//内容池子的index
    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if(canTouch)
        {
            if (Input.GetMouseButtonDown(0))
                RefreshNextTalk();
        }
        else
        {
            if(Input.GetMouseButtonDown(0))
            {
                isBreak = true;
            }
        }
    }

    /// <summary>
    /// The confirm key acts exactly like a screen tap.
    /// </summary>
    public override bool OnPressedConfirm()
    {
        if (canTouch)
            RefreshNextTalk();
        else
            isBreak = true;
        return true;
    }

    /// <summary>
    /// 刷新剧情界面
    /// </summary>
    /// <param name="sc"></param>
    public void Refresh(StoryClass sc)
    {
        // conIndex is not reset here; after a story runs to its end, RefreshNextTalk has already
        // left it at 0.
        talkIndex = 0;
        thisStory = sc;
        RefreshNextTalk();
        if (GameRunUI.instance != null)
        {
            LTUIInterface.instance.PauseGame();
        }

    }

    // 调用下一句说原文内容
    public void RefreshNextTalk()
    {
        canTouch = false;
        // Only the very first line of the story sets up the left speaker here.
        if (conIndex == 0 && talkIndex == 0)
        {
            ShowNextRole();
        }
        if(conIndex < thisStory.contentArry[talkIndex].contentArr.Length)
            ShowTalkLabel(thisStory.contentArry[talkIndex].contentArr[conIndex], 0);
        else
        {
            talkIndex++;
            conIndex = 0;
            ShowNextRole();
            //下一句
            if (talkIndex < thisStory.contentArry.Length)
                ShowTalkLabel(thisStory.contentArry[talkIndex].contentArr[conIndex], 0);
        }
    }

    /// <summary>
    /// 显示文字
    /// </summary>
    /// <param name="con"></param>
    /// <param name="soundId"></param>
    private void ShowTalkLabel(string con,int soundId = 0)
    {
        conIndex++;
        endIcon.SetActive(false);
        endIcon2.SetActive(false);
        talkLabel.text = "";
        talkLabel2.text = "";
        talkString = con;
        // Started by name, so only a string-based StopCoroutine could stop it.
        StartCoroutine("ShowTalk");
    }

    /// <summary>
    /// 文字缓慢出现
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowTalk()
    {
        char[] talkChar = talkString.ToCharArray();
		bool isLeft = talkIndex % 2 == 0;
		name1.SetActive(isLeft);
		name2.SetActive(!isLeft);
		var sounds = thisStory.contentArry[talkIndex].soundArry;
		int soundId = 0;
		
		// Sound values are 1-based, with 0 meaning silence; a missing entry leaves soundId at 0.
		if(conIndex <= sounds.Length)
		{
			soundId = int.Parse(sounds[conIndex-1]);
		}else{
			Debug.LogError("这个声音配少了");
		}
		
		yield return new WaitForSeconds(labelWaitTime);

		if (soundId != 0)
        	MusicManager.PlayOneShotUI("剧情配音", false, soundId-1);
		for (int i = 0; i < talkChar.Length; i++)
        {
			if(isLeft)
			{
                // A tap is consumed here and the whole line is shown at once.
                if (isBreak) // 如果点屏幕直接把文字显示出来
                {
                    isBreak = false; 
                    talkLabel.text = talkString;
                    break;
                }
				talkLabel.text+=talkChar[i]; 

			}
			else
			{
                if (isBreak) // 如果点屏幕直接把文字显示出来
                {
                    isBreak = false; 
                    talkLabel2.text = talkString;
                    break;
                }
				talkLabel2.text+=talkChar[i]; 
			}
				
            yield return new WaitForSeconds(waitTime); // 等待的时间 调解文字说的快慢速度
        }
		
		endIcon.SetActive(isLeft);
		endIcon2.SetActive(!isLeft);
        yield return new WaitForSeconds(0.1f); // 防止觉得连击跳过
        canTouch = true;
    }


    // 切换说话人
    public void ShowNextRole()
    {
        // 先判断是不是第一句说话
        if (talkIndex == 0)
        {
            // 刷左边的说话的人
            leftItem.Init(thisStory.contentArry[talkIndex]);
            // 复位右边的说话的人
            Vector3 from = rightItem.Bg.GetComponent<SimpleTweenAni>().from;
            rightItem.Bg.transform.localPosition = from;

			return;
         }
        // 判断是不是最后一句话
        if (talkIndex >= thisStory.contentArry.Length)
        {
            // 隐藏界面
            GameObject g = UIManager.instance.GetPanel(PanelNames.GameRun);
            // The game is resumed only when the GameRun panel is active, but timeScale is reset to
            // 1 in every case.
            if (g != null && g.activeSelf)
            {
                LTUIInterface.instance.ResumeGame();
            }
            Time.timeScale = 1.0f;
			StoryManager.instance.DoCallBack();
			UIManager.instance.HidePanel(PanelNames.StoryPanel,true);
            return;
        }
        // 是一个正常的剧情
        if (talkIndex % 2 == 0)
        {
            rightItem.PlayBack();
            leftItem.Init(thisStory.contentArry[talkIndex]);
        }
        else
        {
            // 右边拉回去
            leftItem.PlayBack();
            rightItem.Init(thisStory.contentArry[talkIndex]);
        }
    }

    public void MoveOver()
    {
        // Closes the story only once talkIndex is past the last entry, with the same callback and
        // hide as ShowNextRole but without resuming the game.
        if (talkIndex > thisStory.contentArry.Length)
        {
            isPause = false;
            Time.timeScale = 1.0f;
            StoryManager.instance.DoCallBack();
				UIManager.instance.HidePanel(PanelNames.StoryPanel,true);
        }
    }
}
