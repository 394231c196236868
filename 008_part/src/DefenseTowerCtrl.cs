/*
 * Tracks a tower's health and shows it through the material's "_FillAmount", which eases each
 * frame toward the remaining health fraction; Init must run before damage, and IsActive turns
 * false once health runs out.
 */
using UnityEngine;

public class DefenseTowerCtrl : MonoBehaviour
{
    public float Health = 5;
    private float health;
    private bool isActive;
    public Renderer render;

    private float targetScale;
    private float curScale;

    public void Init()
    {
        health = Health;
        isActive = true;
        curScale = targetScale = 1;
        render.material.SetFloat("_FillAmount", 1);
    }

    public void Update()
    {
        if (render != null)
        {
            // Each frame closes part of the gap, so the fill eases instead of snapping.
            curScale = Mathf.Lerp(curScale, targetScale, Time.deltaTime * 2);
            render.material.SetFloat("_FillAmount", curScale);
        }
    }

    public void OnHurt(float damage)
    {
        if (health > 0)
        {
            health -= damage;

            if (health <= 0)
            {
                OnDestroy();
            }
            else
            {
                // Health 5 and health 3 give a fill of 0.6.
                targetScale = health / Health;
            }
        }
    }

    /// <summary>
    /// Unity also calls a method with this name when the object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        targetScale = 0;
        isActive = false;
    }

    public bool IsActive
    {
        get { return isActive; }
    }
}
