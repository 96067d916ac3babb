/*
 * Plays each booster through red's buttons and the server's answers. Pressing a booster and
 * tapping a target sends a useBooster request, read back through LastRequest; a Server.UseBooster
 * answer, advanced by Engine.Frame or Engine.Run, then applies the effect. BoostersPerPlayer holds
 * each colour's remaining boosters, and a used one leaves it.
 */
using System.Collections.Generic;
using Sfs2X;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoosterTests : GameTest
{
	/// <summary>
	/// Gives null once the colour no longer holds a booster of that type.
	/// </summary>
	private static BoosterScript Booster(PawnColor owner, BoosterType type)
	{
		return BoosterManagerScript.BoostersPerPlayer[owner].Find(booster => booster.Type == type);
	}

	private static void PressBooster(BoosterType type)
	{
		Engine.Press(Booster(PawnColor.Red, type).GetComponent<Button>());
	}

	[Fact]
	public void AGhostedOpponentPawnIsHiddenOnThisClientUntilItsTurnsPass()
	{
		StartGame();
		Place(Server.Pawn(1, 1, 3, 0));
		Server.NextPlayer(1);
		Server.UseBooster(BoosterType.Ghost, 1, "pawnId", "11");
		Engine.Frame(4);
		PawnScript yellow = Pawn("Yellow Green");
		Assert.False(yellow.StaticPawnRenderer.enabled);
		Assert.Null(Booster(PawnColor.Yellow, BoosterType.Ghost));

		// The pawn stays hidden through three rounds of red and yellow turns and shows again after
		// the fourth.
		for (int turn = 0; turn < 4; turn++)
		{
			Server.NextPlayer(0);
			Server.NextPlayer(1);
			Engine.Frame(4);
			Assert.Equal(turn == 3, yellow.StaticPawnRenderer.enabled);
		}
	}

	[Fact]
	public void TheLongShotSendsAnEnemyPawnHome()
	{
		StartGame(3);
		Place(Server.Pawn(0, 1, 1, 0), Server.Pawn(1, 1, 3, 0));
		PawnScript yellow = Pawn("Yellow Green");

		// Pressing LongShot marks enemy pawns with PawnIndicator; tapping the yellow one sends
		// boosterType 3 and its pawn id.
		PressBooster(BoosterType.LongShot);
		Assert.True(yellow.PawnIndicator.activeSelf);
		Engine.Tap(yellow.gameObject);
		Assert.Equal(3, LastRequest.Parameters.GetInt("boosterType"));
		Assert.Equal("11", LastRequest.Parameters.GetUtfString("targetPawnId"));

		Server.UseBooster(BoosterType.LongShot, 0, "pawnId", "11");
		Engine.Run(2.5f);

		// After the answer and 2.5 seconds, yellow is home, red is the shooter and has one pawn
		// hit, and red's booster list is empty.
		Assert.True(yellow.IsHome());
		Assert.Equal(PawnColor.Red, BoosterManagerScript.LongShotShooterPawn.Color);
		Assert.Equal(1, PlayerObject.Players[PawnColor.Red].PawnsHit);
		Assert.Empty(BoosterManagerScript.BoostersPerPlayer[PawnColor.Red]);
	}

	[Fact]
	public void TheLuckyShotIsAnsweredAndTheSixFollows()
	{
		StartGame(4);
		Server.NextPlayer(0);
		Engine.Frame(2);

		PressBooster(BoosterType.LuckyShot);
		Assert.Equal("useBooster", LastRequest.Command);
		Assert.Equal(4, LastRequest.Parameters.GetInt("boosterType"));
		Server.UseBooster(BoosterType.LuckyShot, 0);
		Engine.Frame(2);
		Assert.Empty(BoosterManagerScript.BoostersPerPlayer[PawnColor.Red]);

		// Red's roll, answered with 6 and boosterSix, leaves the turn waiting for a pawn choice.
		Press("Red Dice Button");
		GameServer.Respond("rollDice", Message.Object("diceValue", 6, "boosterSix", true));
		Engine.Frame(2);
		Assert.True(TurnsScript.instance.ShouldWaitForPawnSelection);
	}

	[Fact]
	public void AShieldStopsALongShotAndACapture()
	{
		StartGame(2);
		Place(Server.Pawn(0, 1, 4, 0), Server.Pawn(1, 1, 22, 0));
		PawnScript red = Pawn("Red Green");

		// Red shields its own pawn "01", then yellow fires a LongShot at it.
		PressBooster(BoosterType.Shield);
		Engine.Tap(red.gameObject);
		Assert.Equal("01", LastRequest.Parameters.GetUtfString("targetPawnId"));
		Server.UseBooster(BoosterType.Shield, 0, "pawnId", "01");
		Server.NextPlayer(1);
		Server.UseBooster(BoosterType.LongShot, 1, "pawnId", "01");
		Engine.Run(2.5f);

		// The shot fails and red stays at 4; yellow 22 plus 3 is yellow 25, ring Cell 4, so the
		// shield also blocks the capture.
		Assert.True(red.IsShieldActive);
		Assert.Equal(4, red.PositionIndex);
		Assert.False(Pawn("Yellow Green").CanMove(3));
	}

	[Fact]
	public void ABombExplodesUnderThePawnThatLandsOnIt()
	{
		StartGame(1);
		Place(Server.Pawn(1, 1, 1, 0));

		PressBooster(BoosterType.Bomb);
		// The tapped cell's index, 10 in red's count, is sent as cellIndex.
		Engine.Tap(Cell(10, PawnColor.Red).gameObject);
		Assert.Equal(10, LastRequest.Parameters.GetInt("cellIndex"));
		Server.UseBooster(BoosterType.Bomb, 0, "cellIndex", 10);
		Engine.Frame(2);
		Assert.Equal(PawnColor.Red, Cell(10, PawnColor.Red).GetBomb().Color);

		// Yellow at 1 (Cell 8) rolls 2 onto Cell 10: the bomb sends it home, goes away and gives
		// red 10 points.
		Server.NextPlayer(1);
		Server.RollDice(2);
		Server.MovePawn(new[] { Server.Pawn(1, 1, -1, 0) }, Server.Points(0, 0), Server.Points(1, 0));
		Engine.Run(3.0f);

		Assert.True(Pawn("Yellow Green").IsHome());
		Assert.Null(Cell(10, PawnColor.Red).GetBomb());
		Assert.Equal(10, PlayerObject.Players[PawnColor.Red].Points);
	}

	[Fact]
	public void AStickyCellHoldsThePawnThatLandsOnIt()
	{
		StartGame();
		Place(Server.Pawn(1, 1, 1, 0));
		// Red is given a Sticky booster here, and the buttons are placed again to show it.
		LudoGameManager.instance.BoosterManager.SetBoosterInformation(PawnColor.Red, new ServerPlayerModel(Ann, new List<BoosterType> { BoosterType.Sticky }));
		BoosterManagerScript.UpdateBoostersPositions();

		PressBooster(BoosterType.Sticky);
		Engine.Tap(Cell(10, PawnColor.Red).gameObject);
		Server.UseBooster(BoosterType.Sticky, 0, "cellIndex", 10);
		Server.NextPlayer(1);
		Server.RollDice(2);
		// Yellow at 1 plus 2 again lands on Cell 10, now sticky, and cannot move on.
		Server.MovePawn(new[] { Server.Pawn(1, 1, 3, 2) }, Server.Points(1, 2));
		Engine.Run(2.0f);

		PawnScript yellow = Pawn("Yellow Green");
		Assert.Same(Cell(10, PawnColor.Red), yellow.PreviousPosition);
		Assert.True(yellow.IsStuck);
		Assert.False(yellow.CanMove(1));
	}

	[Fact]
	public void TheExtraMinuteAddsSixtySeconds()
	{
		StartGame(6);
		Server.NextPlayer(0);
		Engine.Frame(2);
		TimerScript timer = Find<TimerScript>("Timer");

		PressBooster(BoosterType.ExtraMinute);
		Assert.Equal(6, LastRequest.Parameters.GetInt("boosterType"));
		// The lower bound of the range leaves room for time the timer counts over the two frames.
		float before = timer.RemainingTime;
		Server.UseBooster(BoosterType.ExtraMinute, 0);
		Engine.Frame(2);

		Assert.InRange(timer.RemainingTime - before, 59.5f, 60.0f);
		// The used booster is recorded in red's BoostersUsed.
		Assert.Equal(new[] { BoosterType.ExtraMinute }, PlayerObject.Players[PawnColor.Red].BoostersUsed);
	}

	[Fact]
	public void AnInvalidTargetCancelsTheBooster()
	{
		StartGame(2);
		Place(Server.Pawn(0, 1, 4, 0), Server.Pawn(1, 1, 3, 0));
		BoosterScript shield = Booster(PawnColor.Red, BoosterType.Shield);

		// While a target is awaited the button's image is hidden; tapping an enemy pawn for a
		// Shield sends nothing, shows the button again and ends the selection.
		PressBooster(BoosterType.Shield);
		Assert.False(shield.GetComponent<Image>().enabled);
		Engine.Tap(Pawn("Yellow Green").gameObject);

		Assert.Empty(GameServer.Inbox);
		Assert.True(shield.GetComponent<Image>().enabled);
		Assert.False(LudoGameManager.instance.BoosterManager.AwaitingSelection);
	}
}
