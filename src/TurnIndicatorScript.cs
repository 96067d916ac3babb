/*
 * Marks an object as the turn indicator for one pawn color.
 */
using UnityEngine;

public class TurnIndicatorScript : MonoBehaviour {
	public PawnColor color;
}
