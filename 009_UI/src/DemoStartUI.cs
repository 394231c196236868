/*
 * Fills the level detail panel with the current level's name, goal, icon, possible rewards, star
 * rewards with completion marks, and VIP rewards. It fills the panel from the level message and
 * push message fetched each time it is enabled. It also has handlers that start the level, open
 * the VIP page or close the panel. It subscribes to item count change events for as long as the
 * object exists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;
using System;


/// <summary>
/// Used as a panel that UIManager shows and hides by its panel name.
/// </summary>
public class DemoStartUI : IptvPanel
{
    ModelLevelShowMessage showMessage;

    public Text nameText;
    public Text targetText;

    PushMessage pushMessage;

    public CommonPushPanel pushPanel;

    public GameObject itemPrefab;
    public GameObject vipItemPrefab;

    public List<Image> stars;
    public List<Image> duigou;

    public Transform rewardPos;
    public Transform vipRewardPos;

    public GameObject purchaseVIPButton;

    public GameObject Information;

    public float xDis = 30;

    public List<RectTransform> StarRewards;

    public Image TypeIcon;
    public Image TargetIcon;

    /// <summary>
    /// The level and push message are fetched again each time the panel is enabled, so the page
    /// always reflects the level currently selected.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();

        showMessage = ModelLevelManager.instance.getLevelShowMessage();
        pushMessage = UIPushManager.instance.GetPushMessage(showMessage.id, 0);

        RefreshPage();
    }


    /// <summary>
    /// 页面刷新
    /// </summary>
    public void RefreshPage()
    {
        // The VIP purchase button appears only when both operator checks are false.
        purchaseVIPButton.SetActive(!DataController.instance.IsOperator()
            && !DataController.instance.OperatorParamBool(false));

        //基础信息显示
        nameText.text = ModelLevelManager.instance.GetTypeNmae(showMessage.levelType) + "·" + showMessage.levelName;

        //目标描述
        string _target = showMessage.target;
        // An x in the goal text is a placeholder for the last star target. Example: "Reach x
        // points" with a last target of 30 becomes "Reach 30 points". Only the first and last
        // pieces around the placeholder are kept.
        if (_target.Contains("x")) {
            string[] targetSplit = _target.Split('x');
            targetText.text = "";
            targetText.text = targetSplit[0] + showMessage.starTargets[showMessage.starTargets.Length - 1] + targetSplit[targetSplit.Length - 1];
        }
        else {
            targetText.text = _target;
        }

        ImageUtil.SetSprite(TargetIcon, showMessage.iconSprite);

        //可能奖励
        UI_TransformExtension.DeleteAllChild(rewardPos);

        // The loop count comes from the sprite name list but the loop reads levelRewards, so
        // levelRewards must have at least as many entries.
        for (int i = 0; i < showMessage.probablyRewardSpriteName.Count; i++)
        {
            GameObject go = rewardPos.AddChild(itemPrefab);
            go.GetComponent<ItemPrefab>().Init(showMessage.levelRewards[i]);
        }
        // stars, duigou, StarRewards and Star_Reward all need at least stars.Count entries.
        // Example: starNumber 2 out of 3 stars shows the first two stars and check marks.
        for (int i = 0; i < stars.Count; i++)
        {
            string reward = string.Empty;
            foreach (var item in showMessage.Star_Reward[i])
            {
                reward += string.Format("{0}{1}  ", item.Count, item.name);
            }

            StarRewards[i].Find("RewardsInfo").GetComponent<Text>().text = reward;

            if (i < showMessage.starNumber)
            {
                stars[i].gameObject.SetActive(true);
                duigou[i].gameObject.SetActive(true);
            }
            else
            {
                stars[i].gameObject.SetActive(false);
                duigou[i].gameObject.SetActive(false);
            }
        }
        UI_TransformExtension.DeleteAllChild(vipRewardPos);

        for (int i = 0; i < showMessage.vipReward.Count; i++)
        {
            GameObject go = vipRewardPos.AddChild(vipItemPrefab);
            // VIP items are laid out from left to right at i times xDis, which gives 0, 30 and 60
            // with the default spacing.
            go.transform.localPosition = new Vector3(i * xDis, 0, 0);
            go.GetComponent<ItemPrefab>().Init(showMessage.vipReward[i]);
        }
        // A push message takes the place of the information block; without one, the information
        // block is shown.
        if (pushMessage != null)
        {
            pushPanel.gameObject.SetActive(true);
            pushPanel.Init(0);
            Information.SetActive(false);
        }
        else
        {
            pushPanel.gameObject.SetActive(false);
            Information.SetActive(true);
        }
    }

    public void StartGame()
    {
        MusicManager.instance.StopUIMusic();

        MusicManager.instance.PlayBtnClick();

        // Hides the level and roles panels before loading the level scene.
        UIManager.instance.HidePanel(PanelNames.DemoStartPanel);
        UIManager.instance.HidePanel(PanelNames.GameLevelsPanel);
        UIManager.instance.HidePanel("RolesPanel");
        LTUIInterface.instance.GoToLevelModelScene();
    }

    public void VipClick()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "关卡详情页面", "显示VIP页面按钮","");
        MusicManager.instance.PlayBtnClick();
        VipShowPanel.Show("关卡详情页面");
    }

    public void OnClose()
    {
        MusicManager.instance.PlayBtnClick();
        // Resets the preview box in the demo scene before the panel closes.
        DemoSceneManager.instance.PrevBox.Reset();
        UIManager.instance.HidePanel(PanelNames.DemoStartPanel,true);
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(PanelNames.DemoStartPanel);
    }

    /// <summary>
    /// Subscribed in Awake and removed in OnDestroy, so the handler stays registered while the
    /// panel is hidden.
    /// </summary>
    private void Awake()
    {
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemUnlockEvent);
    }
    private void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemUnlockEvent);
    }

    public void OnItemUnlockEvent(object sender, GameEvent evt)
    {
        // Events that arrive while the panel is inactive are ignored.
        if (gameObject == null || !gameObject.activeSelf)
        {
            return;
        }
        ItemCountChangeEvent tmpEvt = (ItemCountChangeEvent)evt;
    }
}
