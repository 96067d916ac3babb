/*
 * These tests check the game's server connection in two ways. First, each Send method is checked
 * to put the right command and parameters in the fake server's inbox. Second, responses are
 * checked to wait in a queue: each one waits until the handler before it, and that handler's
 * delay, are done. A response that no handler takes must not hold up the queue.
 */
using System.Linq;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

public class ServerConnectionTests : GameTest
{
	[Fact]
	public void EachRequestSendsItsCommandAndParams()
	{
		MainServerConnection connection = MainServerConnection.instance;
		SFSObject booster = Message.Object("boosterType", 6);

		connection.SendMovePawnRequest("13");
		connection.SendBoosterRequest("useBooster", booster);
		connection.SendPromoCode("blitz");
		connection.SendRating(4);
		connection.SendSpinWheelOfFortuneRequest();
		connection.SendLeaveGameRequest();

		Assert.Equal(new[] { "movePawn", "useBooster", "promoCode", "rating", "spinWheel", "leaveGame" }, GameServer.Inbox.Select(r => r.Command));
		Assert.Equal("13", GameServer.Inbox[0].Parameters.GetUtfString("pawnId"));
		// The booster request sends the caller's own SFSObject as its parameters.
		Assert.Same(booster, GameServer.Inbox[1].Parameters);
		Assert.Equal("blitz", GameServer.Inbox[2].Parameters.GetUtfString("code"));
		Assert.Equal(4, GameServer.Inbox[3].Parameters.GetInt("rating"));
	}

	[Fact]
	public void GameResponsesWaitForTheCurrentHandlerAndItsDelay()
	{
		Server.StartGame(0, 300, Server.Teleports(true, true, false), Ann, Bea);
		Server.NextPlayer(1);
		Engine.Frame(2);
		// Two frames after the start, nextPlayer is still queued behind the start handling, and
		// one more frame lets it apply.
		Assert.Equal(PawnColor.Red, TurnsScript.instance.CurrentTurnColor);
		Engine.Frame();
		Assert.Equal(PawnColor.Yellow, TurnsScript.instance.CurrentTurnColor);

		Place(Server.Pawn(0, 1, 1, 0));
		Move("Red Green", 3, new[] { Server.Pawn(0, 1, 4, 3) }, Server.Points(0, 3));
		// nextPlayer waits behind the move's handling and delay: it is still Red's turn at 0.5
		// seconds and Yellow's by 1 second.
		Server.NextPlayer(1);
		Engine.Run(0.5f);
		Assert.Equal(PawnColor.Red, TurnsScript.instance.CurrentTurnColor);
		Engine.Run(0.5f);
		Assert.Equal(PawnColor.Yellow, TurnsScript.instance.CurrentTurnColor);
	}

	[Fact]
	public void AResponseThatNothingHandlesLetsTheNextOneThrough()
	{
		Server.StartGame(0, 300, Server.Teleports(true, true, false), Ann, Bea);
		// Neither shieldEnd, with no shield to end, nor an unknown command may block the queue, so
		// nextPlayer still applies.
		GameServer.Respond("shieldEnd", Message.Object("position", 1));
		GameServer.Respond("unknownCommand", Message.Object());
		Server.NextPlayer(1);
		Engine.Run(1f);
		Assert.Equal(PawnColor.Yellow, TurnsScript.instance.CurrentTurnColor);
	}
}
