/*
 * Loads story dialogue from the StoryConfig table and shows it on the level UI. Each config row
 * becomes a StoryClass whose parallel lists (texts, model IDs, role names, offsets, sounds) are
 * split and zipped into TalkContent entries. Initialize must run before any lookup. GetStory then
 * finds a story by level id and position: position 1 is shown on the map for the last level, and
 * position 2 before a level starts. Saved last-shown levels keep each story from showing twice,
 * and a one-shot callback runs after a pre-level story ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryClass
{
    public int levelId;
    public int storyPosition;
    public TalkContent[] contentArry;
    public StoryClass(StoryConfig sc)
    {
        levelId = sc.levelID;
        storyPosition = sc.storyPosition;
        ///内容、模式、对话内容偏移位置。（无需配置错落值）据小下偏移，0为中心，负值向下
        string[] conetnt = sc.storyContent.Split('_');
        string[] mIds = sc.modelIds.Split(',');
        string[] roleNames = sc.RoleName.Split(',');
        string[] offsets = sc.offset.Split('_');
        string[] sounds = sc.sounds.Split('_');

        // All five lists must have the same length. Otherwise an error is logged, contentArry
        // stays null, and the story is still stored.
        if (conetnt.Length == mIds.Length)
        {
            if (offsets.Length == mIds.Length)
            {
                if (offsets.Length == sounds.Length)
                {
                    if (sounds.Length == roleNames.Length)
                    {
                        contentArry = new TalkContent[offsets.Length];
                        for (int i = 0; i < offsets.Length; i++)
                        {
                            contentArry[i] = new TalkContent(conetnt[i], int.Parse(mIds[i]), offsets[i], sounds[i], roleNames[i]);
                        }
                    }
                    else
                    {
                        Debug.LogError("剧情配置表 内容数量错了 是第" + levelId + "关位置" + storyPosition + "的数据 人物名字");
                    }
                }
                else {
                    Debug.LogError("剧情配置表 内容数量错了 是第" + levelId + "关位置" + storyPosition + "的数据 声音");
                }
            }
            else
            {
                Debug.LogError("剧情配置表 内容数量错了 是第" + levelId + "关位置" + storyPosition + "的数据 上下位置");
            }


        }
        else
        {
            Debug.LogError("剧情配置表 内容数量错了 是第" + levelId + "关位置" + storyPosition + "的数据 内容和模型ID");
        }



    }




}



public class TalkContent
{
    public string content;
    public int modelId;
    public string RoleName;
    public float offset;
    public int soundId;
    public string[] contentArr;
    public string[] soundArry;

    /// <summary>
    /// con is split on '#' into separate lines. sou is split on '#' too, and its first entry must
    /// parse as an integer for soundId, otherwise int.Parse throws.
    /// </summary>
    public TalkContent(string con, int modelId, string off, string sou,string roleName)
    {
        this.content = con;
        this.contentArr = con.Split('#');
        this.modelId = modelId;
        this.offset = float.Parse(off);
        soundArry = sou.Split('#');
        this.soundId = int.Parse(soundArry[0]);
        this.RoleName = roleName;
    }
}




/// <summary>
/// 游戏剧情脚本
/// </summary>
public class StoryManager : MonoBehaviour
{
    public static StoryManager instance;


    public StoryClass[] storys;
    public List<StoryConfig> scs;

    /// <summary>
    /// Holds at most one pending callback, and each IsShowStoryPanelBegin call replaces it.
    /// </summary>
    AfterStory OnStoryFinished;

    void Awake()
    {
        instance = this;
    }


    public void Initialize()
    {
        List<StoryConfig> configs = new List<StoryConfig>();
        // The update callback reruns Initialize, which rebuilds both arrays from the new rows.
        FileUtil.loadConfig("StoryConfig", ref configs, OnCfgUpdateResult);


        scs = configs;
        storys = new StoryClass[configs.Count];

        for (int i = 0; i < configs.Count; i++)
        {
            storys[i] = new StoryClass(configs[i]);
        }

    }

    void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName == "StoryConfig")
        {
            Initialize();
        }
    }



    public StoryClass GetStory(int levelId, int position)
    {
        // A linear scan in which the first match wins if two rows share a level and position.
        // Initialize must run first, since storys is null before it.
        for (int i = 0; i < storys.Length; i++)
        {
            if (storys[i].levelId == levelId && storys[i].storyPosition == position)
            {
                return storys[i];
            }
        }
        return null;
    }


    public void ShowStoryPanel()
    {
        // Uses the last level index from ModelLevelManager rather than the current level.
        int lastLevelId = ModelLevelManager.instance.lastLevelIndex();

        StoryClass sc = instance.GetStory(lastLevelId, 1);
        // A story only shows for a level above the last one shown here, so replaying a level or
        // going back shows nothing. Example: if level 4 was last shown, level 3 returns here.
        if (sc == null || lastLevelId <= LastStoryFrontLevel)
            return;

        LastStoryFrontLevel = lastLevelId;

        ModelLevelUIController.ModelLevelImpl.ShowStoryPanel(sc);
    }
    /// <summary>
    /// 返回是否有此关卡剧情，如果有player 沒有則是false
    /// </summary>
    public bool IsShowStoryPanelBegin(AfterStory _callBack = null)
    {
        // The callback is stored before the checks, so it is kept even when this returns false.
        OnStoryFinished = _callBack;

        int lastLevelId = ModelLevelManager.instance.CurLevelID;
        StoryClass sc = instance.GetStory(lastLevelId, 2);

        if (sc == null || lastLevelId <= LastStoryBeginLevel)
            return false;

        

        LastStoryBeginLevel = lastLevelId;

        ModelLevelUIController.ModelLevelImpl.ShowStoryPanel(sc);

        return true;
    }


    /// <summary>
    /// Runs the stored callback at most once, because it is cleared after the call.
    /// </summary>
    public void DoCallBack()
    {
        if (OnStoryFinished != null)
        {
            OnStoryFinished();
            OnStoryFinished = null;
        }
    }

    /// <summary>
    /// These levels are saved in player data, and the default of 0 means no story has shown yet.
    /// </summary>
    public int LastStoryFrontLevel
    {
        set
        {
            PlayerUtils.Save("LastStoryFrontLevel", value);
        }
        get
        {
            return PlayerUtils.GetInt("LastStoryFrontLevel", 0);
        }
    }

    public int LastStoryBeginLevel
    {
        set
        {
            PlayerUtils.Save("LastStoryBeginLevel", value);
        }
        get
        {
            return PlayerUtils.GetInt("LastStoryBeginLevel", 0);
        }
    }


    public int LastStorySpecialLevel
    {
        set
        {
            PlayerUtils.Save("LastStorySpecialLevel", value);
        }
        get
        {
            return PlayerUtils.GetInt("LastStorySpecialLevel", 0);
        }
    }



    /// <summary>
    /// Clearing all three markers lets the map story of the last level show again.
    /// </summary>
    [ContextMenu("测试剧情对话")]
	public void TestStoryContent(){

        LastStoryFrontLevel = 0;
        LastStoryBeginLevel = 0;
        LastStorySpecialLevel = 0;

        ShowStoryPanel();
	}



    public delegate void AfterStory();


}
