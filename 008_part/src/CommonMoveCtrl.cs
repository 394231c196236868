/*
 * Keeps a character at a set distance along the player's forward axis by giving its state the
 * player's speed plus a correction proportional to the distance error. The base OnUpdate reads
 * that distance from distanceCurve over elapsed time, and subclasses may supply it instead.
 */
using DG.Tweening;
using UnityEngine;

public class CommonMoveCtrl : CharacterControl
{
	public float normalDistance = 20;//默认水平距离
	float speed;
	public float adjustSpeed = 1;
	Transform playerTrans;
	protected float disTime = 0;
	public AnimationCurve distanceCurve;


	public void OnEnable()
	{
		Init();
	}

	public override void Init()
	{
		base.Init();

		playerTrans = PlayerControl.Instance.trans;

		disTime = 0;
	}

	public void Update()
	{
		OnUpdate();
	}

	public virtual void OnUpdate()
	{
		if (Master.IsGameRun)
		{
			// An adjustSpeed of zero or less stops the curve-driven movement.
			if (adjustSpeed <= 0)
				return;

			disTime += Time.deltaTime;
			normalDistance = distanceCurve.Evaluate(disTime);

			UpdateMove(normalDistance, 1);
		}
	}

	public override void UpdateLate()
	{
		if (Master.GameState == GameState.Running || Master.GameState == GameState.LevelComplete)
		{
			if (characterState != null)
			{
				characterState.UpdateLate();
			}
		}
	}

	protected void UpdateMove(float distance, float multi = 1)
	{
		if (characterState != null)
		{
			// Ahead by 25 with target 20 and adjustSpeed 1 gives dif 5. When both share isReverse
			// it becomes -5, so the speed drops below the player's and the gap closes.
			float dif = (AxesDistance(playerTrans, trans) - distance) * adjustSpeed * multi;
			dif = (character.isReverse == PlayerControl.Instance.character.isReverse) ? -dif : dif;
			currentSpeed = dif + PlayerControl.Instance.currentSpeed;

			characterState.speed = currentSpeed;

			characterState.Move();

		}
	}

	float AxesDistance(Transform player, Transform self)
	{
		// Signed projection onto the player's forward direction; it is negative when the character
		// is behind.
		return Vector3.Dot(self.position - player.position, player.forward.normalized);
	}
}
