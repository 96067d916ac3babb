/*
 * LuckyShot booster handler that needs no target. Activate sends a useBooster request carrying
 * only the booster type, provided a DiceScript exists and the current turn belongs to the local
 * player. The remaining members do nothing: IsValidTarget accepts anything and
 * GetTargetForServerResponse returns null.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;


public class BoosterLuckyShot : BoosterBase
{
	public BoosterLuckyShot()
	{
		
	}
	
	public override void Activate(PawnColor myColor, 
								  List<PawnScript> myBoardPawns, 
								  List<PawnScript> otherPlayersBoardPawns, 
								  List<PositionScript> bombPositions)
	{
		DiceScript diceScript = GameObject.FindObjectOfType<DiceScript>();

		if(diceScript != null)
		{
			// Only the local player's own turn sends the request; activation for another player's
			// turn sends nothing from here.
			if(TurnsScript.instance.CurrentTurnColor == TurnsScript.instance.CurrentPlayerColor)
			{
				SFSObject paramObj = new SFSObject();
				
				paramObj.PutInt("boosterType", (int)BoosterType.LuckyShot);
				MainServerConnection.instance.SendBoosterRequest("useBooster", paramObj);
			}
		}
		else Debug.LogError("Failed to find dice script for lucky shot booster.");
	}

	public override void Target(GameObject target, bool isPlayer)
	{
		// Nop
	}

	public override bool IsValidTarget(GameObject target)
	{
		bool isValid = true;

		return isValid;
	}
	
	public override void Cancel()
	{
		// no-op
	}

	public override GameObject GetTargetForServerResponse(SFSObject paramObj)
	{
		GameObject target = null;
		
		return target;
	}
}
