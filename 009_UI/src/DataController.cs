using UnityEngine;
using System.Xml;

/// <summary>
/// 数据控制: the build's flags, read at boot from Resources/XML/DataController.xml
/// (&lt;DataController&gt;&lt;IsIPTV&gt;false&lt;/IsIPTV&gt;...); a flag the file lacks takes the caller's
/// default.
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

    static DataController()
    {
        TextAsset asset = Resources.Load<TextAsset>("XML/DataController");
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
}
