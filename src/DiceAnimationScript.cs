using UnityEngine;

/// <summary>
/// Drives a dice's Animator: rolling, then the face of the value rolled.
/// </summary>
public class DiceAnimationScript : MonoBehaviour
{
	private Animator animator;

	void Awake()
	{
		this.animator = this.GetComponent<Animator>();
	}

	public void StartRollingAnimation()
	{
		this.animator.SetInteger("AnimationCode", (int)DiceStateCode.Rolling);
	}

	public void SetDiceValue(int value)
	{
		this.animator.SetInteger("AnimationCode", (int)DiceStateCode.Value1 + value - 1);
	}
}
