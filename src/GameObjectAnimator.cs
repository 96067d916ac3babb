/*
 * Moves objects along paths of GameObjects, one walk at a time from a queue, in hops of
 * DefaultStepDuration seconds with a sine-shaped jump on each hop. Configure must be called first:
 * the walking and standing states go to its Pawn3DAnimationScript, and its delegate is called when
 * each walk ends. StopAllAnimations snaps the current walk and every queued walk to their last
 * positions at once, without calling the delegate.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Walks a GameObject through the positions of the given GameObjects, one hop of DefaultStepDuration each,
/// walking and then standing on its animation handler, and tells its delegate when a walk is done.
/// </summary>
public class GameObjectAnimator : MonoBehaviour
{
	public delegate void AnimationDidFinishDelegate(GameObjectAnimatorModel animation);

	/// <summary>
	/// Static, so changing it changes hop timing for every animator at once.
	/// </summary>
	public static float DefaultStepDuration = 0.25f;

	private Pawn3DAnimationScript animationHandler;
	private AnimationDidFinishDelegate finishDelegate;
	/// <summary>
	/// Walks wait here and run in order, each starting only after the previous one finishes.
	/// </summary>
	private Queue<GameObjectAnimatorModel> animations = new Queue<GameObjectAnimatorModel>();
	private GameObjectAnimatorModel currentAnimation;

	public void Configure(Pawn3DAnimationScript handler, AnimationDidFinishDelegate didFinish)
	{
		this.animationHandler = handler;
		this.finishDelegate = didFinish;
	}

	public void AnimateMovement(GameObject animatedObject, GameObject[] path, float jumpHeight)
	{
		this.animations.Enqueue(new GameObjectAnimatorModel(animatedObject, path, jumpHeight));
	}

	/// <summary>
	/// Ends every walk at once, each object standing on its last position.
	/// </summary>
	public void StopAllAnimations()
	{
		if (this.currentAnimation != null)
		{
			// The current walk goes back into the queue so the loop below snaps it to its end too.
			this.animations.Enqueue(this.currentAnimation);
			this.currentAnimation = null;
		}
		while (this.animations.Count > 0)
		{
			GameObjectAnimatorModel animation = this.animations.Dequeue();
			animation.AnimatedObject.transform.position = animation.Path[animation.Path.Length - 1].transform.position;
		}
		// Calls the handler set by Configure, even when nothing was walking.
		this.animationHandler.SetStandingState();
	}

	void Update()
	{
		if (this.currentAnimation == null)
		{
			if (this.animations.Count == 0)
			{
				return;
			}
			this.currentAnimation = this.animations.Dequeue();
			// The start point is taken when the walk begins, not when it was queued, so earlier
			// walks of the same object are counted.
			this.currentAnimation.StartPosition = this.currentAnimation.AnimatedObject.transform.position;
			this.animationHandler.SetWalkingState();
		}

		GameObjectAnimatorModel animation = this.currentAnimation;
		animation.ElapsedTime += Time.deltaTime;
		// With 0.25 s hops, 0.6 s elapsed gives step 2, the third path entry.
		int step = (int)(animation.ElapsedTime / DefaultStepDuration);
		// Past the last hop, the walk ends exactly on the final position, the object stands, and
		// the delegate is told.
		if (step >= animation.Path.Length)
		{
			animation.AnimatedObject.transform.position = animation.Path[animation.Path.Length - 1].transform.position;
			this.currentAnimation = null;
			this.animationHandler.SetStandingState();
			this.finishDelegate(animation);
			return;
		}

		// The first hop starts where the object stood, and each later hop starts from the previous
		// path entry.
		Vector3 from = step == 0 ? animation.StartPosition : animation.Path[step - 1].transform.position;
		Vector3 to = animation.Path[step].transform.position;
		// Continuing the example, 0.6 s gives (0.6 - 0.5) / 0.25 = 0.4 of the way through step 2.
		float stepProgress = (animation.ElapsedTime - step * DefaultStepDuration) / DefaultStepDuration;
		Vector3 position = Vector3.Lerp(from, to, stepProgress);
		// Sin is 0 at both ends of a hop and peaks at JumpHeight halfway, so the object lifts
		// between cells and lands on each.
		position.y += animation.JumpHeight * Mathf.Sin(stepProgress * Mathf.PI);
		animation.AnimatedObject.transform.position = position;
	}
}
