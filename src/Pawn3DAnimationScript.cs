using UnityEngine;

/// <summary>
/// Drives the pawn model's Animator through its AnimationCode states.
/// </summary>
public class Pawn3DAnimationScript : MonoBehaviour
{
	private Animator animator;

	public void Configure()
	{
		this.animator = this.GetComponentInChildren<Animator>();
	}

	public void SetStandingState()
	{
		this.SetState(AnimationCode.Standing);
	}

	public void SetWalkingState()
	{
		this.SetState(AnimationCode.Walking);
	}

	public void AnimateSpawn()
	{
		this.SetState(AnimationCode.TeleportLand);
	}

	public void RunClappingState()
	{
		this.SetState(AnimationCode.Clapping);
	}

	public void RunShootingState()
	{
		this.SetState(AnimationCode.Shooting);
	}

	public void RunShotDeathState()
	{
		this.SetState(AnimationCode.Dying);
	}

	public void RunBombIdleState()
	{
		this.SetState(AnimationCode.BombIdle);
	}

	public void AnimateBombExplosion()
	{
		this.SetState(AnimationCode.Dying);
	}

	/// <summary>
	/// A pawn that landed on an extra dice cell celebrates until the turn passes.
	/// </summary>
	public void AnimateExtraDiceState()
	{
		this.SetState(AnimationCode.Clapping);
	}

	public void StopAnimatingExtraDice()
	{
		if (this.animator.GetInteger("AnimationCode") == (int)AnimationCode.Clapping)
		{
			this.SetState(AnimationCode.Standing);
		}
	}

	private void SetState(AnimationCode code)
	{
		this.animator.SetInteger("AnimationCode", (int)code);
	}
}
