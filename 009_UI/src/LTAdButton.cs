/*
 * Shows one promotion ad slot as a button. Awake wires the first child's Button to OnClick. For
 * the 按钮跳转 type it also finds the RawImage and the optional Text, then hides the button. Each
 * OnEnable asks GMGSDK.GetGamePromotionData for the slot in adPos and keeps the first entry
 * returned. The 按钮跳转 type then downloads the icon through TextureTool and reveals the button only
 * in TextureComplete, while other types reveal it at once. A click either fires the entry's click
 * callback or opens LTAdDetilUI with the entry.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 原生广告按钮
/// </summary>
public class LTAdButton : MonoBehaviour,IDownTexture
{
    /// <summary>
    /// adPos, cast to int, is the slot id sent to GMGSDK and passed to the entry's click callback.
    /// </summary>
    [HowinInspectorLabel("原生广告位置")]
    public LTAdPos adPos;
    /// <summary>
    /// Inside the editor, the 按钮跳转 type builds its entry from this icon and the title below instead
    /// of the returned list.
    /// </summary>
    [HowinInspectorLabel("测试icon")]
    [HowinInspectorBoxStart(true)]
    public string icon = "http://s6.sinaimg.cn/orignal/4b677f2c290176f4c95b5";
    [HowinInspectorLabel("测试TIle")]
    [HowinInspectorBoxEnd]
    public string title = "测试的应用";

    public LTADButtonType adType;
    private GameObject btnObj;
    /// <summary>
    /// 图片展现
    /// </summary>
    private RawImage img;
    private GameShowData data;
    private Text txt;



    void Awake()
    {
        // Every type uses child 0 as the clickable object and registers OnClick on its Button.
        if (adType != LTADButtonType.按钮跳转)
        {
            btnObj = transform.transform.GetChild(0).gameObject;
            Button btn = btnObj.GetComponent<Button>();

            btn.onClick.AddListener(OnClick);
        }
        else
        {
            // With no child the component deactivates its GameObject and returns before btnObj is
            // assigned.
            if (transform.childCount == 0)
            {
                gameObject.SetActive(false);
                return;
            }

            btnObj = transform.transform.GetChild(0).gameObject;
            Button btn = btnObj.GetComponent<Button>();

            btn.onClick.AddListener(OnClick);

            img = btnObj.GetComponent<RawImage>();
            if(btnObj.transform.childCount > 0)
            {
                txt = btnObj.transform.GetChild(0).GetComponent<Text>();
            }

            // Stays hidden until TextureComplete receives a texture.
            btnObj.SetActive(false);
        }

    }
    void OnClick()
    {
        switch (adType)
        {
            case LTADButtonType.按钮跳转:
            HowinLog.Log ("LTAD OnClick");
                if (data.clickEvt != null)
                {
                    data.clickEvt((int)adPos);
                }
                break;
            case LTADButtonType.按钮打开界面跳转:
                // The detail panel opens only with a network connection and a loaded entry;
                // otherwise an alert asks the player to check the network.
                if (PaymentManager.instance.paymentSdk.isHaveInternet && data!=null)
                {
                    LTAdDetilUI.Show(adPos, data);
                }
                else
                {
                    UIManager.instance.showAlertTip("请检查网络连接！");
                }
                break;
        }


    }
	void OnEnable ()
    {
        if (!DataController.IsPromotion)//服务器控制
        {
            btnObj.SetActive(false);
            return;
        }

        // Hidden on every enable, so old content is not shown while the new request is pending.
        btnObj.SetActive(false);
        GMGSDK.GetGamePromotionData(true, (int)adPos,(List<GameShowData > datas) => 
        {
            HowinLog.Log("LTAD GetDataCallback",datas);
            // In the editor the 按钮跳转 type ignores the returned list and uses the Inspector icon
            // and title.
            if(Application.isEditor && adType == LTADButtonType.按钮跳转)
            {
                data = new GameShowData();
                data.icon = icon;
                data.title = title;
                StartDownImg();
            }
            else if (adType == LTADButtonType.按钮跳转)
            {
                // A null or empty list leaves the button hidden and the previous data unchanged.
                if(datas != null && datas.Count > 0)
                {
                    data = datas[0];
                    StartDownImg();
                }

            }
            else
            {
                if(datas != null && datas.Count > 0)
                {
                    data = datas[0];
                    btnObj.SetActive(true);
                }
            }
        });

    }
    void StartDownImg()
    {
        // Without an icon URL no download starts, so the button stays hidden.
        if (string.IsNullOrEmpty(data.icon)) return;
        TextureTool.DownTexture(data.icon,this);
    }

    /// <summary>
    /// TextureTool calls TextureComplete only while this returns true; a disabled button is skipped
    /// and gets no later call for that request.
    /// </summary>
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
        // A failed download delivers null, which keeps the button hidden and sends no log.
        if (texture == null) return;
        img.texture = texture;
        if (txt != null)
        {
            txt.text = string.IsNullOrEmpty(data.title) ? "" : data.title;
        }

        // The promotion log is sent only after the image is shown.
        btnObj.SetActive(true);

        //发送资源下载完成确认,正式开始推广记录
        GMGSDK.SendGamePromotionLog((int)adPos, data.id);
    }
}
