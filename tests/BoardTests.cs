/*
 * Checks the board's movement rules in a started game through PositionsManagerScript and
 * PawnScript: paths round the ring and into each colour's final strip, teleport cells, shielded
 * landing cells, the stack indicators on shared cells and sticky cells. Each colour counts
 * positions from its own start, so one index names different cells for different colours, as
 * Cell(index, colour) reflects. Yellow index 20 plus one step is ring Cell 0, so yellow 23 is Cell
 * 2 and yellow 0 is Cell 7.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BoardTests : GameTest
{
	/// <summary>
	/// Drops GetNextPositionsList's normalPath output, which no test here reads; the list holds
	/// each cell passed, ending where the move stops.
	/// </summary>
	private static List<PositionScript> Path(int index, PawnColor color, int amount, out bool nextIsFinal, out bool shouldTeleport)
	{
		bool normalPath;
		return PositionsManagerScript.instance.GetNextPositionsList(index, color, amount, out nextIsFinal, out shouldTeleport, out normalPath);
	}

	[Fact]
	public void PathsWrapRoundTheRingIntoEachColoursFinalStripAndEndAtTheFinish()
	{
		StartGame();
		PawnScript yellow = Pawn("Yellow Green");
		bool nextIsFinal, shouldTeleport;

		// Three steps from yellow 20 pass ring Cells 0, 1 and 2, where the ring's names start
		// over, while yellow's own index goes on to 23.
		yellow.PositionIndex = 20;
		Assert.Equal(new[] { "Cell 0", "Cell 1", "Cell 2" }, Path(20, PawnColor.Yellow, 3, out nextIsFinal, out shouldTeleport).ConvertAll(p => p.name));
		Assert.Equal(23, yellow.GetLastMovementPosition(3).GetPositionIndex(PawnColor.Yellow));
		// Nine steps (index 29) already lie in yellow's final strip and ten reach 30; eleven would
		// go beyond it, so CanMove fails and the path is empty.
		Assert.Equal("Yellow Final Path", yellow.GetLastMovementPosition(9).transform.parent.name);
		Assert.Equal(30, yellow.GetLastMovementPosition(10).GetPositionIndex(PawnColor.Yellow));
		Assert.False(yellow.CanMove(11));
		Assert.Empty(Path(20, PawnColor.Yellow, 11, out nextIsFinal, out shouldTeleport));

		// Red's indices match the ring's cell names: from 26, Cell 27 is 27, the strip's two cells
		// are 28 and 29, and Finish is 30, which sets nextIsFinal.
		List<PositionScript> redPath = Path(26, PawnColor.Red, 4, out nextIsFinal, out shouldTeleport);
		Assert.Equal(new[] { "Cell 27", "Final Cell 0", "Final Cell 1", "Finish" }, redPath.ConvertAll(p => p.name));
		Assert.Equal("Red Final Path", redPath[1].transform.parent.name);
		Assert.True(nextIsFinal);
		// No path comes back from HomePositionIndex, even for a roll of 6.
		Assert.Empty(Path(PawnScript.HomePositionIndex, PawnColor.Red, 6, out nextIsFinal, out shouldTeleport));
	}

	[Fact]
	public void LandingOnATeleportAddsTheNextTeleportAheadOrBehind()
	{
		StartGame();
		bool nextIsFinal, shouldTeleport;

		// Three steps from 2 land on Cell 5, a teleport: Cell 12 is added after the landing cell
		// and shouldTeleport is set.
		List<PositionScript> forward = Path(2, PawnColor.Red, 3, out nextIsFinal, out shouldTeleport);
		Assert.True(shouldTeleport);
		Assert.Equal(new[] { "Cell 3", "Cell 4", "Cell 5", "Cell 12" }, forward.ConvertAll(p => p.name));

		// Landing on 19 also teleports, this time back to Cell 12; from 15 the landing cell, 18,
		// gives no teleport.
		List<PositionScript> backward = Path(16, PawnColor.Red, 3, out nextIsFinal, out shouldTeleport);
		Assert.True(shouldTeleport);
		Assert.Equal("Cell 12", backward[backward.Count - 1].name);

		Path(15, PawnColor.Red, 3, out nextIsFinal, out shouldTeleport);
		Assert.False(shouldTeleport);
	}

	[Fact]
	public void AShieldedEnemyOnTheLandingCellBlocksTheMove()
	{
		StartGame();
		// Yellow at its 0 stands on red's Cell 7, so red's five-step move lands on it.
		Place(Server.Pawn(0, 1, 2, 0), Server.Pawn(1, 1, 0, 0));
		PawnScript red = Pawn("Red Green");
		PawnScript yellow = Pawn("Yellow Green");
		Assert.Same(Cell(7, PawnColor.Red), yellow.PreviousPosition);
		Assert.True(red.CanMove(5));

		// The shield is set on the pawn directly, with no server answer.
		yellow.AddBoosterModifier(BoosterType.Shield);

		Assert.False(red.CanMove(5));
		Assert.True(red.CanMove(4));
	}

	[Fact]
	public void TheLastPawnOnACellShowsHowManyStandThere()
	{
		// On a shared cell only the pawn placed last shows the count: two pawns light its two-pawn
		// indicator, and a third takes over with the three-pawn one and clears the second's.
		StartGame();
		Place(Server.Pawn(0, 1, 4, 0), Server.Pawn(0, 2, 4, 0));
		PawnScript first = Pawn("Red Green");
		PawnScript second = Pawn("Red Cyan");
		Assert.True(second.Indicator2Pawns.enabled);
		Assert.False(first.Indicator2Pawns.enabled);

		Place(Server.Pawn(0, 1, 4, 0), Server.Pawn(0, 2, 4, 0), Server.Pawn(0, 3, 4, 0));
		PawnScript third = Pawn("Red Purple");
		Assert.True(third.Indicator3Pawns.enabled);
		Assert.False(second.Indicator2Pawns.enabled || second.Indicator3Pawns.enabled);
	}

	[Fact]
	public void AStickyPawnLeavesItsCellWhenItsPawnIsFreed()
	{
		StartGame();
		// A yellow sticky pawn on red's Cell 3 holds the red pawn placed there; the cell reports
		// Sticky and is listed as attributed until the booster is stopped and a frame has run.
		PositionScript cell = Cell(3, PawnColor.Red);
		cell.SpawnAttributedPawn(PawnAttribute.Sticky, PawnColor.Yellow);
		Place(Server.Pawn(0, 1, 3, 0));
		PawnScript red = Pawn("Red Green");
		Assert.True(red.IsStuck);
		Assert.Equal(PawnAttribute.Sticky, cell.GetPawnAttribute());
		Assert.Contains(cell, PositionsManagerScript.instance.GetAttributedPositions());

		red.StopBoosterOnServerResponse(BoosterType.Sticky);
		Engine.Frame();

		Assert.False(red.IsStuck);
		Assert.Equal(PawnAttribute.None, cell.GetPawnAttribute());
		Assert.Empty(PositionsManagerScript.instance.GetAttributedPositions());
	}
}
