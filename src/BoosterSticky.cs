using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class BoosterSticky : BoosterBase
{
	public override void Activate(PawnColor myColor,
								  List<PawnScript> myBoardPawns,
								  List<PawnScript> otherPlayersBoardPawns,
								  List<PositionScript> bombPositions)
	{
	}

	public override void Target(GameObject target, bool isPlayer)
	{
	}

	public override bool IsValidTarget(GameObject target)
	{
		return false;
	}

	public override void Cancel()
	{
	}

	public override GameObject GetTargetForServerResponse(SFSObject paramObj)
	{
		return null;
	}
}
