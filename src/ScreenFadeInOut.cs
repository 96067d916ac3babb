using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen cover tagged "Loading": it fades in over a scene that ends.
/// </summary>
public class ScreenFadeInOut : MonoBehaviour
{
	public float FadeDuration = 1.0f;
	public GameObject LoadingText;

	private Image cover;
	private bool sceneEnding;
	private float fadeTime;

	void Awake()
	{
		this.cover = this.GetComponent<Image>();
	}

	void Update()
	{
		if (this.sceneEnding)
		{
			this.fadeTime += Time.deltaTime;
			Color color = this.cover.color;
			color.a = Mathf.Lerp(0.0f, 1.0f, this.fadeTime / this.FadeDuration);
			this.cover.color = color;
		}
	}

	/// <summary>
	/// Covers the ending scene, with the loading text when the next scene takes a while.
	/// </summary>
	public void EndScene(bool showLoadingText)
	{
		this.sceneEnding = true;
		this.fadeTime = 0.0f;
		this.cover.enabled = true;
		this.LoadingText.SetActive(showLoadingText);
	}
}
