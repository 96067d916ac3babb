using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The board's cells and the rules of movement over them.
/// </summary>
public class PositionsManagerScript : MonoBehaviour
{
	public static PositionsManagerScript instance;

	public List<PositionScript> GetNextPositionsList(int index, PawnColor color, int amount, out bool nextIsFinal, out bool shouldTeleport, out bool normalPath)
	{
		nextIsFinal = false;
		shouldTeleport = false;
		normalPath = false;
		return new List<PositionScript>();
	}

	public PositionScript GetStartingPositionForPawnColor(PawnColor color)
	{
		return null;
	}

	public PositionScript GetNextTeleportPosition(int index, PawnColor color)
	{
		return null;
	}

	public List<PositionScript> GetAttributedPositions()
	{
		return new List<PositionScript>();
	}

	public void UpdateMultiplePawnIndicators()
	{
	}

	public void RemoveStickyFromPosition(int index, PawnColor color)
	{
	}
}
