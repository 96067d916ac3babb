/*
 * Reads pawn records from SmartFoxServer data objects into read-only models and filters them by
 * owning player. Each record's two-character id carries the owner's server position and the pawn
 * number as single digits.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class ServerPawnModel {
	public readonly int Position;
	public readonly int Points;
	public readonly int Id;
	public readonly int OwnerServerPosition;

	private ServerPawnModel() { }

	public ServerPawnModel(SFSObject pawnInfo) {
		string pawnId = pawnInfo.GetUtfString("id");
		// Only two-character ids are decoded, for example "23" gives owner 2 and pawn 3. Any other
		// length leaves both at 0.
		if(pawnId.Length == 2) {
			OwnerServerPosition = (int)char.GetNumericValue(pawnId[0]);
			Id = (int)char.GetNumericValue(pawnId[1]);
		}
		Position = pawnInfo.GetInt("position");
		Points = pawnInfo.GetInt("points");
	}

	public static List<ServerPawnModel> GetPawnsFromArray(SFSArray arrayObj) {
		var list = new List<ServerPawnModel>();
		for(var i=0;i<arrayObj.Size ();i++) {
			var sfsObj = (SFSObject)arrayObj.GetSFSObject(i);
			var pawnModel = new ServerPawnModel(sfsObj);
			list.Add (pawnModel);
		}
		return list;
	}

	/// <summary>
	/// Resolves the player for the given position and keeps only the pawns whose owner digit
	/// matches that player's ServerPlayerPosition.
	/// </summary>
	public static List<ServerPawnModel> GetPawnsForPlayerServerPosition(int playerPosition, List<ServerPawnModel> pawns) {
		var list = new List<ServerPawnModel>();

		PlayerObject player = PlayerObject.GetPlayerObjectForServerPosition(playerPosition);
		foreach(var pawnModel in pawns) {
			if(pawnModel.OwnerServerPosition == player.ServerPlayerPosition) {
				list.Add (pawnModel);
			}
		}

		return list;
	}
}
