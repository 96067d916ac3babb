using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Tests in the game scene: Ann plays on this client, Bea against her.
/// </summary>
public abstract class GameTest : EngineTest
{
	/// <summary>
	/// Server.Player takes id, name, position and booster ids; Ann is not readonly because
	/// StartGame with boosters replaces her per test.
	/// </summary>
	protected static readonly SFSObject Bea = Server.Player(6, "Bea", 1, 3, 5);
	protected SFSObject Ann = Server.Player(5, "Ann", 0, 1, 2, 4, 6);

	protected GameTest() : base(Scenes.Game)
	{
	}

	/// <summary>
	/// The start of a game between Ann, at server position 0 (Red), and Bea, at 1 (Yellow).
	/// </summary>
	protected void StartGame()
	{
		Server.StartGame(0, 300, Server.Teleports(true, true, false), Ann, Bea);
		// Three frames let the start response be handled and the board set up.
		Engine.Frame(3);
	}

	/// <summary>
	/// The start of a game in which Ann has the given boosters (by their ids 1 to 6).
	/// </summary>
	protected void StartGame(params int[] annBoosters)
	{
		Ann = Server.Player(5, "Ann", 0, annBoosters);
		StartGame();
	}

	/// <summary>
	/// Puts pawns where a board update says, on Ann's turn.
	/// </summary>
	protected void Place(params SFSObject[] pawns)
	{
		Server.BoardUpdate(0, 300, new[] { Ann, Bea }, pawns);
		Engine.Frame(3);
	}

	/// <summary>
	/// Ann rolls, taps her pawn, and the server moves the pawns and sets the points.
	/// </summary>
	protected static void Move(string pawn, int diceValue, SFSObject[] pawns, params SFSObject[] points)
	{
		Server.RollDice(diceValue);
		Engine.Frame(2);
		// The tap sends the move request; the pawn must be selectable, so two frames pass after
		// the roll first.
		Engine.Tap(Pawn(pawn).gameObject);
		// No frames run here, so callers advance the engine to see the move.
		Server.MovePawn(pawns, points);
	}

	protected static PawnScript Pawn(string name)
	{
		return GameObject.Find(name + " Pawn").GetComponent<PawnScript>();
	}

	protected static PositionScript Cell(int index, PawnColor color)
	{
		return PositionsManagerScript.instance.GetPositionForIndex(index, color);
	}

	protected static T Find<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}
}
