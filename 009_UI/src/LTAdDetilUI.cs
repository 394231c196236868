/*
 * Detail panel for a promotion entry, opened by LTAdButton. Show opens the panel through UIManager
 * above the current top panel and stores the entry and slot on the static instance set in Awake.
 * It then starts the image download. TextureComplete fills the background and description and
 * sends the promotion log. The confirm button fires the entry's click callback with the slot id.
 */
using UnityEngine;
using UnityEngine.UI;

public class LTAdDetilUI : MonoBehaviour,IDownTexture
{
    /// <summary>
    /// Assigned in Awake; Show uses it immediately after ShowPanel.
    /// </summary>
    public static LTAdDetilUI instance;

    public RawImage imgBG;
    public Text textDescribe;

    [HowinInspectorBoxStart(true)]
    [HowinInspectorLabel("测试icon")]
    public string img = "http://s6.sinaimg.cn/orignal/4b677f2c290176f4c95b5";
    [HowinInspectorLabel("测试TIle")]
    [HowinInspectorBoxEnd]
    public string title = "测试的应用";

    GameShowData m_GameShowData;
    private LTAdPos adPos;

    void Awake()
    {
        instance = this;
    }

    public static void Show(LTAdPos adPos, GameShowData _data)
    {

        // Z is 500 above the current top panel, so this panel draws over it.
        UIManager.instance.ShowPanel(PanelNames.LTAdDetilUI, UIManager.instance.GetTopPanelZ() + 500);
        instance.m_GameShowData = _data;
        instance.adPos = adPos;
        instance.Refresh();
    }

    void Refresh()
    {
        if (m_GameShowData != null)
        {
            StartDownImg();
        }
    }
    void StartDownImg()
    {
        // The background comes from the entry's img field, not its icon.
        if (string.IsNullOrEmpty(m_GameShowData.img)) return;
        TextureTool.DownTexture(m_GameShowData.img, this);
    }


    /// <summary>
    /// 关闭按键
    /// </summary>
    public void OnClose()
    {
        UIManager.instance.HidePanel(PanelNames.LTAdDetilUI, true);
    }
    /// <summary>
    /// 点击广告面板上的确定按键 即跳转
    /// </summary>
    public void OnClickAdButton()
    {
        HowinLog.Log ("LTAD OnClick");
        if (m_GameShowData.clickEvt != null)
        {
            m_GameShowData.clickEvt((int)adPos);
        }
    }

    public bool IsActive()
    {
        return isActiveAndEnabled;
    }

    /// <summary>
    /// 图片下载回调
    /// </summary>
    /// <param name="url"></param>
    /// <param name="texture"></param>
    public void TextureComplete(string url, Texture2D texture)
    {
        // A null texture leaves the old background and skips the promotion log.
        if (texture == null)
            return;
        imgBG.texture = texture;
        if (textDescribe != null)
        {
            textDescribe.text = string.IsNullOrEmpty(m_GameShowData.title) ? "" : m_GameShowData.title;
        }
        //发送资源下载完成确认,正式开始推广记录
        GMGSDK.SendGamePromotionLog((int)adPos, m_GameShowData.id);
    }

}
