/*
 * Tracks a hostage's health and eases a billboarded HP bar toward the current health fraction.
 * When health reaches zero it sets the game state to Die, and a resurrection event restores full
 * health.
 */
using UnityEngine;

public class HostageControl : MonoBehaviour {

	public Transform hpBar;
	
	public float health = 5f;
	
	private float curValue;
	private float targetValue;
	private float maxValue;
	
	private Vector3 hpScale;
	private Transform mainCam;
	
	public void OnEnable()
	{
		hpScale = hpBar.localScale;
		// Maximum is taken from health at enable time, so enabling again after damage makes the
		// reduced health the new maximum.
		maxValue = health;
        targetValue = health;
        curValue = health;
		mainCam = Camera.main.transform;
		
		GameEventDispatcher.addListener("CHARACTER_RESURRECTION_EVT", OnResurrection);
	   
	}
	

	public void OnDisable()
	{
		GameEventDispatcher.removeListener("CHARACTER_RESURRECTION_EVT", OnResurrection);
	}

	public void OnHurt(float damage)
	{
		// Hits are ignored once health is at or below 0, so the Die state is set only once.
		if (health > 0)
		{
			health -= damage;
			if (health <= 0)
			{
				targetValue = 0;
				Master.GameState = GameState.Die;
			}
			else
			{
				targetValue = health;
			}

		}

	}

	public void Update()
	{
		// Eases at a rate of deltaTime × 5 per frame, so the bar glides rather than jumps.
		curValue = Mathf.Lerp(curValue, targetValue, Time.deltaTime * 5);
		
		// The bar width is the current fraction of maximum, e.g. original x 1 and 2.5 of 5 health
		// gives x 0.5.
		hpBar.localScale = new Vector3(hpScale.x * curValue / maxValue, hpScale.y, hpScale.z);
		hpBar.LookAt(mainCam);
	}
    
	public void OnResurrection(object obj, GameEvent gameEvent)
	{
		health = maxValue;
		curValue = health;
		targetValue = health;
	}

}
