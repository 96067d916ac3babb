using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

/// <summary>
/// Asks the server for a minute more; BoosterManagerScript adds it to the timer when the server answers.
/// </summary>
public class BoosterExtraMinute : BoosterBase
{
	public TimerScript Timer;

	public override void Activate(PawnColor myColor,
								  List<PawnScript> myBoardPawns,
								  List<PawnScript> otherPlayersBoardPawns,
								  List<PositionScript> bombPositions)
	{
		if(TurnsScript.instance.CurrentTurnColor == TurnsScript.instance.CurrentPlayerColor)
		{
			SendBoosterRequest(BoosterType.ExtraMinute, new SFSObject());
		}
	}

	public override void Target(GameObject target, bool isPlayer)
	{
		// Nop
	}

	public override bool IsValidTarget(GameObject target)
	{
		return true;
	}

	public override void Cancel()
	{
		// no-op
	}

	public override GameObject GetTargetForServerResponse(SFSObject paramObj)
	{
		return null;
	}
}
