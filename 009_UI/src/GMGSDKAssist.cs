/*
 * Wraps the GMGSDK ad calls. It checks whether an ad placement can be offered and plays a video.
 * On success it grants an item and shows a tip; on failure it shows the reason; in both cases it
 * then reports the result. In the Unity editor the position check returns false and playback
 * counts as a success.
 */
using System;
using UnityEngine;

public static class GMGSDKAssist
{
    /// <summary>
    /// 是否支持 广告 （这里逻辑与 优化洗牌的 功能现阶段的表现保持一致，广告表现会覆盖优化洗牌）
    /// </summary>
    /// <returns></returns>
    public static bool isAdsOpen()
    {
        // Ignores placements and asks the SDK only whether it supports the ad type.
        return GMGSDK.hasAdType(PushType.AdType);
    }

    /// <summary>
    /// 新逻辑
    /// </summary>
    /// <param name="AdsPos"></param>
    /// <returns></returns>
    public static bool isAdsOpen(int AdsPos)
    {
        if (Application.isEditor)
        {
            return false;
        }
        if (AdsPos == -1) {
            Debug.LogError("222");
        }
        // With no known video placements, every position is rejected. Otherwise a negative
        // position must appear in hasVideoPos (for example, -3 passes only if the list holds -3),
        // while any position of 0 or more falls back to the SDK ad-type check.
        if(DataController.hasVideoPos.Count > 0)
        {
            if (AdsPos == -1)
            {
                Debug.LogError("33333");
            }
            if (AdsPos < 0)
            {
                if (AdsPos == -1)
                {
                    Debug.LogError("1111");
                }
                return DataController.hasVideoPos.Contains(AdsPos);
            }
            else
            {
                return GMGSDK.hasAdType(PushType.AdType);
            }
        }
        else
        {
            return false;
        }

    }

    public static void AndroidPlayVideo(int _pos, int _itemId = 0, int _itemCount = 0, CallBack_Void_B _callBack = null)
    {
        // In the editor the reward is granted directly, only when _itemId is positive and the item
        // exists, and a non-null callback receives true.
        if (Application.isEditor)
        {
            if (_itemId > 0)
            {
                Item item = ItemManager.instance.GetItem(_itemId);
                if (item != null)
                {
                        ItemManager.instance.AddItem(_itemId, _itemCount);
                        UIManager.instance.showAlertTip("恭喜获得" + _itemCount + item.name);
                }
            }
            if (_callBack != null)
            {
                _callBack(true);
            }
        }
        else
        {
            // On device the SDK reports back through this lambda; the reward or tip comes first,
            // so the callback sees the item already added.
            GMGSDK.ShowAdAndVideo(_pos, (_result, _type, _code, _time) =>
            {
                Debug.LogError("ADPOs=="+_pos);
                if (_result)
                {
                    // Both id and count must be non-zero, so an _itemCount of 0 grants nothing yet
                    // still reports success.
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
                    // Failure tips appear only for results of the ad type; other failures just
                    // pass false to the callback.
                    if (_type == PushType.AdType)
                    {
                        switch (_code)
                        {
                            case AdPlayResultCode.AdPlayResultCodeUnAPKReady:
                                UIManager.instance.showAlertTip("广告CD正在运输途中，请稍候再试！");
                                break;
                            case AdPlayResultCode.AdPlayResultCodeExceedCount: 
                                UIManager.instance.showAlertTip("今天视频已看完，明天再来!");
                                break;
                            case AdPlayResultCode.AdPlayResultCodeFailed: 
                                UIManager.instance.showAlertTip("视频未加载完毕或播放失败!");
                                break;
                            default:
                                UIManager.instance.showAlertTip("视频未加载完毕或播放失败!");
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
