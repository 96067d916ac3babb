/*
 * Places a pawn with an attribute on the cell the player taps. Activate must run first to record
 * the owner colour. Target then sends the cell index, counted on that colour's path, to the server
 * for the local player, or spawns the pawn when the server's answer arrives.
 * GetTargetForServerResponse turns the index back into the cell by the same colour.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

/// <summary>
/// Places a pawn with an attribute (a bomb here) on a free cell that can hold one.
/// </summary>
public class BoosterBomb : BoosterBase
{
	private readonly BoosterType type;
	private readonly PawnAttribute attribute;
	/// <summary>
	/// Set only by Activate, and used to convert between cells and path indexes, so a cell's index
	/// depends on whose path it is counted on.
	/// </summary>
	private PawnColor ownerColor;

	public BoosterBomb() : this(BoosterType.Bomb, PawnAttribute.Bomb)
	{
	}

	protected BoosterBomb(BoosterType boosterType, PawnAttribute pawnAttribute)
	{
		type = boosterType;
		attribute = pawnAttribute;
	}

	public override void Activate(PawnColor myColor,
								  List<PawnScript> myBoardPawns,
								  List<PawnScript> otherPlayersBoardPawns,
								  List<PositionScript> bombPositions)
	{
		ownerColor = myColor;
	}

	public override void Target(GameObject target, bool isPlayer)
	{
		PositionScript position = target.GetComponent<PositionScript>();

		// The local player's tap only sends the request, and the pawn appears when the server's
		// answer comes back through the non-player branch.
		if(isPlayer)
		{
			SFSObject paramObj = new SFSObject();
			paramObj.PutInt("cellIndex", position.GetPositionIndex(ownerColor));
			SendBoosterRequest(type, paramObj);
		}
		else
		{
			position.SpawnAttributedPawn(attribute, ownerColor);
		}
	}

	public override bool IsValidTarget(GameObject target)
	{
		PositionScript position = target.GetComponent<PositionScript>();

		// A cell qualifies only if it accepts attributed pawns and no pawn stands on it.
		return position != null && position.CanHavePawnWithAttribute && position.PawnCount == 0;
	}

	public override void Cancel()
	{
		// no-op
	}

	public override GameObject GetTargetForServerResponse(SFSObject paramObj)
	{
		// Reverse of the index sent in Target, counted on the owner's path.
		return PositionsManagerScript.instance.GetPositionForIndex(paramObj.GetInt("cellIndex"), ownerColor).gameObject;
	}
}
