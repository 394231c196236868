using UnityEngine;
using System.Xml;

/// <summary>
/// 数据控制: the build's flags, read at boot from Resources/XML/DataController.xml or the build's
/// own file (&lt;DataController&gt;&lt;IsIPTV&gt;false&lt;/IsIPTV&gt;...); a flag the file lacks takes the
/// caller's default.
/// </summary>
public class DataController
{
    public static bool IsIPTV;
    public static bool IsIos;

    private static XmlDocument settings;

    private static DataController _instance;
    public static DataController instance
    {
        get
        {
            if (_instance == null)
                _instance = new DataController();
            return _instance;
        }
    }

    /// <summary>
    /// Reads the build's flags at boot: XML/DataController, or XML/DataController_&lt;build&gt; for
    /// another build (IPTV, iOS).
    /// </summary>
    public static void Load(string build)
    {
        TextAsset asset = Resources.Load<TextAsset>(string.IsNullOrEmpty(build) ? "XML/DataController" : "XML/DataController_" + build);
        settings = null;
        if (asset != null)
        {
            settings = new XmlDocument();
            settings.LoadXml(asset.text);
        }
        IsIPTV = Flag("IsIPTV", false);
        IsIos = Flag("IsIos", false);
    }

    private static bool Flag(string name, bool defaultValue)
    {
        XmlNode node = settings == null ? null : settings.DocumentElement[name];
        return node == null ? defaultValue : bool.Parse(node.InnerText);
    }

    /// <summary>
    /// Whether the channel uses the validation (standard) layout of the gift panels.
    /// </summary>
    public bool UseValidateUI(bool defaultValue = false)
    {
        return Flag("UseValidateUI", defaultValue);
    }

    /// <summary>
    /// Whether the channel uses the small-button layout.
    /// </summary>
    public bool IsSmallBtnUI()
    {
        return Flag("IsSmallBtnUI", false);
    }

    /// <summary>
    /// Whether this is an operator's (carrier's) build, where purchase buttons are hidden.
    /// </summary>
    public bool IsOperator()
    {
        return Flag("IsOperator", false);
    }

    /// <summary>
    /// The server's switch for the operator layout; unset gives the default.
    /// </summary>
    public bool OperatorParamBool(bool defaultValue = false)
    {
        return ServerData.GetBoolParam("isOperator", defaultValue);
    }

    /// <summary>
    /// Whether the result screen shows an offer.
    /// </summary>
    public bool IsShowPushInResult()
    {
        return Flag("IsShowPushInResult", true);
    }

    /// <summary>
    /// iOS: whether the store's rating view is to be asked for once after a level.
    /// </summary>
    public static bool Is_ShowCommentView = false;

    public void ShowCommentView()
    {
        Debug.Log("[ios] comment view");
    }

    /// <summary>
    /// The buy button's word: "购买" in the validation (standard) layout, "领取" otherwise;
    /// defaultValue stands for the layout flag when the data file lacks it.
    /// </summary>
    public string GetButtonWord(bool defaultValue = true)
    {
        return LanguageManager.GetString(UseValidateUI(defaultValue) ? "购买" : "领取");
    }

    /// <summary>
    /// The word after a price on a buy button: none in the validation layout (the button says
    /// 购买), "领取" otherwise.
    /// </summary>
    public string AddButtonWord(bool defaultValue = true)
    {
        return UseValidateUI(defaultValue) ? "" : LanguageManager.GetString("领取");
    }

    /// <summary>
    /// Keeps the items a paid quick upgrade or one-key evolution was bought for, under the
    /// reason's name ("UpgradeItemId_OnKeyEvolution": "852,31"), so a later reward order can
    /// raise them again.
    /// </summary>
    public void SaveUpgradeItemId(DealReason reason, int itemId)
    {
        string key = "UpgradeItemId_" + reason;
        string ids = PlayerUtils.GetString(key, "");
        if (("," + ids + ",").Contains("," + itemId + ","))
            return;
        PlayerUtils.Save(key, ids.Length == 0 ? itemId + "" : ids + "," + itemId);
    }

    /// <summary>
    /// The items kept by SaveUpgradeItemId under a reason's name, at most count of them, in the
    /// order they were bought; none when nothing was kept.
    /// </summary>
    public System.Collections.Generic.List<int> GetUpgradeItemId(string reason, int count)
    {
        var list = new System.Collections.Generic.List<int>();
        foreach (string id in PlayerUtils.GetString("UpgradeItemId_" + reason, "").Split(','))
            if (id.Length > 0 && list.Count < count)
                list.Add(int.Parse(id));
        return list;
    }

    /// <summary>
    /// Whether the channel SDK's sign-in succeeded (its stand-in never signs in).
    /// </summary>
    public static bool s_Is_LoginSuccess;

    /// <summary>
    /// 超惠礼包 (gift 1021): offered unless the server turns it off; bought once its item is owned.
    /// </summary>
    public static bool IsShowSuperPrivilegeGift()
    {
        return ServerData.GetBoolParam("isShowSuperPrivilegeGift", true);
    }

    public static bool IsSuperPrivilegeBought()
    {
        return ItemManager.instance.GetItem(1021).Count > 0;
    }

    /// <summary>
    /// 专属礼包 (gift 1050): bought once its contents, items 31, 304 and 854, are all owned.
    /// </summary>
    public static bool IsBoughtZhuanshuGift()
    {
        return ItemManager.instance.GetItem(31).Count > 0 && ItemManager.instance.GetItem(304).Count > 0 && ItemManager.instance.GetItem(854).Count > 0;
    }

    /// <summary>
    /// 人民币价格, e.g. "6元".
    /// </summary>
    public string GetChinesePrice(float money)
    {
        return money + "元";
    }

    /// <summary>
    /// The negative (free video) ad slots the server opens; none while its params are unset.
    /// </summary>
    public static System.Collections.Generic.List<int> hasVideoPos = new System.Collections.Generic.List<int>();

    /// <summary>
    /// 推广: whether the promotion ad buttons are shown (服务器控制).
    /// </summary>
    public static bool IsPromotion
    {
        get { return ServerData.GetBoolParam("isPromotion", false); }
    }

    /// <summary>
    /// iOS: heroes 101 then 106 are won by watching videos, one nine-grid piece a video
    /// (LightATMPanel); the hero being won is the first of them not owned.
    /// </summary>
    public bool IsIOSVideoGetRole()
    {
        return IsIos && ItemManager.instance.GetItem(GetIOSVideoCurrentRoleID()).Count <= 0;
    }

    public int GetIOSVideoCurrentRoleID()
    {
        return ItemManager.instance.GetItem(101).Count <= 0 ? 101 : 106;
    }

    /// <summary>
    /// The hero the next videos unlock.
    /// </summary>
    public int IOSNexunlockRole()
    {
        return GetIOSVideoCurrentRoleID();
    }

    /// <summary>
    /// Videos needed for a hero: the nine pieces unless the server says otherwise.
    /// </summary>
    public int GetIOSVideoCurrentRoleCount()
    {
        return ServerData.GetIntParam("iosVideoRoleCount", 9);
    }
}
