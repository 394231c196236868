/*
 * Draws one entry of the level-selection map and reacts when it is chosen. RefreshLevel reads the
 * level's summary from ModelLevelManager into mes and sets sprites, labels, effects and the type
 * icon from it. StartGame later reuses that mes, so RefreshLevel must run first. RefreshLine
 * places the two connector images between this item, its middle point and the next item, and
 * GetAngle gives their rotation. PlayNextLevelTween grows highlighted copies of those connectors
 * over several frames, then fires the caller's callback and asks GameLevelsPanel to show the
 * effect for the following level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


/// <summary>
/// 关卡选择项
/// </summary>
public class LevelItem : MonoBehaviour
{
    public Image levelStatus;
    public Image typeIcon;
    public Transform BossModelPos;
    public GameObject BossLevelIcon;
    public Text levelIdLabel;
    public Image line;
    public Image line2;
    public Image[] stars;
    public GameObject closeObj;
    public int levelId;
    public Text levelNumSelect;
    public Text levelNumUnselect;

    private GameObject newLevelEffect;
    public Transform middlePos;
    public GameObject newLevelEffectPrefab;
    private GameObject openNewLevelEffect;
    public GameObject openNewEffectPrefab;
    private GameObject BossEffect;
    public GameObject BossEffectPrefab;
    private bool isShowBossEffect = false;

    public float normalcale = 0.8f;
    private LevelItem lastLevel;

    private CallBack_Void callBack;
    public GameObject fingerPrefab;
    private GameObject spFinger;
    public GameObject lastLevelAniPrefab;
    public GameObject rotateBacPrefab;
    private GameObject rotBac;
    private GameObject lastLevelTextAni;
    /// <summary>
    /// Width in UI units given to both connector images and to their animated copies; only the
    /// height changes with distance.
    /// </summary>
    private int lineWidth = 22;//level的中间高亮线宽度

    /// <summary>
    /// Rebuilds the item's look from the level summary. Anything left by an earlier
    /// PlayNextLevelTween or boss model load is cleared or replaced here.
    /// </summary>
    public void RefreshLevel()
    {
        mes = ModelLevelManager.instance.getModelLevelSimpleMessage(levelId);

        levelIdLabel.text = levelId.ToString();
        RefreshStars();

        closeObj.SetActive(!mes.isOpen);

        // The item whose id equals lastLevelIndex is the current frontier. It gets the highlighted
        // base, the selected number label, the new-level effect and the rotating background.
        if (levelId == ModelLevelManager.instance.lastLevelIndex())//刷到下一关
        {
            ImageUtil.SetSprite(levelStatus, "xuanguan_dizuo2");
            ImageUtil.SetSprite(line, "xuanguan_huijiantou");
            ImageUtil.SetSprite(line2, "xuanguan_huijiantou");
            SetLevelNums(true);
            ShowNewLevelEffect();
            ShowLastLvelTextAni();
        }
        else
        {
            // Ids below the frontier get one connector sprite and ids above it get the other, so
            // only connectors already passed look different.
            if (levelId < ModelLevelManager.instance.lastLevelIndex())//到达不到的
            {
                ImageUtil.SetSprite(line, "xuanguan_huajiantou");
                ImageUtil.SetSprite(line2, "xuanguan_huajiantou");
            }
            else
            {
                ImageUtil.SetSprite(line, "xuanguan_huijiantou");
                ImageUtil.SetSprite(line2, "xuanguan_huijiantou");
            }

            // The effect object is kept and only hidden, so ShowNewLevelEffect can reactivate it
            // instead of instantiating it again.
            if (newLevelEffect != null)
            {
                newLevelEffect.SetActive(false);
            }

            ImageUtil.SetSprite(levelStatus, "xuanguan_dizuo");
            SetLevelNums(false);
            HideLastLevelAni();
        }

        // Every tenth level (10, 20, ...) has its first connector hidden, because 10 % 10 == 0.
        // line2 is not affected here.
        line.gameObject.SetActive(levelId % 10 != 0);

        if (spFinger != null)
        {
            spFinger.SetActive(false);    //创建教学指引手
        }

        // Copies made by AddOpenLine are destroyed on refresh, so a finished open animation leaves
        // no overlay behind.
        if (openLine1 != null)
        {
            GameObject.Destroy(openLine1);
        }

        if (openLine2 != null)
        {
            GameObject.Destroy(openLine2);
        }

        //关卡类型图标
        switch (mes.Full_Message.levelType)
        {
            // Types 1 and 6 share an icon. Types with no case here leave typeIcon's sprite and
            // visibility as they were.
            case 1:
            case 6:
                ImageUtil.SetSprite(typeIcon, "xuanguan_paokutubiao");
                break;
            case 2:
                ImageUtil.SetSprite(typeIcon, "xuanguan_feixingtubiao");
                break;
            case 3:
                ImageUtil.SetSprite(typeIcon, "xuanguan_shejitubiao");
                break;
            // Boss levels hide the flat icon and show a model instead. Old children under
            // BossModelPos are removed first so that repeated refreshes never stack models, then
            // the prefab named by iconSpriteName is loaded from Resources/ModelLevel.
            case 4:
                typeIcon.gameObject.SetActive(false);
                BossModelPos.DeleteAllChild();
                Object BossModelLevelObj = Resources.Load("ModelLevel/" + mes.Full_Message.iconSpriteName);
                if (BossModelLevelObj != null)
                {
                    GameObject BossModelLevel = Instantiate(BossModelLevelObj) as GameObject;
                    BossModelLevel.transform.SetParentAndInit(BossModelPos);
                }
                else
                {
                    // A missing prefab is only logged; BossLevelIcon is still shown below.
                    Debug.Log("Resources/ModelLevel/" + mes.Full_Message.iconSpriteName + "未找到！！！");
                }
                BossLevelIcon.SetActive(true);


                break;
        }
    }

    private void SetLevelNums(bool isLast)
    {
        levelNumSelect.gameObject.SetActive(isLast);
        levelNumUnselect.gameObject.SetActive(!isLast);
    }

    private void RefreshStars()
    {
        // Stars are never drawn: the parent holding the star images is simply hidden, which
        // requires stars to have at least one entry.
        stars[0].transform.parent.gameObject.SetActive(false);
    }

    public void ShowLastLvelTextAni()
    {
        // rotBac is created once and moved to the first sibling slot so it renders behind
        // levelStatus's other children. HideLastLevelAni destroys it, after which this null check
        // lets it be built again.
        if (rotBac == null)
        {
            rotBac = levelStatus.transform.AddChild(rotateBacPrefab);
            rotBac.transform.SetSiblingIndex(0);
        }
    }

    private void HideLastLevelAni()
    {
        if (rotBac != null)
        {
            Destroy(rotBac);
        }
    }

    ModelLevelSimpleMessage mes;
    #region 小动画
    /// <summary>
    /// 做一个小动画
    /// </summary>
    public void PlayNextLevelTween(CallBack_Void callBack, LevelItem lastLevel = null)
    {
        HowinLog.Log("Play new Level ani");
        this.lastLevel = lastLevel;
        this.callBack = callBack;

        // Both copies start with zero height and are grown by shineDot; RefreshLevel destroys them
        // later.
        openLine1 = AddOpenLine(line);
        openLine2 = AddOpenLine(line2);

        StartCoroutine(shineDot());
    }

    IEnumerator shineDot()
    {
        while (openLine1.rectTransform.sizeDelta.y < line.rectTransform.sizeDelta.y)
        {
            openLine1.rectTransform.sizeDelta += new Vector2(0, 200) * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        while (openLine2.rectTransform.sizeDelta.y < line2.rectTransform.sizeDelta.y)
        {
            openLine2.rectTransform.sizeDelta += new Vector2(0, 200) * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        callBack();
        GameLevelsPanel.instance.ShowOpenNewLevelEffect(levelId + 1);
        yield return null;
    }

    #region 进度条切换
    /// <summary>
    /// 进度条打开：clone一个进度条，作为开启动画展示
    /// </summary>
    /// <param name="image"></param>
    /// <returns></returns>
    private Image AddOpenLine(Image image)
    {
        // The copy is parented to this item but takes the source's world position and rotation, so
        // it lies exactly over the connector. Its sprite is switched to the passed-connector one.
        Image copyTarget = transform.AddChild(image.gameObject).GetComponent<Image>();
        ImageUtil.SetSprite(copyTarget, "xuanguan_huajiantou");

        copyTarget.transform.position = image.transform.position;
        copyTarget.transform.rotation = image.transform.rotation;

        // Zero height is the starting point that shineDot grows from.
        copyTarget.rectTransform.sizeDelta = new Vector2(lineWidth, 0);

        return copyTarget;
    }
    #endregion

    private void ShowNewLevelEffect()
    {
        // While isShowBossEffect is set, the new-level effect is skipped entirely. Otherwise an
        // existing instance is reactivated rather than duplicated.
        if (!isShowBossEffect)
        {
            //更新新关卡进度条
            if (newLevelEffect != null)
            {
                newLevelEffect.SetActive(true);
            }
            else
            {
                newLevelEffect = transform.AddChild(newLevelEffectPrefab);
            }
        }
    }

    /// <summary>
    /// 用于引导未开启关卡
    /// 不在此计算，在动画之后调用
    /// </summary>
    public void ShowOpenNewEffect()
    {
    }
    #endregion

    #region 跳转关卡
    /// <summary>
    /// Sets CurLevelID before calling enterGame. Only OK proceeds; the three listed failures each
    /// show a tip, and any other result does nothing.
    /// </summary>
    public void StartGame()
    {
        MusicManager.instance.PlayBtnClick();
        ModelLevelManager.instance.CurLevelID = levelId;
        AldeniaManager.instance.logSender.SendPageLog(false, "关卡列表界面", "打开关卡" + levelId, "");
        EnterGameResult result = ModelLevelManager.instance.enterGame();
        if (result == EnterGameResult.OK)
        {
            // Uses mes from the last RefreshLevel. The LastEnterLevel value saved here is what
            // LoadGameSceneUI.Show later reads for its log.
            LTUIInterface.instance.CurLevelType = (LevelType)mes.Full_Message.levelType;
            LTUIInterface.instance.CurChallengeId = -1;
            GameDataManager.setVal(G_DataType.LastEnterLevel, levelId);
            UIManager.instance.ShowPanel(PanelNames.DemoStartPanel, 150);
        }
        else if (result == EnterGameResult.EnergyNoEnough)
        {
            UIManager.instance.showAlertTip("体力不足，无法进入关卡！");
        }
        else if (result == EnterGameResult.Locked)
        {
            UIManager.instance.showAlertTip(LanguageManager.GetString("上一关尚未通过，无法进入游戏！"));
        } else if (result == EnterGameResult.NotEnoughStar)
        {
            UIManager.instance.showAlertTip("已获得星星数不足，无法开启本关卡！");
        }
    }
    #endregion

    #region 曲线
    private Image openLine1;
    private Image openLine2;

    /// <summary>
    /// 重新设置一条线
    /// 高度： 直接是否之前长度并且太大
    /// 角度： 凹凸角度
    /// </summary>
    private void ResetOneLine(Image line, Vector2 start, Vector2 end)
    {
        // Height is the distance scaled up by normalcale and then truncated to an int, so points
        // 80 units apart with normalcale 0.8 give a height of about 100.
        float length = Vector2.Distance(start, end) / normalcale;//相差距离
        line.rectTransform.sizeDelta = new Vector2(lineWidth, (int)length);
        float difYEnd = end.y - start.y;
        float difXEnd = end.x - start.x;

        float atan = Mathf.Atan((end.y - start.y) / (end.x - start.x));//相邻两点之间连线与x轴的夹角（弧度）

        float angle = GetAngle(start, end);

        line.transform.localEulerAngles = new Vector3(0f, 0f, angle);

        // Both connectors of the level whose id equals getLevelLength are hidden, and all others
        // are shown. If RefreshLine runs after RefreshLevel, this overrides the every-tenth-level
        // hiding done there.
        if (levelId == ModelLevelManager.instance.getLevelLength())
        {
            line.gameObject.SetActive(false);
        }
        else
        {
            line.gameObject.SetActive(true);
        }
    }

    public void RefreshLine()
    {
    }

    /// <summary>
    /// Draws line from this item's position to its middle point (own position plus the middlePos
    /// offset), and line2 from that middle point on to next's position, all in local coordinates.
    /// next must not be null.
    /// </summary>
    public void RefreshLine(LevelItem next)
    {
        Vector2 started = transform.localPosition + middlePos.localPosition;
        Vector2 end = new Vector2(transform.localPosition.x, transform.localPosition.y);
        Vector2 last = new Vector2(next.transform.localPosition.x, next.transform.localPosition.y);

        ResetOneLine(line, end, started);
        ResetOneLine(line2, started, last);
    }

    /// <summary>
    /// 这个函数是获得图片的角度
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <returns></returns>
    public float GetAngle(Vector2 start, Vector2 end)
    {
        float atan = Mathf.Atan((end.y - start.y) / (end.x - start.x));//相邻两点之间连线与x轴的夹角（弧度）

        // 3.1415926535 is pi, so this converts radians to degrees.
        atan = atan / 3.1415926535f * 180;//转化成度数

        float result;

        if(end.y >= start.y && end.x > start.x)//第一象限
        {
            result = 270f + atan;
        }
        else if(end.y > start.y && end.x < start.x)//第二象限
        {
            result = atan + 90f;
        }
        else if(end.y < start.y && end.x > start.x)//第四象限
        {
            result = 270f + atan;
        }
        else if(end.y < start.y && end.x < start.x)//第三象限
        {
            result = atan + 90f;
        }
        else if (end.y == start.y && end.x < start.x)//正x轴
        {
            result = 0f;
        }
        else//正y轴
        {
            result = 90f;
        }

        return result;
    }
    #endregion
}
