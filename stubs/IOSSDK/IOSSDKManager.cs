// Stand-in for the iOS SDK behind IOSSDKManager (an outside service): no video is watched (the
// callback answers failure on the next frame); its alert and join-group views are printed, and an
// alert's buttons are tapped only by a test (TapAlertButton, the buttons counted from 0).
using System;
using UnityEngine;

public enum AdResultCode { AdResultCodeUnReady, AdResultCodeExceedCount, AdResultCodeBuffTime }

public class IOSSDKManager
{
    public static readonly IOSSDKManager instance = new IOSSDKManager();

    public void ShowAdAndVideo(int pos, Action<bool, int, AdResultCode, int> callback)
    {
        Debug.Log("[ios sdk] ShowAdAndVideo " + pos + ": no video watched");
        if (callback != null)
            EngineLoop.Schedule(Time.time, () => callback(false, 1, AdResultCode.AdResultCodeUnReady, 0));
    }

    public void ShowIOSAlertView(string title, string message, string okButton, string cancelButton, Action<string> onButton)
    {
        Debug.Log("[ios sdk] alert " + title + ": " + message);
        alertCallback = onButton;
    }

    Action<string> alertCallback;

    public void TapAlertButton(int index)
    {
        Action<string> onButton = alertCallback;
        alertCallback = null;
        if (onButton != null) onButton(index.ToString());
    }

    public void ShowJoinGroupView() { Debug.Log("[ios sdk] ShowJoinGroupView"); }
}
