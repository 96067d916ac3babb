/*
 * Shows a point total as plain digits on a linked label.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankHolderScript : MonoBehaviour {
	public Text pointsLabel;
	public PawnColor color;

	public void SetPoints(int points) {
		pointsLabel.text = points.ToString();
	}
}
