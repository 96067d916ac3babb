using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

/// <summary>
/// What a booster does, from its activation to its target, as BoosterScript drives it.
/// </summary>
public abstract class BoosterBase
{
	public abstract void Activate(PawnColor myColor,
								  List<PawnScript> myBoardPawns,
								  List<PawnScript> otherPlayersBoardPawns,
								  List<PositionScript> bombPositions);

	public abstract void Target(GameObject target, bool isPlayer);

	public abstract bool IsValidTarget(GameObject target);

	public abstract void Cancel();

	public abstract GameObject GetTargetForServerResponse(SFSObject paramObj);

	/// <summary>
	/// Sends the booster's use to the server with the extra param that names its target.
	/// </summary>
	protected static void SendBoosterRequest(BoosterType type, SFSObject paramObj)
	{
		paramObj.PutInt("boosterType", (int)type);
		MainServerConnection.instance.SendBoosterRequest("useBooster", paramObj);
	}
}
