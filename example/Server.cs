using System;
using System.Linq;
using Sfs2X;
using Sfs2X.Entities.Data;

/// <summary>
/// The server's side of a game, as the example plays it: each call answers the client through the
/// stand-in server, with the params of the protocol.
/// </summary>
public static class Server
{
	public static SFSObject Player(int id, string name, int position, params int[] boosters)
	{
		return Message.Object("id", id, "name", name, "position", position, "selectedBoosters", Message.Array(Array.ConvertAll(boosters, booster => (object)booster)));
	}

	/// <summary>
	/// A pawn's state: the pawn is named by its player's server position and its number (1 to 3).
	/// </summary>
	public static SFSObject Pawn(int playerPosition, int number, int position, int points)
	{
		return Message.Object("id", string.Format("{0}{1}", playerPosition, number), "position", position, "points", points);
	}

	/// <summary>
	/// The board's teleports, in path order of the colour at server position 0.
	/// </summary>
	public static SFSArray Teleports(params bool[] forward)
	{
		return Message.Array(Array.ConvertAll(forward, direction => (object)Message.Object("boosterType", 7, "forward", direction)));
	}

	public static void StartGame(int playerPosition, int timeLeft, SFSArray teleports, params SFSObject[] players)
	{
		GameServer.Respond("startGame", Message.Object("playerPosition", playerPosition, "players", Message.Array(players), "timeLeft", timeLeft, "specialCells", teleports));
	}

	public static void BoardUpdate(int currentPosition, int timeLeft, SFSObject[] players, params SFSObject[] pawns)
	{
		GameServer.Respond("boardUpdate", Message.Object("players", Message.Array(players), "specialCells", Teleports(true, true, false), "pawns", Message.Array(pawns), "currentPosition", currentPosition, "timeLeft", timeLeft));
	}

	public static void NextPlayer(int currentPosition)
	{
		GameServer.Respond("nextPlayer", Message.Object("currentPosition", currentPosition));
	}

	public static void RollDice(int diceValue)
	{
		GameServer.Respond("rollDice", Message.Object("diceValue", diceValue));
	}

	public static void MovePawn(SFSObject[] pawns, params SFSObject[] players)
	{
		GameServer.Respond("movePawn", Message.Object("updatePawns", Message.Array(pawns), "updatePlayers", Message.Array(players)));
	}

	/// <summary>
	/// A booster used by the player at the owner's position, with the param that names its target, if any.
	/// </summary>
	public static void UseBooster(BoosterType type, int ownerPosition, params object[] target)
	{
		object[] usedBooster = new object[] { "boosterType", (int)type, "ownerPosition", ownerPosition };
		GameServer.Respond("useBooster", Message.Object("usedBooster", Message.Object(usedBooster.Concat(target).ToArray())));
	}

	public static SFSObject Points(int position, int points)
	{
		return Message.Object("position", position, "points", points);
	}
}
