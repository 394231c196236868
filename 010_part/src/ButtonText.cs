/*
 * Holds button labels as mutable statics. Init overwrites them based on the SDK channel and a
 * server parameter, so callers see the final text only after Init has run.
 */
using UnityEngine;

public class ButtonText  {

    public static string OneKeyUpgradeRole = "一键满级";
    public static string OneKeyUpgradeEquipMent = "一键满级";
    public static string OneKeyUpgradeWeapon = "一键进化";
    public static string OneKeyUpgradePet = "一键进化";
    public static string PushUpgrade = "升级";

    public static string buyButtonText = "购  买";

    public static void Init()
    {
        //CU sdk的包
        if (AldeniaManager.instance.aldeniaSDK.IsCU())
        {
            OneKeyUpgradeRole = "购买人物一键满级";
            OneKeyUpgradeEquipMent = "购买武器一键满级";
            OneKeyUpgradeWeapon = "购买一键进化武器";
            PushUpgrade = "购买升级";
        }
        // Only a buttonPayConfig value of 1 swaps the buy label; any other value keeps the
        // default.
        if (ServerData.GetIntParam("buttonPayConfig",0) == 1)
        {
            buyButtonText = "确  认";
        }
      
    }
    
   
}
