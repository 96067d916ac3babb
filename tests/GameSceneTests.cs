/*
 * These tests drive the game scene through a scripted server and a stepped engine, then read scene
 * objects by name to check the board, panels, dice, pawns, timer and popups. Most tests begin with
 * StartGame or Place from the GameTest base, which feed start and board-update messages.
 * Engine.Frame and Engine.Run then advance frames or seconds, and queued server responses are only
 * handled during that time. Pawns are addressed as colour plus pawn name, and server pawn data
 * gives the position, the pawn number, the cell and the points.
 */
using System.Linq;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameSceneTests : GameTest
{
	[Fact]
	public void AGameStartSetsUpThePlayersTheirColoursBoostersAndTheTimer()
	{
		// The waiting label is checked before any start message, so it must already be shown when
		// the scene opens.
		Text waiting = Find<Text>("Waiting For Players");
		Assert.True(waiting.enabled);
		Assert.StartsWith("Waiting for players", waiting.text);

		// This client is at server position 1, so Ann (position 0) plays the colour before Red: Green.
		Server.StartGame(1, 300, Server.Teleports(false, true, true), Ann, Bea);
		// One second of engine time lets the start response be handled. It also makes the timer
		// check below read one second less than the full 300.
		Engine.Run(1.0f);

		Assert.False(waiting.enabled);
		Assert.Equal("Bea", Find<PlayerPanelScript>("Red Player Panel").LabelName.text);
		Assert.Equal("Ann", Find<PlayerPanelScript>("Green Player Panel").LabelName.text);
		Assert.Equal(PawnColor.Red, TurnsScript.instance.CurrentPlayerColor);
		// Bea holds this client's position 1 and plays Red, so the client's own colour is Red even
		// though the server position stored here is 1.
		Assert.Equal(1, TurnsScript.instance.currentPlayerPosition);
		// With the seats coloured Red and Green, no Yellow pawns exist.
		Assert.Null(GameObject.Find("Yellow Green Pawn"));
		// Bea's booster ids 3 and 5 appear as the sprites sniper and ghost, in that order.
		Assert.Equal(new[] { "sniper", "ghost" }, GameObject.Find("Red Boosters").GetComponentsInChildren<Image>().Select(i => i.sprite.name));
		// Green shows Ann's four boosters, ids 1, 2, 4 and 6.
		Assert.Equal(4, GameObject.Find("Green Boosters").GetComponentsInChildren<BoosterScript>().Length);
		Assert.Equal("04:59", Find<TimerScript>("Timer").TimerText.text);
		// With the teleport flags false, true, true, cell 5 of Red's track is a backward teleport
		// and cell 19 a forward one.
		Assert.Equal(PositionAttribute.TeleportBackward, Cell(5, PawnColor.Red).Attribute);
		Assert.Equal(PositionAttribute.TeleportForward, Cell(19, PawnColor.Red).Attribute);
	}

	[Fact]
	public void ATurnRollsTheDiceAndMovesThePawnThePlayerTaps()
	{
		StartGame();
		// NextPlayer(0) gives the turn to position 0, which is Red in the default start, so only
		// Red's turn indicator exists.
		Server.NextPlayer(0);
		Engine.Frame(2);
		Assert.True(Find<TurnIndicatorScript>("Red Turn Indicator").gameObject.activeSelf);
		Assert.Null(GameObject.Find("Yellow Turn Indicator"));

		Press("Red Dice Button");
		Assert.Equal("rollDice", LastRequest.Command);
		// The roll request sends value 0, and the rolled number comes back in the server's
		// rollDice response.
		Assert.Equal(0, LastRequest.Parameters.GetInt("value"));
		Server.RollDice(6);
		Engine.Frame(2);
		Assert.Equal("6", Find<Button>("Red Dice Button").GetComponentInChildren<Text>().text);
		// After a 6 the client waits for a pawn tap and marks Red Cyan as a pawn that can move.
		Assert.True(TurnsScript.instance.ShouldWaitForPawnSelection);
		Assert.True(Pawn("Red Cyan").PawnIndicator.activeSelf);

		Engine.Tap(Pawn("Red Cyan").gameObject);
		Assert.Equal("movePawn", LastRequest.Command);
		// The pawn id joins server position 0 and pawn number 2, matching Server.Pawn(0, 2, ...)
		// below.
		Assert.Equal("02", LastRequest.Parameters.GetUtfString("pawnId"));
		Assert.False(Pawn("Red Cyan").PawnIndicator.activeSelf);

		// The server puts the pawn on cell 0 with 11 points and sets the scores to 11 for position
		// 0 and 0 for position 1.
		Server.MovePawn(new[] { Server.Pawn(0, 2, 0, 11) }, Server.Points(0, 11), Server.Points(1, 0));
		Engine.Frame(2);
		Assert.Same(Cell(0, PawnColor.Red), Pawn("Red Cyan").PreviousPosition);
		Assert.Equal("11", Find<PlayerPanelScript>("Red Player Panel").LabelScore.text);
		Assert.Equal("11", Find<RankHolderScript>("Red Rank").pointsLabel.text);
		// Leading 11 to 0 lifts Red's rank holder above Yellow's.
		Assert.True(Find<RankHolderScript>("Red Rank").transform.localPosition.y > Find<RankHolderScript>("Yellow Rank").transform.localPosition.y);
	}

	[Fact]
	public void ACaptureSendsTheEnemyPawnHome()
	{
		StartGame();
		Place(Server.Pawn(0, 1, 1, 5), Server.Pawn(1, 1, 25, 30));
		PawnScript yellow = Pawn("Yellow Green");
		// Yellow's cell 25 is the same board cell as Red's cell 4, so the Yellow pawn's cell is
		// found in Red's indexing.
		Assert.Same(Cell(4, PawnColor.Red), yellow.PreviousPosition);

		// Red Green moves 3, from cell 1 to cell 4, onto Yellow. The server sends Yellow Green to
		// cell -1, which is home, and sets the points to 18 and 15.
		Move("Red Green", 3, new[] { Server.Pawn(0, 1, 4, 18), Server.Pawn(1, 1, -1, 0) }, Server.Points(0, 18), Server.Points(1, 15));
		Engine.Run(2.0f);

		Assert.True(yellow.IsHome());
		Assert.Null(yellow.PreviousPosition);
		// Only the capturing pawn is left on the cell.
		Assert.Equal(new[] { Pawn("Red Green") }, Cell(4, PawnColor.Red).Pawns);
		Assert.Equal(1, PlayerObject.Players[PawnColor.Red].PawnsHit);
	}

	[Fact]
	public void AUsedTeleportTurnsRound()
	{
		StartGame();
		Place(Server.Pawn(0, 1, 2, 0));
		// From cell 2 a roll of 3 lands on the teleport at cell 5, and the server's final cell for
		// the pawn is 12.
		Move("Red Green", 3, new[] { Server.Pawn(0, 1, 12, 10) }, Server.Points(0, 10));
		Engine.Run(2.0f);

		Assert.Equal(12, Pawn("Red Green").PositionIndex);
		Assert.Equal(Cell(12, PawnColor.Red).transform.position, Pawn("Red Green").transform.position);
		// After use, cell 5 reads backward in three places: in the cell, in the manager's first
		// teleport direction and as animator value 2.
		Assert.Equal(PositionAttribute.TeleportBackward, Cell(5, PawnColor.Red).Attribute);
		Assert.Equal(PositionAttribute.TeleportBackward, LudoGameManager.instance.TeleportDirections[0]);
		Assert.Equal(2, Cell(5, PawnColor.Red).transform.FindChild("Teleport").GetComponent<Animator>().GetInteger("TeleportDirection"));
	}

	[Fact]
	public void ABoardUpdatePlacesThePawnsTheTurnAndTheTimer()
	{
		// The update gives the turn to position 1 (Yellow) with 90 seconds left. Red Purple is on
		// cell 29 with 40 points, Yellow Cyan is on cell 6, and Yellow Green is home at cell -1.
		Server.BoardUpdate(1, 90, new[] { Ann, Bea }, Server.Pawn(0, 3, 29, 40), Server.Pawn(1, 2, 6, 7), Server.Pawn(1, 1, -1, 0));
		Engine.Run(1.0f);

		Assert.Same(Cell(29, PawnColor.Red), Pawn("Red Purple").PreviousPosition);
		Assert.Equal(40, Pawn("Red Purple").Points);
		Assert.Same(Cell(6, PawnColor.Yellow), Pawn("Yellow Cyan").PreviousPosition);
		Assert.True(Pawn("Yellow Green").IsHome());
		Assert.Equal(PawnColor.Yellow, TurnsScript.instance.CurrentTurnColor);
		// Red's dice cannot be used on Yellow's turn.
		Assert.False(Find<Button>("Red Dice Button").interactable);
		// Ninety seconds minus the one second of Engine.Run shows as 01:29.
		Assert.Equal("01:29", Find<TimerScript>("Timer").TimerText.text);
	}

	[Fact]
	public void AnExpiredBoosterEndsWhenTheTurnPasses()
	{
		StartGame();
		Place(Server.Pawn(1, 1, 3, 0));
		PawnScript yellow = Pawn("Yellow Green");
		// A ghost booster for 3 turns hides the static renderer, and a shield is added without a
		// count.
		yellow.AddBoosterModifier(BoosterType.Ghost, 3);
		yellow.AddBoosterModifier(BoosterType.Shield);
		Assert.False(yellow.StaticPawnRenderer.enabled);

		// The expired list names pawn "11", Yellow Green, with booster type 5, Ghost, so only the
		// ghost ends and the shield stays.
		GameServer.Respond("nextPlayer", Message.Object("currentPosition", 1, "expiredPawnBoosters", Message.Array(Message.Object("pawnId", "11", "boosterType", 5))));
		Engine.Frame(2);

		Assert.False(yellow.IsInvisible);
		Assert.True(yellow.StaticPawnRenderer.enabled);
		Assert.Equal(1, yellow.BoosterRemaining(BoosterType.Shield));
	}

	[Fact]
	public void WhenTheTimeRunsOutThePawnsAndDiceStop()
	{
		StartGame();
		Server.NextPlayer(0);
		// Running the whole 300 seconds ends the game: the dice and pawn colliders are disabled,
		// the timer reads Game over and the popup background shows.
		Engine.Run(300.0f);

		Assert.False(Find<Button>("Red Dice Button").interactable);
		Assert.False(Pawn("Red Green").GetComponent<CapsuleCollider>().enabled);
		Assert.Equal("Game over", Find<TimerScript>("Timer").TimerText.text);
		Assert.True(GameObject.Find("Popup Background").activeSelf);
	}

	[Fact]
	public void TheTimerCountsTheTimeSpentInTheBackground()
	{
		StartGame();
		TimerScript timer = Find<TimerScript>("Timer");
		float before = timer.RemainingTime;

		// The 30 seconds spent paused must still come off the timer, within a tenth of a second
		// either way.
		Engine.Pause(30.0f);

		Assert.InRange(before - timer.RemainingTime, 29.9f, 30.1f);
	}

	[Fact]
	public void EscapeOpensTheQuitPopupWhoseQuitButtonQuits()
	{
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
		QuitPopupScript popup = Object.FindObjectOfType<QuitPopupScript>();
		// The quit popup is created under the Canvas.
		Assert.Same(GameObject.Find("Canvas").transform, popup.transform.parent);

		Engine.Press(popup.transform.FindChild("Quit").GetComponent<Button>());
		Engine.Frame();

		Assert.True(Engine.QuitRequested);
		// Quitting destroys the popup and also clears the static IsShown flag.
		Assert.Null(Object.FindObjectOfType<QuitPopupScript>());
		Assert.False(QuitPopupScript.IsShown);
	}
}
