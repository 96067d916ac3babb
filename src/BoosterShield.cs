/*
 * Shields one of the player's own pawns. Activate keeps the player's board pawns for
 * IsValidTarget, which accepts only those pawns and only off the final strip. Target sends the
 * pawn's server id for the local player, or adds the shield modifier when the server answers.
 * GetTargetForServerResponse rebuilds the pawn from the two digits of the id.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class BoosterShield : BoosterBase
{
	/// <summary>
	/// Set by Activate, so IsValidTarget must not run before it.
	/// </summary>
	private List<PawnScript> myPawns;

	public override void Activate(PawnColor myColor,
								  List<PawnScript> myBoardPawns,
								  List<PawnScript> otherPlayersBoardPawns,
								  List<PositionScript> bombPositions)
	{
		myPawns = myBoardPawns;
	}

	public override void Target(GameObject target, bool isPlayer)
	{
		PawnScript targetedPawn = target.GetComponent<PawnScript>();

		if(isPlayer)
		{
			SFSObject paramObj = new SFSObject();
			int playerPosition = PlayerObject.Players[targetedPawn.Color].ServerPlayerPosition;

			// Unique id of pawn is obtainable from string concatenation of player position (as seen on server) and pawn number.
			paramObj.PutUtfString("targetPawnId", string.Format("{0}{1}", playerPosition, (int)targetedPawn.movementColor + 1));
			SendBoosterRequest(BoosterType.Shield, paramObj);
		}
		else
		{
			targetedPawn.AddBoosterModifier(BoosterType.Shield);
		}
	}

	public override bool IsValidTarget(GameObject target)
	{
		PawnScript targetPawn = target.GetComponent<PawnScript>();

		// A pawn on the final strip cannot be shielded.
		return targetPawn != null && myPawns.Contains(targetPawn) && !targetPawn.IsOnFinalStrip();
	}

	public override void Cancel()
	{
		// no-op
	}

	public override GameObject GetTargetForServerResponse(SFSObject paramObj)
	{
		string pawnId = paramObj.GetUtfString("pawnId");

		// Each id character is read as one digit, for example "01" gives server position 0 and
		// pawn 1, so positions and numbers must each be one digit.
		PlayerObject player = PlayerObject.GetPlayerObjectForServerPosition((int)char.GetNumericValue(pawnId[0]));

		return player.GetPawnWithNumber((int)char.GetNumericValue(pawnId[1])).gameObject;
	}
}
