/*
 * Maps each UI panel to the name passed to UIManager, as in PauseUI's ShowPanel and HidePanel
 * calls. The first group are fixed names. The properties build the name on every read, adding an
 * "IPTV/" folder prefix when the static DataController.IsIPTV is true, so one caller reaches the
 * IPTV layout without its own branching. A few properties also choose between a standard and a
 * "_NotStandard" variant from a DataController instance check, and StorePanel picks an iOS-only
 * name. Because the name is recomputed on each access, a change to IsIPTV or to those checks shows
 * up on the next read.
 */
using UnityEngine;

/// <summary>
/// 界面名称
/// </summary>
public class PanelNames
{
    /// <summary>
    /// Compile-time constants: their values are copied into calling code at build time, and none
    /// gets the IPTV prefix, so each names the same panel on every platform. Some values differ
    /// from the member name, for example Resurrection is "ResurrectPanel" and GameOver is
    /// "GameOverPanel".
    /// </summary>
    public const string ShopPanel = "ShopPanel";
    public const string UpgradeMaxPanel = "UpgradeMaxPanel";
    public const string Resurrection = "ResurrectPanel";
    public const string GameOver = "GameOverPanel";
    public const string UnlockRole = "UnlockRolePanel";
    public const string ChargePanel = "ChargePanel";
    public const string ExitGame = "ExitGamePanel";
    public const string SevenDayReward = "SevenDayReward";
    public const string BackMainPanel = "BackMainPanel";
    public const string UseGamePropsPanel = "UseGamePropsPanel";
    public const string RankPanel = "RankPanel";
    public const string NoNetworkAlertView = "NoNetworkAlertView";
    public const string ExchangePanel = "ExchangePanel";
    public const string ActivityPanel = "ActivityPanel";
    public const string LotteryPanel = "LotteryPanel";
    public const string PopAdPanel = "PopAdPanel";
    public const string GifPanel = "GifPanel";
    public const string SkipCGPanel = "SkipCGPanel";
    public const string UpdateNicknamePanel = "UpdateNicknamePanel";
    public const string BuyDiamondTipOnResurrection6 = "BuyDiamondTipOnResurrection6Panel";

    /// <summary>
    /// Unlike the constants above, these are mutable static fields, so code elsewhere may reassign
    /// them at runtime; they also carry no IPTV prefix.
    /// </summary>
    public static string BuyDiamondTipOnResurrection12 = "BuyDiamondTipOnResurrection12Panel";
    public static string ToyExchangePanel = "ToyExchangePanel";
    public static string RideChoosePanel = "RideChoosePanel";
    public static string LoadingAllPetAssetPanel = "LoadingAllPetAssetPanel";
    public static string ElectricBuyPanel = "ElectricBuyPanel";
    public static string ArmorInfoPanel = "ArmorInfoPanel";
    public static string ArmorUpgradePanel = "ArmorUpgradePanel";
    public static string BuyItemPanel = "BuyItemPanel";
    public static string CallArmorPanel = "CallArmorPanel";
    public static string WeaponGiftPanel = "WeaponGiftPanel";
    public static string ArmorGiftPanel = "ArmorGiftPanel";
    public static string FragGifPanel = "FragGifPanel";
    public static string LotteryResultPanel = "LotteryResultPanel";
    public static string WeaponUpgradePanel = "WeaponUpgradePanel";

    /// <summary>
    /// Each property below is evaluated on every read, so the returned name follows the current
    /// IsIPTV value; for example MainPanel gives "IPTV/MainPanel" on IPTV and "MainPanel"
    /// otherwise.
    /// </summary>
    public static string MainPanel
    {
        get { return DataController.IsIPTV ? "IPTV/MainPanel" : "MainPanel"; }
    }

    public static string GameRun
    {
        get { return DataController.IsIPTV ? "IPTV/GameRunPanel" : "GameRunPanel"; }
    }

    public static string AboutPanel
    {
        get { return DataController.IsIPTV ? "IPTV/AboutPanel" : "AboutPanel"; }
    }

    public static string HelpPanel
    {
        get { return DataController.IsIPTV ? "IPTV/HelpPanel" : "HelpPanel"; }
    }

    /// <summary>
    /// Returns the same string as LoadGameScenePanel further down, so both members address one
    /// panel.
    /// </summary>
    public static string LoadGameScene
    {
        get { return DataController.IsIPTV ? "IPTV/LoadGameScenePanel" : "LoadGameScenePanel"; }
    }

    public static string TutorialPanel
    {
        get { return DataController.IsIPTV ? "IPTV/TutorialPanel" : "TutorialPanel"; }
    }

    public static string PetChoosePanel
    {
        get { return DataController.IsIPTV ? "IPTV/PetChoosePanel" : "PetChoosePanel"; }
    }

    public static string KefuPanel
    {
        get { return DataController.IsIPTV ? "IPTV/KefuPanel" : "KefuPanel"; }
    }

    public static string GameLevelsPanel
    {
        get { return DataController.IsIPTV ? "IPTV/GameLevelsPanel" : "GameLevelsPanel"; }
    }

    public static string FreeDiamondGiftPanel
    {
        get { return DataController.IsIPTV ? "IPTV/FreeDiamondGiftPanel" : "FreeDiamondGiftPanel"; }
    }

    public static string StoryPanel
    {
        get { return DataController.IsIPTV ? "IPTV/StoryPanel" : "StoryPanel"; }
    }

    public static string DialogUISpecial
    {
        get { return DataController.IsIPTV ? "IPTV/DialogUISpecial" : "DialogUISpecial"; }
    }

    public static string BeastRewardPanel
    {
        get { return DataController.IsIPTV ? "IPTV/BeastRewardPanel" : "BeastRewardPanel"; }
    }

    public static string ChallengePanel
    {
        get { return DataController.IsIPTV ? "IPTV/ChallengePanel" : "ChallengePanel"; }
    }

    public static string ChallengeResultPanel
    {
        get { return DataController.IsIPTV ? "IPTV/ChallengeResultPanel" : "ChallengeResultPanel"; }
    }

    public static string ChallengeRewardPanel
    {
        get { return DataController.IsIPTV ? "IPTV/ChallengeRewardPanel" : "ChallengeRewardPanel"; }
    }

    /// <summary>
    /// Two checks combine here: UseValidateUI(true) picks the standard or "_NotStandard" resource,
    /// then IsIPTV adds the folder prefix; with IPTV on and the check false the result is
    /// "IPTV/chongwulibao1_NotStandard". This reads DataController.instance, so unlike the
    /// IsIPTV-only properties it needs that instance to exist when the name is requested.
    /// </summary>
    public static string chongwulibao
    {
        get
        {
            if (DataController.instance.UseValidateUI(true))
            {
                return DataController.IsIPTV ? "IPTV/chongwulibao1" : "chongwulibao1";
            }
            return DataController.IsIPTV ? "IPTV/chongwulibao1_NotStandard" : "chongwulibao1_NotStandard";
        }
    }

    public static string CUUserPanel
    {
        get { return DataController.IsIPTV ? "IPTV/CUUserPanel" : "CUUserPanel"; }
    }

    public static string DemoDevicePanel
    {
        get { return DataController.IsIPTV ? "IPTV/DemoDevicePanel" : "DemoDevicePanel"; }
    }

    /// <summary>
    /// The returned resource names end in "1", unlike the property names, here and in
    /// DemoRolesPanel below.
    /// </summary>
    public static string DemoWeaponPanel
    {
        get { return DataController.IsIPTV ? "IPTV/DemoWeaponPanel1" : "DemoWeaponPanel1"; }
    }

    public static string DemoRolesPanel
    {
        get { return DataController.IsIPTV ? "IPTV/DemoRolesPanel1" : "DemoRolesPanel1"; }
    }

    public static string DownloadPetPanel
    {
        get { return DataController.IsIPTV ? "IPTV/DownloadPetPanel" : "DownloadPetPanel"; }
    }

    public static string GameGiftsPanel
    {
        get { return DataController.IsIPTV ? "IPTV/GameGiftsPanel" : "GameGiftsPanel"; }
    }

    public static string GameResultPanel
    {
        get { return DataController.IsIPTV ? "IPTV/GameResultPanel" : "GameResultPanel"; }
    }

    /// <summary>
    /// Same two-step choice as chongwulibao, with the base name "jueselibao" and no "1" suffix.
    /// </summary>
    public static string jueselibao
    {
        get
        {
            if (DataController.instance.UseValidateUI(true))
            {
                return DataController.IsIPTV ? "IPTV/jueselibao" : "jueselibao";
            }
            return DataController.IsIPTV ? "IPTV/jueselibao_NotStandard" : "jueselibao_NotStandard";
        }
    }

    public static string KillBeastPanel
    {
        get { return DataController.IsIPTV ? "IPTV/KillBeastPanel" : "KillBeastPanel"; }
    }

    public static string DemoStartPanel
    {
        get { return DataController.IsIPTV ? "IPTV/DemoStartPanel" : "DemoStartPanel"; }
    }

    /// <summary>
    /// The variant comes from IsSmallBtnUI() instead of UseValidateUI: true gives
    /// "LittleGiftPanel", false gives "LittleGiftPanel_NotStandard", each with the IPTV prefix when
    /// IsIPTV is set.
    /// </summary>
    public static string LittleGiftPanel
    {
        get
        {
            if (DataController.instance.IsSmallBtnUI())
            {
                return DataController.IsIPTV ? "IPTV/LittleGiftPanel" : "LittleGiftPanel";
            }
            return DataController.IsIPTV ? "IPTV/LittleGiftPanel_NotStandard" : "LittleGiftPanel_NotStandard";
        }
    }

    /// <summary>
    /// Same value as LoadGameScene above.
    /// </summary>
    public static string LoadGameScenePanel
    {
        get { return DataController.IsIPTV ? "IPTV/LoadGameScenePanel" : "LoadGameScenePanel"; }
    }

    public static string GameResurrectPanel
    {
        get { return DataController.IsIPTV ? "IPTV/GameResurrectPanel" : "GameResurrectPanel"; }
    }

    public static string DailyLoginPanel
    {
        get { return DataController.IsIPTV ? "IPTV/DailyLoginPanel" : "DailyLoginPanel"; }
    }

    public static string InputCodePanel
    {
        get { return DataController.IsIPTV ? "IPTV/InputCodePanel" : "InputCodePanel"; }
    }

    public static string NoticeUI
    {
        get { return DataController.IsIPTV ? "IPTV/NoticeUI" : "NoticeUI"; }
    }

    public static string GamePausePanel
    {
        get { return DataController.IsIPTV ? "IPTV/GamePausePanel" : "GamePausePanel"; }
    }

    public static string PayConfirmDialog
    {
        get { return DataController.IsIPTV ? "IPTV/PayConfirmDialog" : "PayConfirmDialog"; }
    }

    public static string PetDowlandPanel
    {
        get { return DataController.IsIPTV ? "IPTV/PetDowlandPanel" : "PetDowlandPanel"; }
    }

    public static string PreviewPanel
    {
        get { return DataController.IsIPTV ? "IPTV/PreviewPanel" : "PreviewPanel"; }
    }

    public static string PushOneKeyPanel
    {
        get { return DataController.IsIPTV ? "IPTV/PushOneKeyPanel" : "PushOneKeyPanel"; }
    }

    public static string RobotGiftPanel
    {
        get { return DataController.IsIPTV ? "IPTV/RobotGiftPanel" : "RobotGiftPanel"; }
    }

    public static string RoleUpgradePanel
    {
        get { return DataController.IsIPTV ? "IPTV/RoleUpgradePanel" : "RoleUpgradePanel"; }
    }

    /// <summary>
    /// The iOS check comes first, so on an iPhone player, or when TestIOS reports a test run,
    /// "StorePanel_ios" is returned even if IsIPTV is true and without any prefix. Because ||
    /// short-circuits, TestIOS.instance is read only when the platform is not IPhonePlayer.
    /// </summary>
    public static string StorePanel
    {
        get
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer || TestIOS.instance.isTestIOS)
            {
                return "StorePanel_ios";
            }
            return DataController.IsIPTV ? "IPTV/StorePanel" : "StorePanel";
        }
    }

    public static string SuperPrivilegeGift
    {
        get { return DataController.IsIPTV ? "IPTV/SuperPrivilegeGift" : "SuperPrivilegeGift"; }
    }

    public static string UIFightValuePanel
    {
        get { return DataController.IsIPTV ? "IPTV/UIFightValuePanel" : "UIFightValuePanel"; }
    }

    public static string UnlockItemPanel
    {
        get { return DataController.IsIPTV ? "IPTV/UnlockItemPanel" : "UnlockItemPanel"; }
    }

    public static string VipShowPanel
    {
        get { return DataController.IsIPTV ? "IPTV/VipShowPanel" : "VipShowPanel"; }
    }

    public static string WingsPanel
    {
        get { return DataController.IsIPTV ? "IPTV/WingsPanel" : "WingsPanel"; }
    }

    public static string wuqilibao
    {
        get { return DataController.IsIPTV ? "IPTV/wuqilibao" : "wuqilibao"; }
    }

    public static string zhuanshulibao
    {
        get { return DataController.IsIPTV ? "IPTV/zhuanshulibao" : "zhuanshulibao"; }
    }

    /// <summary>
    /// This and the following properties return fixed names with no IPTV prefix and no variant
    /// choice.
    /// </summary>
    public static string LTAdDetilUI
    {
        get { return "LTAdDetilUI"; }
    }

    public static string GiftCMPayMonthlyUI
    {
        get { return "GiftCMPayMonthlyUI"; }
    }

    public static string GiftCMPayMonthlyInfoUI
    {
        get { return "GiftCMPayMonthlyInfoUI"; }
    }

    public static string GiftCUPayMonthlyUI
    {
        get { return "GiftCUPayMonthlyUI"; }
    }

    public static string GiftCUPayMonthlyInfoUI
    {
        get { return "GiftCUPayMonthlyInfoUI"; }
    }

    public static string DialogUI_MonthGift
    {
        get { return "DialogUI_MonthGift"; }
    }
}
