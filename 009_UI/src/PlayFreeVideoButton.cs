/*
 * Plays a rewarded video, then grants diamonds and coins. OnClickPlayVideo clamps the slot and
 * routes through IosFreeVideoManager on iOS or GMGSDKAssist on Android. On a successful result it
 * adds giveDiamondNum of item 1 and giveCoinNum of item 2, each with its own alert, and then
 * invokes onEvent. In the editor the same rewards and event run without playing a video.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayFreeVideoButton : MonoBehaviour {

    /// <summary>
    /// A zero amount skips that grant and its alert.
    /// </summary>
    [HowinInspectorLabel("免费+的钻石")]
    public int giveDiamondNum = 0;
    [HowinInspectorLabel("免费+的金币")]
    public int giveCoinNum = 0;
    public UnityEvent onEvent;

    /// <summary>
    /// 播放按钮
    /// </summary>
    public void OnClickPlayVideo(int pos)
    {
        // pos is forced into -4..-1; for example, 0 becomes -1 and -7 becomes -4.
        int m_pos = Mathf.Clamp(pos,-4,-1);
        //播放视频
        HowinLog.Log("m_pos",m_pos);
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IosFreeVideoManager.PlayVideo(m_pos,0,0, delegate(bool result)
             {
                 // A false result grants nothing and does not invoke onEvent.
                 if (result)
                 {
                     if (giveDiamondNum != 0)
                     {
                         ItemManager.instance.AddItem(1, giveDiamondNum);
                         UIManager.instance.showAlertTip("恭喜获得" + giveDiamondNum + "个钻石");
                     }

                     if (giveCoinNum != 0)
                     {
                         ItemManager.instance.AddItem(2, giveCoinNum);
                         UIManager.instance.showAlertTip("恭喜获得" + giveCoinNum + "个金币");
                     }

                     if (onEvent != null)
                     {
                         onEvent.Invoke();
                     }
                 }
             });
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            GMGSDKAssist.AndroidPlayVideo(m_pos,0,0, delegate(bool result)
            {
                if (result)
                {
                    if (giveDiamondNum != 0)
                    {
                        ItemManager.instance.AddItem(1, giveDiamondNum);
                        UIManager.instance.showAlertTip("恭喜获得" + giveDiamondNum + "个钻石");
                    }

                    if (giveCoinNum != 0)
                    {
                        ItemManager.instance.AddItem(2, giveCoinNum);
                        UIManager.instance.showAlertTip("恭喜获得" + giveCoinNum + "个金币");
                    }

                    if (onEvent != null)
                    {
                        onEvent.Invoke();
                    }
                }
            });
        }
        else if (Application.isEditor)
        {
            // Reached only when the platform is neither iPhone nor Android; rewards are given here
            // only inside the editor.
            if (giveDiamondNum != 0)
            {
                ItemManager.instance.AddItem(1, giveDiamondNum);
                UIManager.instance.showAlertTip("恭喜获得" + giveDiamondNum + "个钻石");
            }

            if (giveCoinNum != 0)
            {
                ItemManager.instance.AddItem(2, giveCoinNum);
                UIManager.instance.showAlertTip("恭喜获得" + giveCoinNum + "个金币");
            }

            if (onEvent != null)
            {
                onEvent.Invoke();
            }
        }
    }
    public void OnclickAndroidVideoPlay(int pos)
    {
    }

}
