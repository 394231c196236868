using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 关卡列表界面: one LevelItem a stage, up to the next stage to challenge and a few ahead
/// (ModelLevelManager.getAllLevelMessage), at its place on the map (levelPosition); tapping an item
/// enters its stage (LevelItem.StartGame), and each special level whose stage is open has its
/// challenge entry (SpecialLevelItem). The remote moves between the items' buttons.
/// </summary>
public class GameLevelsPanel : IptvPanel
{
    public static GameLevelsPanel instance;

    public Transform levelRoot;
    public GameObject levelItemPrefab;
    public GameObject RobotGiftIcon;
    public ModelLevelPosition levelPosition;
    public GameObject specialItemPrefab;

    private List<LevelItem> levelItems = new List<LevelItem>();
    private List<SpecialLevelItem> specialItems = new List<SpecialLevelItem>();

    void Awake()
    {
        instance = this;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        RefershNewLevelPage(false);
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel(PanelNames.GameLevelsPanel, 0);
    }

    /// <summary>
    /// 刷新关卡: makes the items the list needs and refreshes each; with playOpenAni the line
    /// from the stage before the newest open one grows to it first.
    /// </summary>
    public void RefershNewLevelPage(bool playOpenAni)
    {
        List<ModelLevelSimpleMessage> messages = ModelLevelManager.instance.getAllLevelMessage();
        while (levelItems.Count < messages.Count)
        {
            levelItems.Add(levelRoot.AddChild(levelItemPrefab).GetComponent<LevelItem>());
        }
        for (int i = 0; i < levelItems.Count; i++)
        {
            levelItems[i].gameObject.SetActive(i < messages.Count);
            if (i < messages.Count)
            {
                levelItems[i].levelId = messages[i].id;
                levelItems[i].transform.localPosition = levelPosition.levelNodesPos[i];
                levelItems[i].RefreshLevel();
            }
        }

        // 挑战入口: the special levels by ChId (1, 2, ...), each at its specialPos
        for (int ch = 1; ModelLevelManager.instance.GetSpecialMessage(ch) != null; ch++)
        {
            if (specialItems.Count < ch)
            {
                specialItems.Add(levelRoot.AddChild(specialItemPrefab).GetComponent<SpecialLevelItem>());
            }
            SpecialLevelItem special = specialItems[ch - 1];
            special.config = ModelLevelManager.instance.GetSpecialMessage(ch);
            special.transform.localPosition = levelPosition.specialPos[ch - 1];
            special.gameObject.SetActive(ModelLevelManager.instance.getModelLevelSimpleMessage(special.config.LevelId).isOpen);
        }
        FindAllButtons();

        int newest = ModelLevelManager.instance.lastLevelIndex();
        if (playOpenAni && newest >= 2 && newest <= messages.Count)
        {
            levelItems[newest - 2].PlayNextLevelTween(() => levelItems[newest - 2].RefreshLevel(), levelItems[newest - 1]);
        }
    }

    /// <summary>
    /// 新开启关卡的特效
    /// </summary>
    public void ShowOpenNewLevelEffect(int levelId)
    {
        foreach (LevelItem item in levelItems)
        {
            if (item.levelId == levelId)
            {
                item.ShowOpenNewEffect();
            }
        }
    }
}
