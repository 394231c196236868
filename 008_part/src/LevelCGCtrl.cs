/*
 * Serves as the base cutscene controller. Play activates the linked objects and stores an end
 * callback. Update calls that callback once mainAnim's End-tagged state has run past its full
 * length, then disables the component so the callback is not repeated.
 */
using System;
using UnityEngine;


public class LevelCGCtrl : MonoBehaviour
{
    public delegate void OnLevelCGEnd();
    //关联对象
    public GameObject[] objects;
    //主动画机
    public Animator mainAnim;
    //回调事件
    public OnLevelCGEnd OnCGEnd;

    public void Play(OnLevelCGEnd callBack = null)
    {
        if (objects != null)
            
        {
            foreach (var item in objects)
            {
                if(item!=null)
                    item.SetActive(true);

            }
        }

        // Passing no callback clears any earlier one.
        OnCGEnd = callBack;
    }

    public void Update()
    {
        if (mainAnim.GetCurrentAnimatorStateInfo(0).IsTag("End"))
        {
            if (mainAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f)
            {
                if (OnCGEnd != null)
                    OnCGEnd();
                enabled = false;
            }
        }
    }
}
