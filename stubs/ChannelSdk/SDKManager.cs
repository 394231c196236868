// Stand-in for the channel SDK behind SDKManager (an outside service): sign-in leaves the player
// not signed in, no ad or video is shown, banners, pause and exit are only logged; not a low-end
// device. GameChannel: None is a build on no channel SDK.
using UnityEngine;

public enum GameChannel { None, Qhoo, Anzhi }

public class SDKManager
{
    public static readonly SDKManager instance = new SDKManager();
    public readonly ChannelSDK sdkInstance = new ChannelSDK();
    public bool lowDevice { get { return false; } }
}

public class ChannelSDK
{
    static void Log(string s) { Debug.Log("[channel sdk] " + s); }

    public void Login() { Log("Login: not signed in"); }
    public void ShowAD() { Log("ShowAD: no ad shown"); }
    public void ShowInitBanner(bool show) { Log("ShowInitBanner " + show); }
    public void OnGamePause() { Log("OnGamePause"); }
    public void ExitGame() { Log("ExitGame"); }
}
