// Stand-in for the analytics SDK's DevieceLogManager (an outside service): prints each step it is
// sent.
using UnityEngine;

public class DevieceLogManager
{
    public static readonly DevieceLogManager instance = new DevieceLogManager();

    void Send(string step) { Debug.Log("[analytics] " + step); }
    public void SendEnterGameStep() { Send("EnterGame"); }
    public void SendLoadingStart() { Send("LoadingStart"); }
    public void SendLoadingFinish() { Send("LoadingFinish"); }
    public void SendStartGameStep() { Send("StartGame"); }
}
