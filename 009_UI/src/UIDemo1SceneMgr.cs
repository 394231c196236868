/// <summary>
/// UIDemo1SceneMgr.cs
/// 脚本简介：
///     表现层UIDemo1场景管理类
/// 脚本依附于场景对象上(如：Main Camera)
/// </summary>

using UnityEngine;

public class UIDemo1SceneMgr : MonoBehaviour {

    public Transform[] ClearPos;

	public GameObject objNormalBG;
	public GameObject objIptvBG;
	

    private static UIDemo1SceneMgr _instance;

    /// <summary>
    /// Falls back to a scene search when Awake has not yet assigned it.
    /// </summary>
    public static UIDemo1SceneMgr instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIDemo1SceneMgr>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
		// Survives scene loads, so Reset is the way to remove it; a second copy's Awake overwrites
		// _instance.
		DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
		
		if(DataController.IsIPTV)
		{
			objIptvBG.SetActive(true);
			objNormalBG.SetActive(false);
		}
		else
		{
			objNormalBG.SetActive(true);
			objIptvBG.SetActive(false);
		}
		

    }


    public void SetVisible(bool isShow)
    {
        // Clears every ClearPos slot before the visibility change.
        foreach (var t in ClearPos)
        {
            t.DeleteAllChild();
        }

        // Toggles the instance property's object, which can differ from this one.
        instance.gameObject.SetActive(isShow);
        DemoSceneManager.instance.PrevBox.Reset();
    }

    public void Reset()
    {
        Destroy(gameObject);
    }
}
