using UnityEngine;

/// <summary>
/// The label over a pawn that shows the points it carries.
/// </summary>
public class PawnPointsLabel : MonoBehaviour
{
	public GameObject TextObject;

	public void UpdateScoreLabel(int points)
	{
		this.TextObject.GetComponent<TextMesh>().text = points.ToString();
	}
}
