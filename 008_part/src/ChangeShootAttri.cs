using UnityEngine;

/// <summary>
/// 改变射击属性: when its trigger's event comes, the player's guns switch to shootType and/or
/// fire a temporary bullet (bulletPrefab with the values rbpcfg) until the trigger's end resets
/// them (PlayerControl.ResetShootType / UseTempBullet).
/// </summary>
public class ChangeShootAttri : MonoBehaviour
{
    public bool changeShootType;
    public BulletEmitterType shootType;
    public bool useTempBullet;
    public GameObject bulletPrefab;
    public BulletLevelPropertyConfig rbpcfg = new BulletLevelPropertyConfig();

    public void StartUpdate()
    {
        if (PlayerControl.Instance == null || PlayerControl.Instance.playerModelCtrl == null)
            return;
        if (changeShootType)
            PlayerControl.Instance.playerModelCtrl.ChangeShootType(shootType);
        if (useTempBullet)
            PlayerControl.Instance.playerModelCtrl.UseTempBullet(rbpcfg, bulletPrefab, true);
    }

    /// <summary>
    /// The prefab is not in the data (only its BulletID); without one the guns' own bullet flies
    /// with the temporary values.
    /// </summary>
    public void DeSerialize(ObstacleTriggerInfo info)
    {
        changeShootType = info.changeShootType;
        shootType = (BulletEmitterType)info.shootType;
        useTempBullet = info.useTempBullet;
        rbpcfg = new BulletLevelPropertyConfig();
        rbpcfg.bulletBombDamage = info.bulletBombDamage;
        rbpcfg.bulletBombRange = info.bulletBombRange;
        rbpcfg.bulletDamage = info.bulletDamage;
        rbpcfg.bulletNumber = info.bulletNumber;
        rbpcfg.bulletOffsets = info.bulletOffsets;
        rbpcfg.cdTime = info.cdTime;
        rbpcfg.minCdTime = info.minCdTime;
        rbpcfg.countChance = info.countChance;
        rbpcfg.countDamage = info.countDamage;
        rbpcfg.critChance = info.critChance;
        rbpcfg.moveSpeed = info.moveSpeed;
        rbpcfg.passChance = info.passChance;
        rbpcfg.shootRate = info.shootRate;
        rbpcfg.slowPercent = info.slowPercent;
        rbpcfg.slowTime = info.slowTime;
        rbpcfg.stunChance = info.stunChance;
    }
}
