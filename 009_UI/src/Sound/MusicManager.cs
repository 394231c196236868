using UnityEngine;

/// <summary>
/// 音乐管理: the background music and the UI sounds. Lazily creates its own GameObject on first
/// access and keeps it across scenes.
/// </summary>
public class MusicManager : MonoBehaviour
{
    private static MusicManager _instance;
    public static MusicManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("MusicManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<MusicManager>();
            }
            return _instance;
        }
    }

    private AudioSource bgm;
    private AudioSource ui;
    private AudioSource game;

    void Awake()
    {
        bgm = gameObject.AddComponent<AudioSource>();
        bgm.loop = true;
        bgm.mute = !IsMusicOn;
    }

    private void PlayBGM(string clipName)
    {
        bgm.clip = Resources.Load<AudioClip>("Sound/" + clipName);
        bgm.Play();
        HowinLog.Log("music: " + clipName);
    }

    public void PlayMenuBGM()
    {
        PlayBGM("MenuBGM");
    }

    /// <summary>
    /// The race's music, from the start of a level run.
    /// </summary>
    public void PlayBGM1()
    {
        PlayBGM("BGM1");
    }

    /// <summary>
    /// 声音开关: kept in the save ("MusicOn", on by default); off mutes the music and the UI sounds.
    /// </summary>
    public bool IsMusicOn
    {
        get { return PlayerPrefs.GetInt("MusicOn", 1) == 1; }
        private set { PlayerPrefs.SetInt("MusicOn", value ? 1 : 0); }
    }

    public void Toogle()
    {
        IsMusicOn = !IsMusicOn;
        bgm.mute = !IsMusicOn;
        HowinLog.Log("music: " + (IsMusicOn ? "on" : "off"));
    }

    /// <summary>
    /// 按钮点击音效
    /// </summary>
    public void PlayBtnClick()
    {
        if (IsMusicOn)
            PlayOneShotUI("BtnClick");
    }

    /// <summary>
    /// 背景音乐调低: the menu music goes on quieter (after the opening video, before a level's
    /// roles panel).
    /// </summary>
    public void TurnVolumeDown()
    {
        bgm.volume = 0.5f;
    }

    /// <summary>
    /// 播放UI音效: index picks the clip in the sound group (Sound/name_index); stopLast cuts the
    /// UI sound still playing.
    /// </summary>
    public static void PlayOneShotUI(string soundName, bool stopLast = false, int index = 0)
    {
        if (instance.ui == null)
            instance.ui = instance.gameObject.AddComponent<AudioSource>();
        AudioSource source = instance.ui;
        source.mute = !instance.IsMusicOn;
        if (stopLast)
            source.Stop();
        source.PlayOneShot(Resources.Load<AudioClip>("Sound/" + soundName + "_" + index));
    }

    /// <summary>
    /// 播放游戏音效 (关卡里的撞击、爆炸、怪物声): like PlayOneShotUI, on its own source so UI sounds
    /// don't cut it.
    /// </summary>
    public static void PlayOneShotGame(string soundName, bool stopLast = false, int index = 0)
    {
        if (instance.game == null)
            instance.game = instance.gameObject.AddComponent<AudioSource>();
        AudioSource source = instance.game;
        source.mute = !instance.IsMusicOn;
        if (stopLast)
            source.Stop();
        source.PlayOneShot(Resources.Load<AudioClip>("Sound/" + soundName + "_" + index));
    }

    /// <summary>
    /// 停止菜单音乐: on entering a level.
    /// </summary>
    public void StopUIMusic()
    {
        bgm.Stop();
    }

    /// <summary>
    /// 结算星星音效: one clip per star (index 0..2).
    /// </summary>
    public void PlayStarReward(int index)
    {
        if (IsMusicOn)
            PlayOneShotUI("StarReward", false, index);
    }

    /// <summary>
    /// 宠物选中音效: one clip per pet (index 0 for pet 31).
    /// </summary>
    public void PlayPetSelect(int index)
    {
        if (IsMusicOn)
            PlayOneShotUI("PetSelect", true, index);
    }

    /// <summary>
    /// 单抽音效
    /// </summary>
    public void PlayDanChou()
    {
        if (IsMusicOn)
            PlayOneShotUI("DanChou");
    }

    /// <summary>
    /// 十连抽音效
    /// </summary>
    public void PlayTenChou()
    {
        if (IsMusicOn)
            PlayOneShotUI("TenChou");
    }

    /// <summary>
    /// 引导语音: index picks the line of the guide.
    /// </summary>
    public void PlayTutorialSound(int index)
    {
        if (IsMusicOn)
            PlayOneShotUI("Tutorial", true, index);
    }

    /// <summary>
    /// 关卡里的射击引导语音: 点屏射击 / 神光棒技能 / BOSS战
    /// </summary>
    public void PlayShootTutorial()
    {
        if (IsMusicOn)
            PlayOneShotUI("ShootTutorial", true);
    }

    public void PlayPlayerSkillTutorial()
    {
        if (IsMusicOn)
            PlayOneShotUI("PlayerSkillTutorial", true);
    }

    public void PlayBossFightTutorial()
    {
        if (IsMusicOn)
            PlayOneShotUI("BossFightTutorial", true);
    }

    /// <summary>
    /// 未拥有机甲音效
    /// </summary>
    public void PlayNotArmor()
    {
        if (IsMusicOn)
            PlayOneShotUI("NotArmor");
    }

    /// <summary>
    /// 武器礼包音效
    /// </summary>
    public void PlayWeaponGiftSound()
    {
        if (IsMusicOn)
            PlayOneShotUI("WeaponGift");
    }

    /// <summary>
    /// 武器选中 / 购买 / 升级音效: index is the weapon's place in the weapons (0 for weapon 850).
    /// </summary>
    public void PlayEquipSelect(int index)
    {
        if (IsMusicOn)
            PlayOneShotUI("EquipSelect", true, index);
    }

    public void PlayBuyWeapon(int weaponId)
    {
        if (IsMusicOn)
            PlayOneShotUI("BuyWeapon", true, weaponId - EquipManagerV2.instance.EquipStartId);
    }

    public void PlayWeaponUpgrade(int weaponId)
    {
        if (IsMusicOn)
            PlayOneShotUI("WeaponUpgrade", true, weaponId - EquipManagerV2.instance.EquipStartId);
    }

    /// <summary>
    /// 神光棒界面音效: the entry line on the first visit, then one select line per device
    /// (index 0 for device 300).
    /// </summary>
    public void PlayFirstEnterDevicePanel()
    {
        if (IsMusicOn)
            PlayOneShotUI("DeviceSceneIn", true);
    }

    public void PlayDeviceSelect(int index)
    {
        if (IsMusicOn)
            PlayOneShotUI("DeviceSelect", true, index);
    }

    /// <summary>
    /// VIP推送音效: played when the VIP panel shows to a player without VIP.
    /// </summary>
    public void PlayVipPushSound()
    {
        if (IsMusicOn)
            PlayOneShotUI("VipPush");
    }

    /// <summary>
    /// 新手礼包音效
    /// </summary>
    public void PlayNewPlayerGiftSound()
    {
        if (IsMusicOn)
            PlayOneShotUI("NewPlayerGift");
    }

    /// <summary>
    /// 机甲礼包音效
    /// </summary>
    public void PlayRobotGiftSound()
    {
        if (IsMusicOn)
            PlayOneShotUI("RobotGift");
    }

    /// <summary>
    /// 宠物礼包音效
    /// </summary>
    public void PlayPetGiftSound()
    {
        if (IsMusicOn)
            PlayOneShotUI("PetGift");
    }

    /// <summary>
    /// 人物礼包音效
    /// </summary>
    public void PlayRoleGiftSound()
    {
        if (IsMusicOn)
            PlayOneShotUI("RoleGift");
    }

    /// <summary>
    /// 炸弹 / 导弹爆炸音效 (超级炸弹、冰冻炸弹、防御导弹)
    /// </summary>
    public void PlayBombBoom()
    {
        if (IsMusicOn)
            PlayOneShotGame("BombBoom");
    }

    public void PlayMissileBoom()
    {
        if (IsMusicOn)
            PlayOneShotGame("MissileBoom");
    }

    /// <summary>
    /// 技能音效: the weapon's and the device's skill one clip per role (index = role index), the
    /// pet's one per pet.
    /// </summary>
    public void PlayWeaponSkill(int roleIndex)
    {
        if (IsMusicOn)
            PlayOneShotGame("WeaponSkill", true, roleIndex);
    }

    public void PlayDeviceSkill(int roleIndex)
    {
        if (IsMusicOn)
            PlayOneShotGame("DeviceSkill", true, roleIndex);
    }

    public void PlayPetSkill(int petIndex)
    {
        if (IsMusicOn)
            PlayOneShotGame("PetSkill", true, petIndex);
    }

    /// <summary>
    /// 角色受伤语音: one clip per role (roleId 100 and up).
    /// </summary>
    public void PlayHurt(int roleId)
    {
        if (IsMusicOn)
            PlayOneShotGame("Hurt", true, roleId - 100);
    }

    /// <summary>
    /// 结算语音: the role's win or lose line (roleId 100 and up).
    /// </summary>
    public void PlayGameResult(int roleId, bool isWin)
    {
        if (IsMusicOn)
            PlayOneShotUI(isWin ? "GameWin" : "GameLose", true, roleId - 100);
    }
}
