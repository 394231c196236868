/*
 * Shows the end-of-round result panel. Show stores the final score, grants the round's coins, and
 * calls RefreshPage. RefreshPage asks the level manager to settle the round and builds the page
 * from the returned GameOverMessage: stars, win or fail art, the button label, the task text, and
 * either the push panel or the current role model. The static Show and the event handler both go
 * through the instance set in Awake, so the panel must have awakened before Show runs. Stars
 * appear one at a time from a coroutine, and the isGetVipReward flag is shared by ShowVip and
 * OnClose.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class GameResultUI : IptvPanel {
    public Text restartText;
    public List<Image> stars;
    public CommonPushPanel pushPanel;
    public GameObject sucessObj;
    public GameObject failObj;

    private GameOverMessage overMessage;
    private PushMessage pushMessage;
    bool isGetVipReward = false;

    public static GameResultUI instance;

    private int finalPoint;

    public Transform RolePos;
    public Text TaskDescription;
    public Image RenWuDaChen;
    public Image TargetIcon;

    public GameObject objPreView;

    /// <summary>
    /// Awake subscribes and OnDestroy removes the same event name and handler, so the two must stay
    /// paired.
    /// </summary>
    void Awake() {
        instance = this;
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemUnlockEvent);
    }

    void OnDestroy() {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemUnlockEvent);
    }

    public void OnItemUnlockEvent(System.Object sender, GameEvent evt) {
        // A hidden panel ignores item changes, so unlocks made elsewhere do not rebuild it.
        if (instance.gameObject == null || !base.gameObject.activeSelf) {
            return;
        }
        ItemCountChangeEvent msg = (ItemCountChangeEvent)evt;
        ItemID itemID = msg.itemId;

        // Only a mall role unlock rebuilds the page; other item count changes are ignored.
        if (itemID == ItemID.MALL_UNLOCK_ROLES ) {
            RefreshPage();
        }
    }
    public static void Show(int point) {
        UIManager.instance.ShowPanel(PanelNames.GameResultPanel);
        // finalPoint must be set before RefreshPage, which passes it to gameOverAndGetReward.
        instance.finalPoint = point;
        // The VIP claim flag is reset once per Show, so a later refresh keeps it.
        instance.isGetVipReward = false;
        CommonDefine.FreeResurrectionGiftInaGameCount = 0;
        instance.AddCoin();
        instance.RefreshPage();
        instance.CheckIosHandle();
        if (!DataController.IsIos)
            GMGSDKAssist.AndroidPlayVideo(4, 0, 0);
    }

    void AddCoin() {
        HowinLog.Log("coin is" + LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.COIN));
        // The round currency is cast to int before it is added, so any fractional part is
        // truncated (12.7 becomes 12).
        ItemManager.instance.AddItem(ItemID.COIN, (int)LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.COIN));

    }

	void RefreshPage() {
		// overMessage drives the rest of this method and is read again by ShowVip and OnClose;
		// starNumber > 0 is treated as a win everywhere.
		overMessage = ModelLevelManager.instance.gameOverAndGetReward(finalPoint);
        LTUIInterface.instance.SendGameOverLog(overMessage.starNumber > 0);
        if (DataController.instance.IsShowPushInResult())
        {
            // The second argument is 1 for a win and 2 for a loss, the same code passed to
            // pushPanel.Init below.
            pushMessage = UIPushManager.instance.GetPushMessage(ModelLevelManager.instance.CurLevelID, overMessage.starNumber > 0 ? 1 : 2);
            objPreView.SetActive(true);
        }
        else
        {
            pushMessage = null;
            objPreView.SetActive(false);
        }

        //初始化角色
        UI_TransformExtension.DeleteAllChild(RolePos);
        if (pushMessage != null)
        {
			UIDemo1SceneMgr.instance.SetVisible(true);
            pushPanel.gameObject.SetActive(true);
            pushPanel.Init(overMessage.starNumber > 0?1:2);
        }
        else 
        {
            pushPanel.gameObject.SetActive(false);
            int roleId = GameDataManager.getVali(G_DataType.CURROLE);
            GameObject l_role = UI_TransformExtension.AddChild(RolePos, RoleManager.instance.GetRoleModelWithWeapon(roleId));
            UI_TransformExtension.SetRecursivelyLayer(l_role ,LayerMask.NameToLayer("UI"));
            UIAnimatorControl l_animCtrl = l_role.GetComponent<UIAnimatorControl>();
            // The animation index is the role id minus 100, so role 103 plays index 3.
            l_animCtrl.PlaySelect(roleId - 100);
           
        }

        // All stars are hidden here and then revealed by ShowStarAni, so a refresh restarts the
        // reveal.
        for (int i = 0; i < stars.Count; i++) {
            stars[i].gameObject.SetActive(false);
        }
        StartCoroutine("ShowStarAni");
        CreateRewardItems();
        if (overMessage.starNumber > 0) {
            sucessObj.SetActive(true);
            failObj.SetActive(false);
            ImageUtil.SetSprite(RenWuDaChen,"js_dachen");
            // A win shows the next-level label only while the highest level is below 30, and the
            // play-again label from then on.
            if (GameDataManager.getVali(G_DataType.HIGHEST_LEVEL) < 30)
            {
                restartText.text = LanguageManager.GetString("下一关");
            }
            else
            {
                restartText.text = LanguageManager.GetString("再玩一局");
            }
        }
        else {
            sucessObj.SetActive(false);
            failObj.SetActive(true);
            ImageUtil.SetSprite(RenWuDaChen, "js_weidachen");
            restartText.text = LanguageManager.GetString("再玩一局");
        }
        string target = overMessage.target;
        // Text before the first 'x' and after the last 'x' is joined around the selected count and
        // unit; for example "Get x coins" with a count of 50 yields "Get " + 50 + unit + " coins".
        // Level types other than the two below leave the text empty.
        if (target.Contains("x"))
        {
            string[] tt = target.Split('x');

            TaskDescription.text = "";
            if (overMessage.Full_Message.levelType == (int)TargetConfig.Type.ONEROUND)
                TaskDescription.text = tt[0] + GameDataManager.getVali(G_DataType.SELECT_LEVEL_COIN) + LanguageManager.GetString("个") + tt[tt.Length-1];
            else if (overMessage.Full_Message.levelType == (int)TargetConfig.Type.ITEM_SCORE)
                    TaskDescription.text = tt[0] + GameDataManager.getVali(G_DataType.SELECT_ITEM_SCORE) + LanguageManager.GetString("个") + tt[tt.Length - 1];
               
        }
        else {
            TaskDescription.text = target;
        }

        ImageUtil.SetSprite(TargetIcon, overMessage.iconSprite);
	}

    IEnumerator ShowStarAni() {
        for (int i = 0; i < stars.Count; i++) {
            // Each earned star waits 0.7 s before it appears, so three stars show at 0.7, 1.4 and
            // 2.1 s. starIndex is set before the wait, so during the wait it already points at the
            // next star.
            if (i < overMessage.starNumber) {
                starIndex = i;
                yield return new WaitForSeconds(0.7f);
                stars[i].gameObject.SetActive(true);
            }
        }
    }

    int starIndex = 0;
    /// <summary>
    /// Plays the reward sound for the current starIndex and shakes the panel for 0.4 s.
    /// </summary>
    public void ShakePanel() {
        MusicManager.instance.PlayStarReward(starIndex);
        transform.DOShakePosition(0.4f, 3, 10, 90, false);
    }

    void CreateRewardItems() {
    }

    public void OnClose() {
        MusicManager.instance.PlayBtnClick();
        // Closing grants the VIP reward to any VIP that won and has not claimed it, as ShowVip
        // does.
        if (!isGetVipReward && VipManager.instance.getVipLevel() >= 1 && overMessage.starNumber > 0) {
            ModelLevelManager.instance.getRewardByItems(overMessage.VIP_Reward);
        }
        OnMenu();
    }
    /// <summary>
    /// Hides the gameplay panels, resets the demo scene, hides this panel, then shows the loading
    /// UI with false.
    /// </summary>
    public void OnMenu() {
        MusicManager.instance.PlayBtnClick();
        UIManager.instance.HidePanel(PanelNames.GameRun);
		UIManager.instance.HidePanel("BackMainPanel");
        UIDemo1SceneMgr.instance.Reset();
        UIManager.instance.HidePanel(PanelNames.GameResultPanel, true );
        LoadGameSceneUI.Show(false);
	}

    void OnMenuLoaded() {
        LTUIInterface.instance.ShowRandomRolePanel(true);
    }

    public void ShowVip() {
        MusicManager.instance.PlayBtnClick();
        // Non-VIPs are shown the VIP panel. VIPs can claim only after a win, and only once per
        // Show.
        if (VipManager.instance.getVipLevel() <= 0) {
            AldeniaManager.instance.logSender.SendPageLog(false, "游戏结算界面", "显示vip界面按钮", "");
            VipShowPanel.Show("游戏结算界面");
        }
        else if (overMessage.starNumber <= 0) {
            UIManager.instance.showAlertTip(LanguageManager.GetString("胜利后即可领取额外奖励！"));
        }
        else {
            // The flag is set right after granting, which also stops OnClose from granting again.
            if (!isGetVipReward) {
                AldeniaManager.instance.logSender.SendPageLog(false, "游戏结算界面", "领取vip奖励按钮", "");
                ModelLevelManager.instance.getRewardByItems(overMessage.VIP_Reward);
                isGetVipReward = true;
                ShowVipRewardAni();
            }
        }
    }

    void ShowVipRewardAni() {
    }
    void CheckIosHandle()
    {
        // The comment view shows once; clearing the static flag makes later results on iOS skip
        // it.
        if(DataController.IsIos && DataController.Is_ShowCommentView)
        {
            DataController.instance.ShowCommentView();
            DataController.Is_ShowCommentView = false;
        }
    }
}
