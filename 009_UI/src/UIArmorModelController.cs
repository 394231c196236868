/*
 * Drives a mech model in the UI. It sets the selection animator parameters and, on request, turns
 * its weapon effects on after a delay and off again after their lifetime.
 */
using UnityEngine;

public class UIArmorModelController : MonoBehaviour
{
    [HowinInspectorLabel("机甲特效挂这里")]
    public GameObject[] weaponPars;
    public float parDelyTime = 0.2f;
    [HowinInspectorLabel("特效总时长")]
    public float parLifeTime = 3;

    private Animator animator;

    void Awake()
    {
        // Searches this object and its children. A missing Animator is only logged, and PlaySelect
        // then does nothing.
        animator = GetComponentInChildren<Animator>();
        if (animator == null)
        {
            HowinLog.Error("子物体没有animator");
        }
    }
    public void ShowPars()
    {
        // Invoke calls methods by name, so renaming SetPars or HidePars silently breaks these
        // timers.
        Invoke("SetPars", parDelyTime);
    }
    public void SetPars()
    {
        HowinLog.Log("SetPars");
        foreach (var par in weaponPars)
        {
            par.SetActive(true);
        }
        Invoke("HidePars", parLifeTime);
    }
    public void HidePars()
    {
        foreach (var par in weaponPars)
        {
            par.SetActive(false);
        }
    }
    public void PlaySelect(int aniId = 0, bool fromLeft = true,bool isSelectIn=true)
    {
        if (animator != null)
        {
            // Gives animation events on the animator's object a listener that forwards them.
            if (animator.GetComponent<PlayerModelAniListener>() == null)
            {
                animator.gameObject.AddComponent<PlayerModelAniListener>();
            }
            animator.SetTrigger("UI_IsPlaySelect");
            animator.SetInteger("UI_SelectId", aniId);
            animator.SetBool("UI_SelectLeft", fromLeft);
            animator.SetBool("UI_SelectIn", isSelectIn);
        }
        else
        {
            HowinLog.Log("animator is null");
        }
    }

    public void ShowWeapon(bool isWeapon)
    {
        animator.SetBool("UIIsHaveWeapon", isWeapon);
    }

    public void PlayUpgrade(int roleId = 0)
    {

    }
}
