// Stand-in for the GMG SDK's callback interface and reward item (an outside service): the game's
// Impy_GMGSSDK implements it and the boot hands it over (GMGSDK.SetSDKCallback); the SDK asks it
// only for the player's data.
using System.Collections.Generic;

public class GRewardItem
{
}

public interface SDKCallback
{
    void OnGotServerData(string data, List<GRewardItem> items);
    void UseUIMode(int modeId);
    void OnMailCountChanged(int count);
    int GetGameLevel(bool isMax);
    int GetMaxScore();
    string GetUserData();
    void JumpPage(string data);
    void ShowTips(string tip);
}
