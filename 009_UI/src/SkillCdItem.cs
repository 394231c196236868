using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 技能冷却按钮: after a skill is used its button stays in cooldown for cd seconds; the mask fills
/// down and the text counts the seconds left. Game time, so a pause stops the cooldown.
/// </summary>
public class SkillCdItem : MonoBehaviour
{
    public Image cdMask;
    public Text cdText;

    float cdTime;
    float passTime;
    bool inCd;

    public void Init()
    {
        inCd = false;
        cdTime = 0;
        passTime = 0;
        ShowCd();
    }

    public bool IsCd()
    {
        return inCd;
    }

    /// <summary>
    /// 开始冷却: cd seconds in all, passed of them already gone.
    /// </summary>
    public void StartSkill(float cd, float passed)
    {
        cdTime = cd;
        passTime = passed;
        inCd = passTime < cdTime;
        ShowCd();
    }

    void Update()
    {
        if (!inCd) return;
        passTime += Time.deltaTime;
        if (passTime >= cdTime) inCd = false;
        ShowCd();
    }

    void ShowCd()
    {
        if (cdMask != null) cdMask.fillAmount = inCd ? 1 - passTime / cdTime : 0;
        if (cdText != null) cdText.text = inCd ? Mathf.CeilToInt(cdTime - passTime).ToString() : "";
    }
}
