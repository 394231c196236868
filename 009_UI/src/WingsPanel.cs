using UnityEngine;

/// <summary>
/// 翅膀界面: the wings screen; the preview stage hands it the animator of the role it shows with
/// wings (DemoSceneManager.SetChoiceRole with showWingsUI).
/// </summary>
public class WingsPanel : IptvPanel
{
    public static WingsPanel instance;

    public UIAnimatorControl roleAniCtr;

    void Awake()
    {
        instance = this;
    }
}
