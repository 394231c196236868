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

    void Awake()
    {
        bgm = gameObject.AddComponent<AudioSource>();
        bgm.loop = true;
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
}
