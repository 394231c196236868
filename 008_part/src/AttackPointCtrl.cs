using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 虚弱点: a weak point shown on a boss (MonsterControl.ShowRandomWeakPoints). Bullets hit it
/// (OnBulletHurt); at zero health it is gone and tells the boss (onDestroy). It keeps its world
/// size on the boss's scaled model. After changeColorTime seconds (when set) it turns to its
/// warning colour, hurryColor. A tap on it hits it as one shot (1): at the default 1% of the
/// monster's health a point of a 300-health monster takes about three taps (the IPTV attack sends 3).
/// The player's gun aims at a point when no monster is in reach (Golza's attack points).
/// </summary>
public class AttackPointCtrl : MonoBehaviour, IPointerClickHandler
{
    public float Health = 1f;
    public float changeColorTime;
    public Color hurryColor = Color.red;

    CallBack_Void onDestroy;
    float showTime;
    bool isDestroyed;

    public void Init(CallBack_Void onDestroy, float modelScale, Transform monsterTrans)
    {
        this.onDestroy = onDestroy;
        if (modelScale > 0)
            transform.localScale = Vector3.one / modelScale;
        showTime = 0;
        isDestroyed = false;
    }

    void Update()
    {
        if (changeColorTime <= 0 || showTime > changeColorTime)
            return;
        showTime += Time.deltaTime;
        if (showTime > changeColorTime)
        {
            Renderer render = GetComponentInChildren<Renderer>();
            if (render != null) render.material.color = hurryColor;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnBulletHurt(1);
    }

    public void OnBulletHurt(float damage)
    {
        if (isDestroyed) return;
        Health -= damage;
        if (Health <= 0)
        {
            isDestroyed = true;
            if (onDestroy != null) onDestroy();
            // a boss's attack point tells the boss it is on (格尔扎: OnAttackPointDestroy)
            SendMessageUpwards("OnAttackPointDestroy", SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
        }
    }
}
