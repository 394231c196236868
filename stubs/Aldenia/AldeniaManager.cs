// Stand-in for the operator SDK behind AldeniaManager (an outside service): the player is not the
// operator's user and is not signed in; the gift-code and competition servers know nothing; its
// pages and ads are only logged; logSender prints what it is sent.
using System;
using UnityEngine;

public class AldeniaManager
{
    public static readonly AldeniaManager instance = new AldeniaManager();
    public readonly AldeniaSDK aldeniaSDK = new AldeniaSDK();
    public readonly LogSender logSender = new LogSender();
}

public class AldeniaSDK
{
    static void Log(string s) { Debug.Log("[operator sdk] " + s); }

    public string chanelId { get { return ""; } }
    public bool IsCU() { return false; }
    public string getUid() { return ""; }
    public string getNickName() { return ""; }
    public void showInitAd() { Log("showInitAd"); }
    public void showMailDialogT(string type) { Log("showMailDialogT " + type); }
    public bool showActivityPage(bool show) { Log("showActivityPage: no activity"); return false; }
    public void openOldRank(string arg, string type) { Log("openOldRank " + arg + " " + type); }
    public void JumpIntoGameType(string jumpType) { Log("JumpIntoGameType " + jumpType); }
    public void discount(string json) { Log("discount " + json); }
    public void getCDKeyData(string code) { Log("getCDKeyData '" + code + "': unknown code"); }
    public void GetCompetitionData(Action<string> callback)
    {
        Log("GetCompetitionData: no data");
        if (callback != null) EngineLoop.Schedule(Time.time, () => callback(null));
    }
}
