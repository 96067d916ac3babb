using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using Sfs2X.Entities;
using Sfs2X.Entities.Data;

/// <summary>
/// Class that makes the animation for the points indicator.
/// The indicator moves in the specified direction for some
/// number of seconds and then fades away as it gets deleted.
/// </summary>
public class PointsIndicatorScript : MonoBehaviour 
{
	private const string SortingLayer = "Default";
	private const int SortingLayerOrder = 99;

	private float lifetime;
	private float currentLifetime;
	private Vector2 positionChange;
	private bool isRunning;
	
	private TextMesh textObject;
	
	/// <summary>
	/// Starts idle so Update does nothing until Animate supplies a lifetime and speed. Order 99 on
	/// the Default layer draws the text above renderers with lower order on that layer.
	/// </summary>
	private void Awake()
	{
		this.isRunning = false;
		this.lifetime = 0.0f;
		this.currentLifetime = 0.0f;
		this.positionChange = new Vector2(0, 0);	

		// Change sorting layer.
		MeshRenderer mR = this.gameObject.GetComponentInChildren<MeshRenderer> ();
		mR.sortingLayerName = SortingLayer;
		mR.sortingOrder = SortingLayerOrder;
	}
	
	private void Update()
	{
		if (this.isRunning)
		{
			this.UpdatePosition();
			this.UpdateLifetime();
			this.UpdateAlpha();
		}
	}
	
	/// <summary>
	/// Updates the position.
	/// </summary>
	private void UpdatePosition()
	{
		Vector3 curPosition = this.transform.position;
		curPosition.x += this.positionChange.x * Time.deltaTime;
		curPosition.y += this.positionChange.y * Time.deltaTime;
		this.transform.position = curPosition;
	}
	
	/// <summary>
	/// Updates the lifetime. Deletes self when time ends.
	/// </summary>
	private void UpdateLifetime()
	{
		// Destroy is deferred to the end of the frame, so UpdateAlpha still runs this frame.
		this.currentLifetime -= Time.deltaTime;
		if (this.currentLifetime <= 0.0f)
		{
			Destroy(this.gameObject);
		}
	}
	
	/// <summary>
	/// Updates the transparency.
	/// </summary>
	private void UpdateAlpha()
	{
		// Fading starts once half the lifetime remains, e.g. life 2 fades from 1 second left. Each
		// frame's Lerp only moves alpha part of the way toward zero.
		if (this.currentLifetime <= this.lifetime / 2.0f)
		{
			Color tempColor = this.textObject.color;
			tempColor.a = Mathf.Lerp(tempColor.a, 0.0f, 2.0f * Time.deltaTime);
			this.textObject.color = tempColor;
		}
	}
	
	/// <summary>
	/// Animates the specified points.
	/// </summary>
	/// the number of points to display
	/// the indicator's lifetime.
	/// the amount the indicator moves each second.
	public void Animate(int points, float life, Vector2 positionDifference)
	{
		// Zero points keep the text mesh's existing color.
		this.textObject = this.GetComponentInChildren<TextMesh>();
		
		if (points < 0)
		{
			this.textObject.color = Color.red;
		}
		else if (points > 0)
		{
			this.textObject.color = Color.green;
		}
		
		if (this.textObject != null)
		{
			this.textObject.text = this.GetStringFromPoints(points);
		}
		else
		{
			Debug.LogError("No text mesh found, nothing will be seen.");
		}
		
		this.lifetime = life;
		this.currentLifetime = this.lifetime;
		// Scaled by deltaTime in UpdatePosition, so this is world units per second.
		this.positionChange = positionDifference;
		this.isRunning = true;
	}
	
	/// <summary>
	/// Gets the string from points.
	/// </summary>
	/// the points to be displayed.
	private string GetStringFromPoints(int points)
	{
		// Zero shows as "+0". Negatives keep their own minus sign, e.g. -5 gives "-5".
		string result = string.Empty;
		if (points >= 0)
		{
			result += "+";
		}
		result += points;
		return result;
	}
}
