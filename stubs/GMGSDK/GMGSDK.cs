// Stand-in for the GMG ad and promotion SDK (an outside service): it has no ads (no video is
// watched: the callback answers failure on the next frame) and no promotions (an empty list);
// promotion logs are printed. The game hands it its SDKCallback (SetSDKCallback); when the game is
// ready to start the SDK asks it once for the player's data, and prints it.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum PushType { AdType }

public enum AdPlayResultCode { AdPlayResultCodeFailed, AdPlayResultCodeUnAPKReady, AdPlayResultCodeExceedCount }

public class GameShowData
{
    public int id;
    public string icon;
    public string img;
    public string title;
    public Action<int> clickEvt;
}

public static class GMGSDK
{
    public static SDKCallback sdkCallback;

    public static void SetSDKCallback(SDKCallback callback)
    {
        sdkCallback = callback;
        Debug.Log("[ad sdk] game data: " + callback.GetUserData());
    }

    public static bool hasAdType(PushType type) { return false; }

    public static void ShowAdAndVideo(int pos, Action<bool, PushType, AdPlayResultCode, int> callback)
    {
        Debug.Log("[ad sdk] ShowAdAndVideo " + pos + ": no video watched");
        if (callback != null)
            EngineLoop.Schedule(Time.time, () => callback(false, PushType.AdType, AdPlayResultCode.AdPlayResultCodeFailed, 0));
    }

    public static void GetGamePromotionData(bool refresh, int pos, Action<List<GameShowData>> callback)
    {
        if (callback != null) EngineLoop.Schedule(Time.time, () => callback(new List<GameShowData>()));
    }

    public static void SendGamePromotionLog(int pos, int id)
    {
        Debug.Log("[ad sdk] promotion log " + pos + " " + id);
    }
}
