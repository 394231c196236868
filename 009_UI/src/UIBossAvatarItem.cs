/*
 * Boss avatar image on the level UI. RefreshBossAni sets its sprite and then, depending on the
 * action type, either walks it through waypoints or destroys it after two seconds. The first time
 * a boss id is refreshed, a per-boss flag is saved through PlayerUtils. OnEnable caches whether
 * this is the first entry into the game-level panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

//用于UI的Boss交互组件
public class UIBossAvatarItem : MonoBehaviour
{
    public Image boosSprite;

    public float bossWaitTime = .5f;
    Vector2 moveTrans;
    //是否已经播放过第一次动画
    private bool hasPlayFirstAni = false;
    public static int showAniCount = 0;
    //是否已经第一次进入当前关卡界面
    private bool isFirstEnterGamelevel = false;

    #region MonoBehaivor method
    private void OnEnable()
    {
        isFirstEnterGamelevel = ModelLevelManager.instance.IsFirstEnterGameLevelPanel;
    }

    private void ContinuePanelMove()
    {
    }

    #region Boss动画及行为
    /// <summary>
    /// 刷新Boss的头像UI及相关行为
    /// </summary>
    /// <param name="ua">动作的配置文件</param>
    /// <param name="moveTrans">boss的移动轨迹</param>
    public void RefreshBossAni(levelActionConfig ua, List<Vector2> moveTrans)
    {
        ImageUtil.SetSprite(boosSprite, ua.spriteName);
        if (ua.acType == UIBossActionType.move)
        {
            // Coroutines are started by name with the list as the single argument, so the method
            // names must stay as they are.
            StartCoroutine("BossMove", moveTrans);
        }
        else if (ua.acType == UIBossActionType.destroy)
        {
            StartCoroutine("DestroyBoss");
        }
        // The flag key is the prefix plus the boss id. For example, boss 5 uses
        // "SetIsBossFirstScale5", where a missing value or 0 means not yet seen and 1 is saved
        // after the first refresh.
        if (GetIsBossFirstScale(ua.boosId))
        {
            SetIsBossFirstScale(ua.boosId);
        }
    }

    /// <summary>
    /// 头像按顺序移动至目的坐标
    /// </summary>
    /// <param name="positions"></param>
    /// <returns></returns>
    private IEnumerator BossMove(List<Vector2> positions)
    {
        // Each waypoint gets a 0.5-second tween followed by a 0.5-second wait, so the moves play
        // one after another. An empty list does nothing.
        for (int i = 0; i < positions.Count; i++)
        {
            this.transform.DOLocalMove(positions[i], 0.5f);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// 等待两秒后销毁
    /// </summary>
    /// <returns></returns>
    private IEnumerator DestroyBoss()
    {

        yield return new WaitForSeconds(2f);
        Destroy(this.gameObject);
    }
    #endregion

    private void SetIsBossFirstScale(int bossId)
    {
        PlayerUtils.Save("SetIsBossFirstScale" + bossId, 1);
    }

    /// <summary>
    /// 判断是否还未出现过
    /// </summary>
    /// <returns></returns>
    private bool GetIsBossFirstScale(int bossId)
    {
        return (PlayerUtils.GetInt("SetIsBossFirstScale" + bossId, 0) == 0);
    }
    #endregion
}
