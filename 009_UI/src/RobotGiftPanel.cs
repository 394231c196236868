/*
 * Shows a purchase panel for a robot gift, with a 3D preview driven through DemoSceneManager's
 * PrevBox. Show opens the panel through UIManager, stores the caller's callback and runs initPage.
 * initPage picks one of two layouts: a countdown with a free-video offer, or a plain confirm
 * button. Buying goes through OnBuy and buyResult, and the video goes through OnPlayVedioGetRobot.
 * The flag field links buyResult and OnClose, so a successful purchase is never also reported to
 * the callback as a failure.
 */
using UnityEngine;
using System.Collections;

public class RobotGiftPanel : IptvPanel
{
    /// <summary>
    /// Set in Awake; Show dereferences it right after ShowPanel, so Awake must have run by then.
    /// </summary>
    private static RobotGiftPanel instance;
	public GameObject iosCountDownGift;
	public UnityEngine.UI.Slider countDownSlider;
	public UnityEngine.UI.Text countDownText;
	public GameObject ComfirmBtn;
    public PriceItem BuyPrice;
    /// <summary>
    /// The same price id feeds both the displayed price and the BuyItem call.
    /// </summary>
    int priceId = 57;

    CallBack_Void_B buyCallback;
    private float durationTime = 5f;
	private bool isPause = false;
    /// <summary>
    /// True only after a successful purchase; OnClose checks it so the callback is not sent false
    /// afterwards.
    /// </summary>
    private bool flag = false;

    void Awake()
    {
        instance = this;
    }

    public static void Show(CallBack_Void_B callback = null, int depth = 0)
    {
        UIManager.instance.ShowPanel(PanelNames.RobotGiftPanel,depth);
        // Replaces any earlier callback; null is allowed and every call site checks for it.
        instance.buyCallback = callback;
        instance.initPage();
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(PanelNames.RobotGiftPanel);
    }


    void initPage()
    {
        MusicManager.instance.PlayRobotGiftSound();
        // Cleared on each showing so an earlier purchase does not suppress this session's failure
        // report.
        flag = false;

        // The countdown layout appears only on iPhone or in test mode, and only while
        // FirstTimeGetRobot is still 0.
        if(Application.platform == RuntimePlatform.IPhonePlayer || TestIOS.instance.isTestIOS)
        {
            if(CommonDefine.FirstTimeGetRobot == 0)
            {
                iosCountDownGift.SetActive(true);
                ComfirmBtn.SetActive(false);
                StartCountDown();
            }
            else
            {
                iosCountDownGift.SetActive(false);
                ComfirmBtn.SetActive(true);
            }
        }
        else
        {   if(CommonDefine.FirstTimeGetRobot == 0)
            {
                iosCountDownGift.SetActive(false);
                ComfirmBtn.SetActive(true);
            }
            else
            {
                iosCountDownGift.SetActive(false);
                ComfirmBtn.SetActive(true);
            }
        }
        BuyPrice.Refresh(priceId,"");
        // 增加机甲的显示预览
        DemoSceneManager.instance.PrevBox.ShowRobotGift();
    }

    public void OnBuy()
    {
        DemoSceneManager.instance.PrevBox.HideRobotGiftCamera();
        // The preview camera is hidden for the payment and restored in buyResult whatever the
        // result.
        PayTools.BuyItem(21,priceId, 1,PayPos.GuideIPTVRobot,buyResult);
    }

    void buyResult(bool result)
    {
        DemoSceneManager.instance.PrevBox.ShowRobotGiftCamera();
        if (result)
        {
            // Set before OnClose so OnClose skips its own false callback.
            flag = true;
            if (buyCallback != null)
                buyCallback(result);
            OnClose();
            UIManager.instance.showAlertTip(LanguageManager.GetString("恭喜你获得机甲礼包"));
        }

    }

	public void StartCountDown()
    {
		durationTime = 5f;
		// With durationTime 5 the slider runs from 4 down to 0, because the slider value is always
		// durationTime minus 1.
		countDownSlider.maxValue = durationTime - 1;
		countDownSlider.gameObject.SetActive(true);

		// Stops any running countdown so a restart never runs two loops on the shared
		// durationTime.
		StopAllCoroutines();
		StartCoroutine("CountDown");
    }

    /// <summary>
    /// StartCountDown resets durationTime, so each countdown on the same instance runs in full.
    /// </summary>
    IEnumerator CountDown()
    {
       while (durationTime > 1f)
        {
			// While a video plays, the loop only yields frames, so no time is consumed.
			while(isPause)
				yield return 1;
			
			
			durationTime -= Time.deltaTime;
            // Clamping to exactly 1 ends the outer loop and leaves the slider at 0.
            if (durationTime < 1f)
                durationTime = 1f;
			
			SetCountDownText();	
            countDownSlider.value = durationTime - 1;
            yield return 1;
        }
        countDownSlider.gameObject.SetActive(false);
		OnCloseCount();
	}

	private void SetCountDownText()
	{
		// Truncates toward zero, so 3.7 shows "00:03"; the display runs from 00:04 to 00:01.
		countDownText.text = string.Format("00:0{0}", ((int)durationTime).ToString());
	}
	
	public void OnPlayVedioGetRobot()
	{
		MusicManager.instance.PlayBtnClick();
		isPause = true;
		// On success, FirstTimeGetRobot rises above 0, so the next initPage shows the confirm
		// layout; on failure the countdown resumes.
		IosFreeVideoManager.PlayVideo(-3,0,0,(_result)=>{
				if(_result)
				{
					// Stopping by name works because StartCountDown started the coroutine with the
					// same string.
					StopCoroutine("CountDown");
					
					CommonDefine.FirstUseGetRobotGift++;
					
					CommonDefine.FirstTimeGetRobot ++;
					
					UIManager.instance.showAlertTip("恭喜获得一次使用无敌机甲机会！");
					
					//播放视频成功
					DemoSceneManager.instance.PrevBox.ShowRobotGiftCamera();
					// Closes without calling buyCallback, unlike OnClose.
					OnClosePlayFreeGift();
				}else
				{
					isPause = false;
				}
			});		
	}
	
	
	private void OnClosePlayFreeGift()
	{
		DemoSceneManager.instance.PrevBox.Reset ();
		if(GameLevelsPanel.instance != null)
			GameLevelsPanel.instance.RobotGiftIcon.SetActive(ItemManager.instance.GetItem(ItemID.AddonRobotGift).Count <= 0);
		Hide();
	}


	private void OnCloseCount()
	{
		iosCountDownGift.SetActive(false);
		ComfirmBtn.SetActive(true);		
	}

    public void OnClose()
    {
        if(!flag)
        {
            if (buyCallback != null)
                buyCallback(false);
        }
        DemoSceneManager.instance.PrevBox.Reset();
        if(GameLevelsPanel.instance != null)
            GameLevelsPanel.instance.RobotGiftIcon.SetActive(ItemManager.instance.GetItem(ItemID.AddonRobotGift).Count <= 0);
        Hide();
    }
}
