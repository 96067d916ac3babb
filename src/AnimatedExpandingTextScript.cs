/*
 * Scales its object up from 1 to MaxScale over ExpansionDuration seconds after StartExpansion,
 * then leaves it at the final scale.
 */
using UnityEngine;

/// <summary>
/// Grows a text to MaxScale over ExpansionDuration seconds.
/// </summary>
public class AnimatedExpandingTextScript : MonoBehaviour
{
	public float ExpansionDuration = 0.5f;
	public float MaxScale = 1.5f;

	private bool expanding;
	private float elapsedTime;

	void Update()
	{
		if (this.expanding)
		{
			this.elapsedTime += Time.deltaTime;
			// Mathf.Lerp clamps its fraction to 1. With the defaults, at 0.25 s the scale is 1.25,
			// and at 0.6 s it is 1.5.
			float scale = Mathf.Lerp(1.0f, this.MaxScale, this.elapsedTime / this.ExpansionDuration);
			this.transform.localScale = new Vector3(scale, scale, scale);
			// The last frame to reach the duration still applies full scale before expansion
			// stops.
			this.expanding = this.elapsedTime < this.ExpansionDuration;
		}
	}

	public void StartExpansion()
	{
		this.expanding = true;
		this.elapsedTime = 0.0f;
	}
}
