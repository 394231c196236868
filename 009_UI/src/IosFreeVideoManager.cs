/*
 * Plays a free iOS video ad through IOSSDKManager and, on success, adds the given item and shows a
 * reward tip. Failures of ad type 1 get a tip chosen by result code, and the callback then
 * receives the result. In the editor the item is added at once and success is reported.
 */
using UnityEngine;

public class IosFreeVideoManager : MonoBehaviour
{
    /// <summary>
    /// Ios 免费获取视频
    /// </summary>
    /// <param name="_pos">免费视频广告位</param>
    /// <param name="_itemId">道具id</param>
    /// <param name="_itemCount">获取数量</param>
    /// <param name="_callBack"></param>
    public static void PlayVideo(int _pos,int _itemId,int _itemCount, CallBack_Void_B _callBack)
    {
        if (Application.isEditor)
        {
            // Unlike the device path, the editor grant needs only a positive id and skips the item
            // lookup and the tip.
            if (_itemId > 0)
            {
                ItemManager.instance.AddItem(_itemId, _itemCount);
            }
            if (_callBack!=null)
            {
                _callBack(true);
            }
        }
        else
        {
            IOSSDKManager.instance.ShowAdAndVideo(_pos, (_result, _type, _code, _time) =>
            {
                if (_result)
                {
                    // A zero id or count skips the reward, while the callback still gets true.
                    if (_itemId != 0 && _itemCount != 0)
                    {
                        Item item = ItemManager.instance.GetItem(_itemId);
                        if (item != null)
                        {
                            ItemManager.instance.AddItem(_itemId, _itemCount);
                            UIManager.instance.showAlertTip("恭喜获得" + _itemCount + item.name);
                        }
                    }
                }
                else
                {
                    // Only type 1 failures show a tip; others go straight to the callback.
                    if (_type == 1)
                    {
                        switch (_code)
                        {
                            case AdResultCode.AdResultCodeUnReady:
                                UIManager.instance.showAlertTip("视频未加载完毕或播放失败!");
                                break;
                            case AdResultCode.AdResultCodeExceedCount:
                                UIManager.instance.showAlertTip("今天视频已看完，明天再来!");
                                break;
                            case AdResultCode.AdResultCodeBuffTime:
                                UIManager.instance.showAlertTip("广告CD正在运输途中，请稍候再试！");
                                break;

                            // Unlisted codes show the generic failure tip and log the code.
                            default:
                                UIManager.instance.showAlertTip("视频未加载完毕或播放失败!");
                                Debug.LogError("广告未正常播放： "+ _code);
                                break;
                        }
                    }
                }

                if (_callBack != null)
                {
                    _callBack(_result);
                }
            });
        }
    }
}
