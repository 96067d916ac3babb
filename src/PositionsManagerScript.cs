using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The board's cells and the rules of movement over them. Each colour's path runs over the common ring of 28
/// cells from its start cell (ring cell 7 x colour, indices 0 to 27), then over its own final strip
/// (28 and 29), to the finish (30).
/// </summary>
public class PositionsManagerScript : MonoBehaviour
{
	public static PositionsManagerScript instance;

	public const int CommonPathLength = 28;
	private const int StartCellSpacing = 7;

	[Tooltip("Parent of the 28 cells of the common ring, in order from Red's start cell.")]
	public GameObject CommonPath;
	[Tooltip("Parents of each colour's final strip of 2 cells.")]
	public GameObject RedFinalPath;
	public GameObject YellowFinalPath;
	public GameObject BlueFinalPath;
	public GameObject GreenFinalPath;
	[Tooltip("The finish cell.")]
	public GameObject FinishPosition;

	private List<PositionScript> commonPositions;
	private Dictionary<PawnColor, List<PositionScript>> finalPositions = new Dictionary<PawnColor, List<PositionScript>>();
	private PositionScript finishPosition;

	void Awake()
	{
		instance = this;

		this.commonPositions = PositionScript.GetPositionsScriptChildrenOfObject(this.CommonPath);
		this.finalPositions[PawnColor.Red] = PositionScript.GetPositionsScriptChildrenOfObject(this.RedFinalPath);
		this.finalPositions[PawnColor.Yellow] = PositionScript.GetPositionsScriptChildrenOfObject(this.YellowFinalPath);
		this.finalPositions[PawnColor.Blue] = PositionScript.GetPositionsScriptChildrenOfObject(this.BlueFinalPath);
		this.finalPositions[PawnColor.Green] = PositionScript.GetPositionsScriptChildrenOfObject(this.GreenFinalPath);
		this.finishPosition = this.FinishPosition.GetComponent<PositionScript>();
		this.finishPosition.IsFinal = true;

		foreach (PawnColor color in Enum.GetValues(typeof(PawnColor)))
		{
			for (int index = 0; index < PositionScript.FinishPositionIndex; index++)
			{
				this.GetPositionForIndex(index, color).SetPositionIndex(color, index);
			}
		}

		foreach (PositionScript position in this.commonPositions)
		{
			position.UpdateImage();
		}
	}

	/// <summary>
	/// The cell at the given index of a colour's path; null for home or past the finish.
	/// </summary>
	public PositionScript GetPositionForIndex(int index, PawnColor color)
	{
		PositionScript position = null;
		if (index >= 0 && index < CommonPathLength)
		{
			position = this.commonPositions[(index + (int)color * StartCellSpacing) % CommonPathLength];
		}
		else if (index >= CommonPathLength && index < PositionScript.FinishPositionIndex)
		{
			position = this.finalPositions[color][index - CommonPathLength];
		}
		else if (index == PositionScript.FinishPositionIndex)
		{
			position = this.finishPosition;
		}
		return position;
	}

	public PositionScript GetStartingPositionForPawnColor(PawnColor color)
	{
		return this.GetPositionForIndex(0, color);
	}

	/// <summary>
	/// The cells a pawn steps on, in order, ending on the cell it lands on, followed by the teleport's
	/// destination when it lands on a teleport. Empty when the pawn is home or would pass the finish.
	/// </summary>
	public List<PositionScript> GetNextPositionsList(int index, PawnColor color, int amount, out bool nextIsFinal, out bool shouldTeleport, out bool normalPath)
	{
		List<PositionScript> positions = new List<PositionScript>();
		int landingIndex = index + amount;

		nextIsFinal = false;
		shouldTeleport = false;
		normalPath = false;

		if (index == PawnScript.HomePositionIndex || landingIndex > PositionScript.FinishPositionIndex)
		{
			return positions;
		}

		for (int i = index + 1; i <= landingIndex; i++)
		{
			positions.Add(this.GetPositionForIndex(i, color));
		}

		nextIsFinal = landingIndex == PositionScript.FinishPositionIndex;
		normalPath = landingIndex < CommonPathLength;

		PositionScript teleportDestination = this.GetTeleportDestination(landingIndex, color);
		if (teleportDestination != null)
		{
			shouldTeleport = true;
			positions.Add(teleportDestination);
		}

		return positions;
	}

	/// <summary>
	/// The first teleport cell after the given index on a colour's path, null if there is none.
	/// </summary>
	public PositionScript GetNextTeleportPosition(int index, PawnColor color)
	{
		return this.FindTeleport(index, 1, color);
	}

	private PositionScript GetTeleportDestination(int index, PawnColor color)
	{
		PositionScript destination = null;
		if (index < CommonPathLength)
		{
			PositionAttribute attribute = this.GetPositionForIndex(index, color).Attribute;
			if (attribute == PositionAttribute.TeleportForward)
			{
				destination = this.FindTeleport(index, 1, color);
			}
			else if (attribute == PositionAttribute.TeleportBackward)
			{
				destination = this.FindTeleport(index, -1, color);
			}
		}
		return destination;
	}

	private PositionScript FindTeleport(int index, int direction, PawnColor color)
	{
		for (int i = index + direction; i >= 0 && i < CommonPathLength; i += direction)
		{
			PositionScript position = this.GetPositionForIndex(i, color);
			if (position.Attribute == PositionAttribute.TeleportForward || position.Attribute == PositionAttribute.TeleportBackward)
			{
				return position;
			}
		}
		return null;
	}

	/// <summary>
	/// The cells that hold a bomb or a sticky pawn.
	/// </summary>
	public List<PositionScript> GetAttributedPositions()
	{
		return this.commonPositions.FindAll(position => position.GetPawnAttribute() != PawnAttribute.None);
	}

	/// <summary>
	/// On every cell, the last plain pawn shows how many plain pawns stand there.
	/// </summary>
	public void UpdateMultiplePawnIndicators()
	{
		foreach (PositionScript position in this.AllPositions())
		{
			PawnScript lastPawn = position.GetLastPawnAtPosition();
			List<PawnScript> plainPawns = position.Pawns.FindAll(pawn => pawn.Attribute == PawnAttribute.None);
			foreach (PawnScript pawn in plainPawns)
			{
				pawn.ShowIndicatorForMultiplePawns(pawn == lastPawn ? plainPawns.Count : 1);
			}
		}
	}

	/// <summary>
	/// The sticky pawn on a colour's cell goes.
	/// </summary>
	public void RemoveStickyFromPosition(int index, PawnColor color)
	{
		PositionScript position = this.GetPositionForIndex(index, color);
		if (position != null)
		{
			position.DespawnAttributedPawn(PawnAttribute.Sticky);
		}
	}

	private List<PositionScript> AllPositions()
	{
		List<PositionScript> positions = new List<PositionScript>(this.commonPositions);
		foreach (List<PositionScript> finalStrip in this.finalPositions.Values)
		{
			positions.AddRange(finalStrip);
		}
		positions.Add(this.finishPosition);
		return positions;
	}
}
