using UnityEngine;

/// <summary>
/// One walk of a GameObject through a list of GameObjects, as GameObjectAnimator plays it.
/// </summary>
public class GameObjectAnimatorModel
{
	public readonly GameObject AnimatedObject;
	public readonly GameObject[] Path;
	public readonly float JumpHeight;

	public Vector3 StartPosition;
	public float ElapsedTime;

	public GameObjectAnimatorModel(GameObject animatedObject, GameObject[] path, float jumpHeight)
	{
		this.AnimatedObject = animatedObject;
		this.Path = path;
		this.JumpHeight = jumpHeight;
	}
}
