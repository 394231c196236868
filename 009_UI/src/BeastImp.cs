
/// <summary>
/// Implements BeastInterface by forwarding coin-count tips to the KillBeastPanel singleton.
/// </summary>
public class BeastImp : BeastInterface
{
    public void ShowCoinNumTips(int num, UnityEngine.Vector3 fromPos)
    {
        KillBeastPanel.instance.ShowCoinNumTips(num, fromPos);
    }
}
