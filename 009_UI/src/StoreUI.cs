/*
 * Store panel. On enable, each StoreItem is initialised and two gifts are hidden unless their
 * DataController conditions hold. The remaining items are counted to decide whether paging arrows
 * appear, and half a second later the last item's visibility is set by platform. Show opens the
 * panel through UIManager with a minimum depth, and OnClose hides it after the reverse tween time.
 * Paging keeps cur_PageIndex within 0..m_PageAllCount-1, slides the item parent on iOS and
 * repaints the page dots.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class StoreUI : IptvPanel {

    public List<StoreItem> storeItems;

    /// <summary>
    /// Set in Awake; Show dereferences it, so the panel must have woken before initPage runs.
    /// </summary>
    public static StoreUI instance;
    public Transform contentPos;
    [HowinInspectorLabel("使用动画")]
    public bool OpenWithAni = false;
    public SimpleTweenAni OpenAni;
    public GameObject getFreeDiamondBtn;
    public GameObject objLeftBtn;
    public GameObject objRightBtn;
    [HowinInspectorLabel("动画时间")]
    public float AniTime = 0;

	public float leftPosX = 321;

	public float rightPosX = -272;

	private float middlePosX = 0;

    /// <summary>
    /// Delay read by closeDelay and set in OnClose.
    /// </summary>
    private float tempTime = 0;

    /// <summary>
    /// Items per page; when more visible items than this exist, both arrows appear.
    /// </summary>
    public int m_PageCount = 6;

    private int cur_PageIndex = 0;

    public int m_PageAllCount = 2;

    public float m_WidthAdd = 0;
    public float m_MoveAnimTime = 0.5f;
    public float m_HeightAdd = 0;
    private int m_ColumnNum = 2;
    // ios 需要  //
    private float m_EndItemFatherPos = 0;

    public RectTransform IOSTransItemFather;
    public Image[] nodes;
    void Awake() {
        instance = this;
       
    }
    public override void OnEnable() {
        // Counts items left visible; each hidden gift is subtracted again.
        int buyNum = 0;
        base.OnEnable();
        foreach (StoreItem item in storeItems) {

            item.Init();

            buyNum++;
            // Gift 1021 shows only when DataController allows it and it has not been bought. Gift
            // 1050 shows only when it has not been bought and the build is not iOS.
            if (item.Is_Gift && item.m_GiftID == 1021) {
                if (DataController.IsShowSuperPrivilegeGift() && !DataController.IsSuperPrivilegeBought()) {
                    item.gameObject.SetActive(true);
                }
                else {
                    item.gameObject.SetActive(false);
                    buyNum--;
                }
            } else if (item.Is_Gift && item.m_GiftID == 1050) {
                if (!DataController.IsBoughtZhuanshuGift() && !DataController.IsIos) {
                    item.gameObject.SetActive(true);
                } else {
                    item.gameObject.SetActive(false);
                    buyNum--;
                }
            }
        }
        // With m_PageCount 6, seven visible items enable the arrows and six hide them; nothing
        // changes if either arrow is unassigned.
        if (buyNum > m_PageCount) {
            if(objLeftBtn!=null && objRightBtn!=null){
            objLeftBtn.SetActive(true);
            objRightBtn.SetActive(true);
            }
        }
        else {
            if (objLeftBtn != null && objRightBtn != null) {
                objLeftBtn.SetActive(false);
                objRightBtn.SetActive(false);
            }
        }

        // The free diamond button is hidden unless running on iPhone or with TestIOS enabled.
        if (Application.platform != RuntimePlatform.IPhonePlayer && !TestIOS.instance.isTestIOS) {
            getFreeDiamondBtn.SetActive(false);
        }

        RefreshNodels();
        StartCoroutine(WiatForShowFree());
    }

    IEnumerator WiatForShowFree() {
        yield return new WaitForSeconds(0.5f);
       
        // On Android the last item follows the ads state, and on iPhone it is hidden; other
        // platforms leave it unchanged.
        if (Application.platform == RuntimePlatform.Android) { 
            if (GMGSDKAssist.isAdsOpen())
                storeItems[storeItems.Count - 1].gameObject.SetActive(true); 
            else 
                storeItems[storeItems.Count - 1].gameObject.SetActive(false);

        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            storeItems[storeItems.Count - 1].gameObject.SetActive(false);
        }
    }

    public static void Show(int depth = 0) {
        // Depths below 1200 become 1800: the default 0 turns into 1800, while 1500 is kept.
        if (depth < 1200) {
            depth = 1800;
        }
        UIManager.instance.ShowPanel(PanelNames.StorePanel, depth);
        instance.initPage();
    }

    private void initPage() {
        if (OpenWithAni) {
            OpenAni.PlayForward();
        }
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void OnClose() {
        if (OpenWithAni) {
            OpenAni.PlayReverse();
        }
        // Hiding waits AniTime when the reverse tween plays; otherwise WaitForSeconds(0) delays it
        // by about one frame.
        tempTime = OpenWithAni ? AniTime : 0;
        if (UIManager.instance.GetPanel(PanelNames.RobotGiftPanel)) {
            DemoSceneManager.instance.PrevBox.ShowRobotGiftCamera();
        }

        StartCoroutine("closeDelay");

    }

    IEnumerator closeDelay() {
        yield return new WaitForSeconds(tempTime);
        UIManager.instance.HidePanel(PanelNames.StorePanel, false);
    }


    /// <summary>
    /// 下一个页面
    /// </summary>
    public void OnClickNextPageBtn() {
        MusicManager.instance.PlayBtnClick();
        // Stops at the last page, so cur_PageIndex never exceeds m_PageAllCount-1.
        if (cur_PageIndex >= m_PageAllCount - 1)
            return;
        cur_PageIndex++;
        if (DataController.IsIos) {
            // Offset is -(m_WidthAdd+40) * columns * page; with m_WidthAdd 200 and page 1 it is
            // -240*2*1 = -480.
            m_EndItemFatherPos = -(m_WidthAdd + 40) * m_ColumnNum * cur_PageIndex;
            IOSTransItemFather.DOLocalMoveX(m_EndItemFatherPos, m_MoveAnimTime);
        }
        RefreshNodels();
    }
    /// <summary>
    /// 上一个页面
    /// </summary>
    public void OnClickPrePageBtn() {
        MusicManager.instance.PlayBtnClick();
        if (cur_PageIndex == 0)
            return;
        cur_PageIndex--;
        if (DataController.IsIos) {
            m_EndItemFatherPos = -(m_WidthAdd + 40) * m_ColumnNum * cur_PageIndex;
            IOSTransItemFather.DOLocalMoveX(m_EndItemFatherPos, m_MoveAnimTime);
        }
        RefreshNodels();
    }

    /// <summary>
    /// Highlights the dot at the current page index and resets all others.
    /// </summary>
    private void RefreshNodels() {
        for (int i = 0; i < nodes.Length; i++) {
            int n = i;
            if (n == cur_PageIndex){
                ImageUtil.SetSprite(nodes[i],"xuanren_yuanquan2");
            }
            else{
                ImageUtil.SetSprite(nodes[i], "xuanren_yuanquan1");
            }
        }
    }
    /// <summary>
    /// Only Android plays the reward video; other platforms ignore the click.
    /// </summary>
    public void OnclickFreeDiamond() {
        if (Application.platform == RuntimePlatform.Android) {
			GMGSDKAssist.AndroidPlayVideo(VedioType.COMMON, (int)VedioAwardID.SHOP_FREE_DIAMOND_ID, 10, null);
        }
    }
    /// <summary>
    /// Content dragged left of x 0 turns to the next page; otherwise it turns to the previous one.
    /// </summary>
    public void MoveGrid() {
        if (contentPos.localPosition.x < middlePosX) {
            OnClickNextPageBtn();
        }
        else {
            OnClickPrePageBtn();
        }
    }
}
