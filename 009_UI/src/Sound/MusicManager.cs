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
}
