/*
 * Holds the player's health and one countdown that serves as invincibility time. OnHurt applies
 * damage only while the countdown is zero, then starts a new window of length t. Update counts the
 * window down, blinks the renderers and wing effects while the player is alive, and restores them
 * when it ends. ResetHealth and OnResurrection set health from the current role's level blood
 * times three, or to 100 without LTUIInterface. Resurrection also grants resurrectTime of
 * invincibility.
 */
using UnityEngine;
/// <summary>
/// 护盾
/// </summary>
public class Healthy : MonoBehaviour
{

    public int healthyValue = 100;

    /// <summary>
    /// 复活无敌时间
    /// </summary>
    public float resurrectTime = 3f;
    //加血量倍数
    private int hpScale=3;
    float time;

    public SkinnedMeshRenderer[] renders;

    public bool isDie;

    public static Healthy instance;

    /// <summary>
    /// 翅膀刀扫效果
    /// </summary>
    private GameObject[] objWingsEffect;

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        ResetHealth();
        objWingsEffect = ShipsControl.instance.playerModelCtrl.objWingsEffect;
    }

    /// <summary>
    /// Returns true only when the hit is applied. Damage is truncated to int, so 12.7 removes 12,
    /// and t becomes the window before the next hit can land.
    /// </summary>
    public bool OnHurt(float damage, float t, CharacterControl characterCtrl = null)
    {
        if (time == 0 && HealthyValue>0)
        {
            time = t;
            HealthyValue -= (int)damage;
            if (LTUIInterface.instance != null)
            {
                LTUIInterface.instance.OnPlayerHurt(HealthyValue);
            }
            if (HealthyValue <= 0)
            {
                HealthyValue = 0;
                // isDie limits the death event to a single dispatch until OnResurrection clears
                // it.
                if (!isDie)
                {
                    HowinLog.Log("死亡!");
                    isDie = true;
                    GameEventDispatcher.dispatcherEvent(characterCtrl, new CharacterDieEvent());
                }
            }
            else
            {
                if(characterCtrl!=null)
                    characterCtrl.OnHurt();
            }

            if (characterCtrl != null && characterCtrl.IsPlayer)
                CameraFollow.Instance.ShakeCamera();
            return true;
        }
        return false;
    }
    void Update()
    {
        if (time > 0)
        {
            time -= Time.deltaTime;
            if (HealthyValue > 0 && renders != null)
            {
                UpdateRenders(showMod());
            }

            if (time <= 0)
            {
                time = 0;
                if (renders != null)
                {
                    UpdateRenders(true);
                }
            }
        }
    }



    float ss;
    private bool showMod()
    {
        // PingPong over 0.2 rises and falls every 0.4 s, so values above 0.1 show the renders from
        // 0.1 to 0.3 s and hide them until 0.5 s: 0.2 s on, then 0.2 s off.
        ss = Mathf.PingPong(Time.time, 0.2f);
        return ss > 0.1f?true: false;
    }

    private void UpdateRenders(bool show)
    {
        int length = renders.Length;
        for (int i = 0; i < length; i++)
        {
            if (renders[i] != null)
                renders[i].enabled = show;
        }
        // objWingsEffect is assigned only in Init, so Init must run before a countdown reaches
        // this loop.
        length = objWingsEffect.Length;
        for (int i = 0; i < length; i++)
        {

            if (objWingsEffect[i] != null)
            {
                objWingsEffect[i].SetActive(show);
            }

        }
    }

    RoleLevelAttr currlAttr;
    /// <summary>
    /// 复活
    /// </summary>
    public void OnResurrection()
    {
        isDie = false;
        if (LTUIInterface.instance != null)
        {
            int roleId = GameDataManager.getCurrentRoleId();

            RoleLevelAttr lattr = RoleManager.instance.getRoleLevelAttr(roleId, LTUIInterface.instance.GetRoleLevel(roleId));
            currlAttr = lattr;
            // The cast applies to blood before scaling: a blood of 40.9 gives 40 times 3, which is
            // 120.
            HealthyValue = (int)lattr.blood * hpScale;
            UIManager.instance.GetPanel(PanelNames.GameRun).SendMessage("Flush");
        }
        else
            HealthyValue = 100;
        time = resurrectTime;
    }

    /// <summary>
    /// 重置生命值
    /// </summary>
    public void ResetHealth()
    {
        if (LTUIInterface.instance != null)
        {
            int roleId = GameDataManager.getCurrentRoleId();
            RoleLevelAttr lattr = RoleManager.instance.getRoleLevelAttr(roleId, LTUIInterface.instance.GetRoleLevel(roleId));
            currlAttr = lattr;
            HealthyValue = (int)lattr.blood * hpScale;
        }
        else
            HealthyValue = 100;
    }

    /// <summary>
    /// 设置无敌时间
    /// </summary>
    /// <param name="time"></param>
    public void SetInvincible(float time)
    {
        // Overwrites any running window rather than extending it; a positive value also starts the
        // blinking in Update.
        this.time = time;
    }

    public int HealthyValue
    {
        get
        {
            return healthyValue;
        }
        set
        {
            healthyValue = value;
        }
    }

}
