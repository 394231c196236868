/*
 * Decides which promotional gift panels pop up when a page is entered. CheckIsShowGift reads a
 * comma-separated list of underscore-separated entries, taken from m_test or from a server
 * parameter. For each entry that matches the page, it rolls a chance against an in-memory display
 * cap kept per gift and page. A gift counted as owned is swapped for a random unowned one from the
 * pool built by InitGiftsPool. The chosen gifts then open one per second from a coroutine, and the
 * newbie gift is moved to the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//推送礼包
public class GiftsPushManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until this component has woken.
    /// </summary>
    public static GiftsPushManager instance;
    //是否是测试服务器(测试服务器到配置表抽取)
    public bool Is_Test = false;
    /// <summary>
    /// Config string used in place of the server parameter when Is_Test is set; it uses the same
    /// format.
    /// </summary>
    public string m_test = "";
    //是否是展示该礼包
    private List<PushGiftType> m_ShowGiftList = new List<PushGiftType>();

    //展示的心滥次数
    //PushGiftType + pageoid
    private Dictionary<string, int> m_ShowGiftTimes = new Dictionary<string, int>();

    /// <summary>
    /// Records the page id passed to the latest CheckIsShowGift call.
    /// </summary>
    private int m_PageId = -1;

    //可抽取礼包池类型
    private int[] m_GiftsPool = { 1, 3, 4, 5 };

    /// <summary>
    /// Replacement candidates that were not owned when InitGiftsPool last ran. It is empty until
    /// that call, so no replacement is possible before it.
    /// </summary>
    private List<PushGiftType> m_CanBuyGiftsPool = new List<PushGiftType>();
    private string m_ServerString;     //从服务器获取的礼包参数配置

    void Awake()
    {
        instance = this;
    }

    //检查是否到触发礼包的对于界面
    public void CheckIsShowGift(int _pageId)
    {
        m_PageId = _pageId;

        if (Is_Test)
        {
            m_ServerString = m_test;
        }
        else
        {
            m_ServerString = ServerData.GetStringParam("ShowGiftsbox","");
        }
        

        // With no config the method returns before the Clear below, so the previous m_ShowGiftList
        // is left as it was.
        if (string.IsNullOrEmpty(m_ServerString))
        {
            return;
        }

        m_ShowGiftList.Clear();

        // Example config "3_2_50_1,5_2_100_3": on page 2, gift 3 can show at most once with the
        // roll below, and gift 5 up to three times. Fields 2 and 3 are parsed only for entries
        // that match the page. A missing or non-numeric field makes int.Parse or the array index
        // throw.
        string[] showData = m_ServerString.Split(',');
        int showDataLen = showData.Length;
        int showRand = 0;
        for (int i = 0; i < showDataLen; i++)
        {
            string[] data = showData[i].Split('_');

            //配置格式：流水线-触发场景-触发概率-触发次数上限
            if (int.Parse(data[1]) == _pageId)
            {
                PushGiftType _currgift = (PushGiftType)int.Parse(data[0]);

                // The cap key is built from the configured gift before any swap, for example
                // "RoleGift_2". A swapped-in gift therefore counts against the original gift's cap
                // for this page.
                string _key = _currgift + "_" + _pageId;

                
                //如果当前礼包已经购买，现阶段只有角色礼包
                //礼包购买之后，从礼包池重新抽取一个
                //礼包随机池
                //服务器出的礼包
                PushGiftType serverGift = PushGiftType.None;
                // An owned gift is replaced by a random unowned pool gift other than itself. If
                // none remains, the whole check stops and nothing is shown, including gifts queued
                // by earlier entries.
                if (CheckGiftIsBuy(_currgift))
                {
                    serverGift = GetRandomPushGift(_currgift);

                    if (serverGift != PushGiftType.None)
                    {
                        _currgift = serverGift;
                    }
                    else
                    {
                        m_ShowGiftList.Clear();
                        return;
                    }
                    
                }


                // Both branches roll the same way; the else branch first seeds a counter for a
                // gift and page not seen before. Counts live only in this dictionary, so they
                // start over whenever the component is recreated.
                if (m_ShowGiftTimes.ContainsKey(_key))
                {
                    if (m_ShowGiftTimes[_key] < int.Parse(data[3]))
                    {
                        // Random.Range over ints excludes 100 and gives 0 to 99. With <=, a chance
                        // of 50 passes on 51 of the 100 values, and a chance of 0 still passes on
                        // 0.
                        showRand = Random.Range(0, 100);
                        if (showRand <= int.Parse(data[2]))
                        {
                            m_ShowGiftList.Add(_currgift);
                            // The counter rises only when the gift is queued, so failed rolls do
                            // not use up the cap.
                            m_ShowGiftTimes[_key]++;
                        }
                    }
                }
                else
                {
                    m_ShowGiftTimes.Add(_key, 0);
                    if (m_ShowGiftTimes[_key] < int.Parse(data[3]))
                    {
                        showRand = Random.Range(0, 100);
                        if (showRand <= int.Parse(data[2]))
                        {
                            m_ShowGiftList.Add(_currgift);
                            m_ShowGiftTimes[_key]++;
                        }
                    }
                }
                
            }
        }

        // Showing is handed to a coroutine so that each panel opens one second after the previous
        // one.
        if (m_ShowGiftList != null && m_ShowGiftList.Count > 0)
        {
            StartCoroutine(ShowGiftPanel());
        }
    }

    //检查当前礼包是否为
    public bool CheckGiftIsBuy(PushGiftType _giftType)
    {
        // True means the gift should count as owned or not offerable, and callers skip or replace
        // it. On the OSX editor or in test iOS mode, the newbie gift is always treated as owned
        // and the free diamond gift never is. Unknown types log an error and also return true.
        switch (_giftType)
        {
            case PushGiftType.RoleGift:
                // Counts as owned once every role is unlocked.
                return RoleManager.instance.IsAllRoleUnlock();

            case PushGiftType.NewbieGift:
                if (Application.platform == RuntimePlatform.OSXEditor || TestIOS.instance.isTestIOS)
                {
                    return true;
                }
                // Counts as owned once the first-time newbie flag on LTUIInterface has turned
                // false.
                return !LTUIInterface.instance.UINewPlayerGifFirst;
                

            case PushGiftType.ExclusiveGift:
                // Owned only when all three items are held; if any one is missing, the gift stays
                // offerable.
                bool _isBuy = ItemManager.instance.GetItem(31).Count > 0 && ItemManager.instance.GetItem(304).Count > 0 && ItemManager.instance.GetItem(854).Count > 0;
                
                return _isBuy;

                //超级机器人礼包
            case PushGiftType.RobotGift:
                return ItemManager.instance.GetItem(ItemID.Robot).Count > 0;

            case PushGiftType.PetGift:
                return PetManager.SharedPetManager().IsAllPetGot();
            case PushGiftType.联通包月礼包:
                // The monthly gift is offerable only off iOS, outside test iOS mode, and when its
                // UI allows showing. The method returns the negation of that.
                bool _b =!DataController.IsIos && 
                    !TestIOS.instance.isTestIOS && 
                    GiftCUPayMonthlyUI.IsCanShow();
                return !_b;

            //白嫖钻石及黑洞大礼包
            case PushGiftType.FreeDiamondGift:
                if (Application.platform == RuntimePlatform.OSXEditor || TestIOS.instance.isTestIOS)
                {
                    return false;
                }

                // Outside the editor and test mode this gift is always reported as owned, so it
                // never enters the pool and is always swapped out.
                return true;

            //超级特权礼包
            case PushGiftType.超惠礼包:
				// Offerable only while the super privilege gift is enabled and not yet bought.
				if (DataController.IsShowSuperPrivilegeGift () && 
					!DataController.IsSuperPrivilegeBought())
					return false;
				return true;

            default:
                Debug.LogError("没有发现该礼包类型 " + _giftType);
                break;
        }

        return true;
    }

    //展示礼包界面
    IEnumerator ShowGiftPanel()
    {
        int _showGiftNums = m_ShowGiftList.Count;
        PushGiftType cur_PushGift = PushGiftType.None;

        // Only the first newbie gift found is moved to the end, so it opens last; the other gifts
        // keep their order.
        int _giftIndex = -1;

        for (int i = 0; i < _showGiftNums; i++)
        {
            if (m_ShowGiftList[i] == PushGiftType.NewbieGift)
            {
                _giftIndex = i;
                break;
            }
        }

        if (_giftIndex >= 0)
        {
            m_ShowGiftList.RemoveAt(_giftIndex);
            m_ShowGiftList.Add(PushGiftType.NewbieGift);

        }

        _showGiftNums = m_ShowGiftList.Count;

        for (int i = 0; i < _showGiftNums; i++)
        {
            cur_PushGift = m_ShowGiftList[i];
            // The wait comes before each panel, so the first panel opens one second after the
            // coroutine starts.
            yield return new WaitForSeconds(1f);
            ShowGift(m_ShowGiftList[i]);
        }

    }

    //检测礼包是否已经购买
    public bool giftIsbuyed(PushGiftType _gifttype)
    {
        // Reads a PlayerPrefs flag keyed by the numeric enum value, for example giftIsbuyed3 for
        // value 3. A missing key reads as 0, which means not bought.
        return PlayerPrefs.GetInt("giftIsbuyed" + (int)_gifttype).Equals(1);
    }

    //设置当前礼包已经购买
    public void SetGiftBuyed(PushGiftType _gifttype)
    {
        // Persists the flag read by giftIsbuyed. ShowGift consults it only for the role, newbie,
        // robot and pet gifts.
        PlayerPrefs.SetInt("giftIsbuyed" + (int)_gifttype, 1);
    }

    //展示礼包界面
    void ShowGift(PushGiftType _giftType)
    {
        // Panels that take a depth open 1500 above the current top panel's z. The role, newbie,
        // robot and pet panels are skipped when their PlayerPrefs flag is set; the rest open
        // whenever they are reached.
        switch (_giftType)
        {
            case PushGiftType.RoleGift:
                if (!giftIsbuyed(PushGiftType.RoleGift)) jueselibao.Show(UIManager.instance.GetTopPanelZ() + 1500, null);
                break;
            case PushGiftType.NewbieGift:
                if (!giftIsbuyed(PushGiftType.NewbieGift)) LittleGiftPanel.Show(UIManager.instance.GetTopPanelZ() + 1500, null);
                break;
            case PushGiftType.ExclusiveGift:
                zhuanshulibao.Show(UIManager.instance.GetTopPanelZ() + 1500); 
                break;
            case PushGiftType.RobotGift:
                if (!giftIsbuyed(PushGiftType.RobotGift)) RobotGiftPanel.Show(null, UIManager.instance.GetTopPanelZ() + 1500);
                break;
            case PushGiftType.PetGift:
                if (!giftIsbuyed(PushGiftType.PetGift)) chongwulibao.Show(UIManager.instance.GetTopPanelZ() + 1500, null);
                break;

            case PushGiftType.联通包月礼包:
                GiftCUPayMonthlyUI.Show();
                break;

            case PushGiftType.FreeDiamondGift:
                FreeDiamondGiftPanel.Show(UIManager.instance.GetTopPanelZ() + 1500);
                break;
			
			case PushGiftType.超惠礼包:
				SuperPrivilegeGift.Show (UIManager.instance.GetTopPanelZ () + 1500, null);
				break;

            default:
                Debug.LogError("没有发现该礼包类型 " + _giftType);
                break;
        }
    }

    //初始化礼包池
    public void InitGiftsPool()
    {
        // Rebuilds the replacement pool from the fixed candidates in m_GiftsPool, keeping those
        // that CheckGiftIsBuy reports as not owned. It must run before CheckIsShowGift if swaps
        // are to succeed.
        int length = m_GiftsPool.Length;
        m_CanBuyGiftsPool.Clear();
        for (int i = 0; i < length; i++)
        {
            if (!CheckGiftIsBuy((PushGiftType)m_GiftsPool[i]))
            {
                m_CanBuyGiftsPool.Add((PushGiftType)m_GiftsPool[i]);
            }
        }

    }

    //剔除掉已经购买了的--
    //剔除当前已经购买的礼包类型
    //当前礼包类型
    private PushGiftType GetRandomPushGift(PushGiftType _type)
    {
        // Draws uniformly from the pool gifts other than _type, checking ownership again, since
        // the pool reflects only the state at InitGiftsPool time. With pool {1,3,4} and _type 3
        // where 4 is now owned, the only candidate is 1. An empty result returns None.
        int _giftNums = m_CanBuyGiftsPool.Count;
        int _giftRand;
        List<PushGiftType> _LeftGifts = new List<PushGiftType>();

        for (int i = 0; i < _giftNums; i++)
        {
            if (m_CanBuyGiftsPool[i] == _type)
            {
                continue;
            }
            else if (!CheckGiftIsBuy(m_CanBuyGiftsPool[i]))
            {
                _LeftGifts.Add(m_CanBuyGiftsPool[i]);
            }
        }

        if (_LeftGifts != null && _LeftGifts.Count > 0)
        {
            _giftRand = Random.Range(0, _LeftGifts.Count);
            return _LeftGifts[_giftRand];
        }
        else
        {
            return PushGiftType.None;
        }
    }


}
