/*
 * Drives a display-only helper character. CheckWeapon chooses a weapon variant from item 850 +
 * roleIndex, and the play methods fire animator triggers. DoAttack only plays a random attack
 * sound and deals no damage. Init must set roleIndex before CheckWeapon runs.
 */
using UnityEngine;

public class NPCCGController : MonoBehaviour
{
	private float timer = 0f;
	public static NPCCGController instance;
	private Transform self;
	public Animator anim;
	[HideInInspector]
	public int roleIndex = 0;
	private int useWeaponId = 0;
	public GameObject[] weaponParts;
    private AudioSource audio;
    public AudioClip[] atkAudios;
    public GameObject attackEffect;
	private void Awake()
	{
		// Each Awake overwrites this, so it refers to the latest instance.
		instance = this;
		self = transform;
        audio = GetComponent<AudioSource>();
        HideAttackEffect();
    }


	public void CheckWeapon()
	{
		// Item id depends on roleIndex, e.g. roleIndex 1 checks item 851; useWeaponId changes only
		// inside the loops, so it is untouched when weaponParts is empty.
		if (ItemManager.instance.GetItem(850 + roleIndex).Count > 0)
		{
			for (int i = 0; i < weaponParts.Length; i++)
			{
				weaponParts[i].SetActive(true);
				useWeaponId = 1;
			}
		}
		else
		{
			for (int i = 0; i < weaponParts.Length; i++)
			{
				weaponParts[i].SetActive(false);
				useWeaponId = 0;
			}

		}
	}

	public void Init(int index)
	{
		roleIndex = index;
		CheckWeapon();
	}


	public void DoAttack()
	{
        // Picks a random clip only when the AudioSource and at least one clip exist.
        if (audio != null && atkAudios != null && atkAudios.Length > 0)
        {
            int index = UnityEngine.Random.Range(0, atkAudios.Length);
            audio.PlayOneShot(atkAudios[index]);
        }
    }

	public void playIdleAni()
	{
		anim.SetInteger("Idle_Ani_Id", useWeaponId);
		anim.SetTrigger("IdleTrigger");
	}
	
	public void playAttackAni()
	{
		// Attack id is 1 without the weapon and 2 with it.
		anim.SetInteger("Atk_Ani_Id",1 + useWeaponId);
		anim.SetTrigger("AttackTrigger");
        if (attackEffect != null)
        {
            attackEffect.SetActive(true);
            // The delayed hide is found by method name.
            Invoke("HideAttackEffect", 1f);
        }
    }
	
	public void playRunAni()
	{
		anim.SetInteger("Run_Ani_Id", 1 );
		anim.SetTrigger("RunTrigger");
	}

    private void HideAttackEffect()
    {
        if (attackEffect != null)
        {
            attackEffect.SetActive(false);
        }
    }

    public void playSucessAni()
	{
		anim.SetTrigger("WinTrigger");
	}
	
	/// <summary>
	/// 停止动画播放
	/// </summary>
	public void StopAni()
	{
		((UnityEngine.Experimental.Director.DirectorPlayer)anim).Stop();
	}

	public void playDanceAni()
	{
		anim.SetTrigger("DanceTrigger");
	}
}
