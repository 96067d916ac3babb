/*
 * Ghost booster handler that works on the current turn's own pawns. Activate stores that turn's
 * board pawns. IsValidTarget resolves the clicked pawn through its previous position and accepts
 * it only if it is one of those stored pawns and is not a bomb. Target either sends a useBooster
 * request for the local player or applies a Ghost modifier locally otherwise.
 * GetTargetForServerResponse turns the server's two-character pawn id back into a pawn object.
 * Activate must run before IsValidTarget, because myPawns is null until then.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class BoosterGhost : BoosterBase
{
	/// <summary>
	/// Pawns of the player whose turn it is, as passed to Activate; IsValidTarget checks membership
	/// against this list.
	/// </summary>
	private List<PawnScript> myPawns;

	public BoosterGhost()
	{
		
	}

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

		// The clicked object is not used directly: the pawn found for Ghost at its previous
		// position is the real target, and a null result makes Target do nothing.
		targetedPawn = targetedPawn.PreviousPosition.GetPawnAtPositionForBooster(BoosterType.Ghost);

		if(targetedPawn != null)
		{
			if(isPlayer)
			{
				SFSObject paramObj = new SFSObject();
				PlayerObject player = PlayerObject.Players[targetedPawn.Color];
				int playerPosition = player.ServerPlayerPosition;
				// Pawn numbers start at 1, so a movementColor value of 0 becomes pawn 1; with
				// server position 2 the id sent below is "21".
				int pawnNumber = (int)targetedPawn.movementColor + 1;
					
				// Unique id of pawn is optainable  from string concatenation of player position (as seen on server) and pawn number.
				paramObj.PutUtfString("targetPawnId", string.Format("{0}{1}", playerPosition, pawnNumber));
				paramObj.PutInt("boosterType", (int)BoosterType.Ghost);
					
				MainServerConnection.instance.SendBoosterRequest("useBooster", paramObj);
			}
			else
			{
				// For a non-local call, such as a server replay, the effect is applied on this
				// client with the value 3 instead of sending a request.
				targetedPawn.AddBoosterModifier(BoosterType.Ghost, 3);
			}
		}
	}

	public override bool IsValidTarget(GameObject target)
	{
		bool isValid = false;

		PawnScript targetPawn = target.GetComponent<PawnScript>();

		// Pawns at the home index are never valid targets.
		if(targetPawn.PositionIndex != PawnScript.HomePositionIndex)
		{
			targetPawn = targetPawn.PreviousPosition.GetPawnAtPositionForBooster(BoosterType.Ghost);

			if(targetPawn != null)
			{
				isValid = myPawns.Contains(targetPawn);

				// A bomb pawn is rejected even when it belongs to the current player.
				if(targetPawn.Attribute == PawnAttribute.Bomb)
				{
					isValid = false;
				}
			}
		}
	
		return isValid;
	}

	public override void Cancel()
	{
		// no-op
	}

	public override GameObject GetTargetForServerResponse(SFSObject paramObj)
	{
		GameObject target = null;

		string pawnId = paramObj.GetUtfString("pawnId");

		// pawn id uniquely represented by two digits - first representing the player position (as seen on server) and second representing the pawn number.

		if(pawnId.Length == 2)
		{
			// Each character is read as a digit, so "21" gives player position 2 and pawn 1. An id
			// of any other length returns null without logging.
			int playerPosition = (int)(char.GetNumericValue(pawnId[0]));
			int pawnNumber = (int)(char.GetNumericValue(pawnId[1]));
			
			PlayerObject player = PlayerObject.GetPlayerObjectForServerPosition(playerPosition);
			
			if(player != null)
			{
				PawnScript pawn = player.GetPawnWithNumber(pawnNumber);
				
				if(pawn != null)
				{
					target = pawn.gameObject;
				}
				else Debug.LogError("Failed to find pawn with number " + pawnNumber);
			}
			else Debug.LogError("Failed to find player with number " + playerPosition);
		}
		
		return target;
	}
}
