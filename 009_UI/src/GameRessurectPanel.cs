using UnityEngine;

/// <summary>
/// 复活界面: offered when the player dies in a level. Each time it shows (and when the VIP panel
/// opened over it closes, a VIP level may have been bought) it shows the free VIP revive if one is
/// left today, otherwise the paid one.
/// </summary>
public class GameRessurectPanel : MonoBehaviour
{
    public static GameRessurectPanel instance;

    public GameObject FreeResurrectBtn;//VIP免费复活
    public GameObject PayResurrectBtn;//付费复活

    void Awake()
    {
        instance = this;
    }

    public void OnEnable()
    {
        bool free = VipManager.instance.CanVipResurrectToday();
        FreeResurrectBtn.SetActive(free);
        PayResurrectBtn.SetActive(!free);
    }
}
