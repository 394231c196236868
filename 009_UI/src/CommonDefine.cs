/// <summary>
/// Keeps six integer counters and flags in player storage, and each one is a static property. Each
/// property reads its value with PlayerUtils.GetInt under its own private key, passing 0 as the
/// default, and writes it straight back with PlayerUtils.Save. Nothing is cached, so every read and
/// every write goes through PlayerUtils, and a statement like Count++ makes one read call and then
/// one save call. No value is checked, so a setter stores any int it is given, including a negative
/// one. If a key string is changed, the value stored under the old key is no longer read.
/// </summary>
public class CommonDefine {
    static string currentOpenWingsGiftUICount = "_currentOpenWingsGiftUICount";
    static string currentResurrectionGiftCount = "_currentResurrectionGiftCount";
    static string freeResurrectionGiftInaGameCount = "_freeResurrectionGiftInaGameCount";
    static string freeDoubleShootGiftCount = "_freeDoubleShootGiftCount";
    static string firstTimeGetRobot = "_FirstTimeGetRobot";
    static string firstUseGetRobotGift = "_FirstUseGetRobotGift";

    public static int CurrentOpenWingGiftUICount {
        get {
            return PlayerUtils.GetInt (currentOpenWingsGiftUICount, 0);
        } 
        set {
            PlayerUtils.Save (currentOpenWingsGiftUICount, value);
        }
    }

    public static int CurrentResurrectionGiftCount {
        get {
            return PlayerUtils.GetInt (currentResurrectionGiftCount, 0);
        }
        set {
            PlayerUtils.Save (currentResurrectionGiftCount, value);
        }
    }


    public static int FreeResurrectionGiftInaGameCount {
        get {
            return PlayerUtils.GetInt (freeResurrectionGiftInaGameCount, 0);
        }
        set {
            PlayerUtils.Save (freeResurrectionGiftInaGameCount, value);
        }
    }

    public static int FreeDoubleShootGiftCount {
        get {
            return PlayerUtils.GetInt (freeDoubleShootGiftCount, 0);
        }
        set {
            PlayerUtils.Save (freeDoubleShootGiftCount, value);
        }
    }

    public static int FirstTimeGetRobot {
        get {
            return PlayerUtils.GetInt (firstTimeGetRobot, 0);
        }
        set {
            PlayerUtils.Save (firstTimeGetRobot, value);
        }
    }

    public static int FirstUseGetRobotGift {
        get {
            return PlayerUtils.GetInt (firstUseGetRobotGift, 0);
        }
        set {
            PlayerUtils.Save (firstUseGetRobotGift, value);
        }
    }
}
