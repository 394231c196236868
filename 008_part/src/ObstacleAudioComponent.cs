/*
 * Plays an obstacle's sound in the mode set by audioType. 无限循环 loops a source on audioTrans. 动画触发
 * plays the clip once each time an Animation clip's normalized time passes playAudioTime. 碰撞触发
 * plays it on each GetTrigger call. Reset prepares the AudioSource and reads the music on/off
 * setting, and UpdateAudio must be called repeatedly for the 动画触发 mode to work.
 */
using UnityEngine;

#region ObstacleAudioComponent
public class ObstacleAudioComponent : MonoBehaviour
{
    public static Transform playerTrans;
    public Transform audioTrans;
    public Transform self;
    /// <summary>
    /// Refreshed from MusicManager.IsMusicOn on each Reset; stays true when no MusicManager exists.
    /// </summary>
    bool enableAudio = true;
    public ObstacleAudioType audioType;
    public Animation anim;
    public AudioSource audioSource;
    public AudioClip audioClip;
    public AnimationClip audioAnimClip;

    private bool isPlayAudio;
    /// <summary>
    /// A fraction of the trigger clip; e.g. 0.1 plays the sound 10% of the way into it.
    /// </summary>
    public float playAudioTime = 0.1f;
    public float playAudioDis = 30;

    bool isInit = false;

    void Awake()
    {
        playerTrans = PlayerControl.Instance.transform;
        self = transform;
    }

    /// <summary>
    /// Does nothing for 无 or without audioTrans. Non-looping types share MusicManager's AudioSource
    /// and play through PlayOneShot. The looping type, or any type when there is no MusicManager,
    /// uses or adds a source on audioTrans loaded with audioClip.
    /// </summary>
    void InitAudio()
    {
        if (audioType != ObstacleAudioType.无 && audioTrans != null)
        {
            if (audioType != ObstacleAudioType.无限循环 && MusicManager.instance != null)
            {
                audioSource = MusicManager.instance.GetComponent<AudioSource>();
            }
            else
            {
                audioSource = audioTrans.GetComponent<AudioSource>();
                if (audioSource == null)
                {
                    audioSource = audioTrans.gameObject.AddComponent<AudioSource>();
                }
                audioSource.playOnAwake = false;
                audioSource.clip = audioClip;
            }
            anim = audioTrans.GetComponent<Animation>();
        }
    }

    public void Reset()
    {
        if (!isInit) InitAudio();

        if (MusicManager.instance != null) enableAudio = MusicManager.instance.IsMusicOn;
        
        if (enableAudio && audioSource != null)
        {
            if (audioType == ObstacleAudioType.无限循环)
            {
                audioSource.loop = true;
                // The looping sound is started only here, on Reset.
                audioSource.Play();
            }
        }

        isPlayAudio = false;
        
    }
    
    public void UpdateAudio()
    {
        if (enableAudio && audioSource != null)
        {
            switch (audioType)
            {
                case ObstacleAudioType.动画触发:
                    if (anim == null || audioAnimClip == null)
                    {
                        HowinLog.Log("触发声音的动画不存在");
                        break;
                    }
                    if (!isPlayAudio && anim[audioAnimClip.name].normalizedTime > playAudioTime)
                    {
                        isPlayAudio = true;
                        audioSource.PlayOneShot(audioClip);
                    }
                    if (isPlayAudio && anim[audioAnimClip.name].normalizedTime > 1)
                    {
                        // Wraps the clip time back into the 0..1 range and rearms the sound, e.g.
                        // 1.05 becomes 0.05 and the sound plays again once 0.1 is passed.
                        anim[audioAnimClip.name].normalizedTime %= 1;
                        isPlayAudio = false;
                    }
                    break;
            }
            
        }
    }

    public void GetTrigger()
    {
        if (audioType == ObstacleAudioType.碰撞触发)
        {
            if (enableAudio && audioSource != null)
            {
                audioSource.PlayOneShot(audioClip);
            }
        }
    }
}
#endregion
