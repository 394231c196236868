/*
 * Forwards a gun half-upgrade request to WeaponDriver when it exists. The isWork flag blocks
 * re-entrant calls while that request is in progress.
 */
using UnityEngine;

public class UIDriverControl : MonoBehaviour
{
    private bool isWork = false;
    public void OnGunUpgradeHalf()
    {
        if (isWork) return;
        isWork = true;
        if (WeaponDriver.instance != null)
        {
            WeaponDriver.instance.OnGunUpgradeHalf();
        }
        isWork = false;
    }
}
