/*
 * Runs the game scene by turning the server's start, turn, dice, move and board messages into
 * board state, and sends the local player's pawn choice back. Server seats are mapped to colours
 * relative to the local seat, and the pawns, panels and boosters are looked up by colour. The last
 * dice value is shared state: ProcessDiceRoll stores it, and the destination checks, pawn taps and
 * pawn moves read it, so a roll must be processed before its move. Every server handler except
 * ProcessNextPlayer ends by calling ExtensionEventFinished with a delay, which is non-zero only
 * after pawn moves. Tap callbacks for pawns and cells are wired in ConfigurePlayers, which must
 * run before any turn is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

/// <summary>
/// The game scene's manager: sets the game up from the server's start, passes the turns, shows the dice,
/// sends the local player's pawn choice and plays the server's moves on the board.
/// </summary>
public class LudoGameManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it is only usable once this object has woken.
	/// </summary>
	public static LudoGameManager instance;

	/// <summary>
	/// The divisor of the seat-to-colour rotation in ColorForServerPosition.
	/// </summary>
	private const int PlayerColorCount = 4;

	public DiceScript Dice;
	public TimerScript Timer;
	public BoosterManagerScript BoosterManager;
	public WaitingForPlayersAnimatedScript WaitingForPlayers;
	public GameObject PawnPickingHelp;
	public GameObject QuitPopupPrefab;

	/// <summary>
	/// The scene's player panels and rank holders, by colour.
	/// </summary>
	public Dictionary<PawnColor, PlayerPanelScript> playerPanels;
	/// <summary>
	/// Keyed by holder colour; UpdateRanking moves these holders between the heights kept in
	/// rankSlots.
	/// </summary>
	public Dictionary<PawnColor, RankHolderScript> ranking;

	public SoundScript SoundManager { get; private set; }

	private List<PositionAttribute> teleportDirections;
	private List<TurnIndicatorScript> turnIndicators;
	private PositionScript[] positions;
	/// <summary>
	/// The holders' starting local positions, highest first, so slot 0 is the top rank.
	/// </summary>
	private List<Vector3> rankSlots;
	/// <summary>
	/// Written by ProcessDiceRoll and read by GetDestination and ProcessPawnMove, so a move is
	/// walked with the roll that came before it.
	/// </summary>
	private int lastDiceValue;
	/// <summary>
	/// Set at the end of ConfigurePlayers; BoardUpdate uses it to rebuild only the boosters once
	/// players exist.
	/// </summary>
	private bool playersConfigured;
	/// <summary>
	/// Set by TurnPositionIndicationOnForPlacementBooster; DidTapPosition passes a cell tap to the
	/// booster manager only while it is true.
	/// </summary>
	private bool isPlacingBooster;

	/// <summary>
	/// The teleports' directions, in path order of the colour at server position 0.
	/// </summary>
	public List<PositionAttribute> TeleportDirections
	{
		get
		{
			return this.teleportDirections;
		}
		set
		{
			this.teleportDirections = value;

			PawnColor color = this.ColorForServerPosition(0);
			PositionScript teleport = PositionsManagerScript.instance.GetNextTeleportPosition(0, color);
			// Starting after index 0, each teleport found in path order takes the next direction,
			// and the walk stops at whichever runs out first: with 3 teleports and 5 directions
			// the last 2 are ignored. The value must not be null, since its Count is read.
			for (int i = 0; i < value.Count && teleport != null; i++)
			{
				teleport.UpdateTeleportDirection(value[i]);
				teleport = PositionsManagerScript.instance.GetNextTeleportPosition(teleport.GetPositionIndex(color), color);
			}
		}
	}

	void Awake()
	{
		instance = this;

		this.SoundManager = this.GetComponent<SoundScript>();
		// ToDictionary throws on a repeated colour, so the scene needs one panel and one rank
		// holder per colour.
		this.playerPanels = FindObjectsOfType<PlayerPanelScript>().ToDictionary(panel => panel.Color);
		this.ranking = FindObjectsOfType<RankHolderScript>().ToDictionary(holder => holder.color);
		this.rankSlots = this.ranking.Values.Select(holder => holder.transform.localPosition).OrderByDescending(position => position.y).ToList();
		this.turnIndicators = new List<TurnIndicatorScript>(FindObjectsOfType<TurnIndicatorScript>());
		this.positions = FindObjectsOfType<PositionScript>();
	}

	void Start()
	{
		this.WaitingForPlayers.SetTranslation(TranslationsManager.GetTranslationForCode("WAITING_FOR_PLAYERS"));
		this.WaitingForPlayers.ShouldAnimate(true);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// The popup reads its prefab from a static field, so the field is set before each
			// ShowPopup.
			QuitPopupScript.QuitPopupPrefab = this.QuitPopupPrefab;
			QuitPopupScript.ShowPopup();
		}
	}

	public IEnumerator ConfigureStartGame(int timeLeft, List<ServerPlayerModel> players, List<PositionAttribute> teleports)
	{
		this.ConfigurePlayers(players);
		// The timer calls TimerRanOut when the time is up.
		this.Timer.StartCounting(timeLeft, this.TimerRanOut);

		// Let the new objects start before the next response.
		yield return null;

		MainServerConnection.instance.ExtensionEventFinished(0.0f);
	}

	public void ProcessNextPlayer(SFSObject paramObj)
	{
		// The server sends a seat, which is turned into this client's colour for that seat.
		PawnColor color = this.ColorForServerPosition(paramObj.GetInt("currentPosition"));

		this.ShowTurn(color);
		PlayerObject.Players[color].TurnUpdateBoosterDuration();
		PlayerObject.StopRunningAnimations();
	}

	public void ProcessDiceRoll(int diceValue, bool boosterSix)
	{
		// Stored first, because the destination checks below and the next ProcessPawnMove read it.
		this.lastDiceValue = diceValue;

		PlayerObject.Players[TurnsScript.instance.CurrentTurnColor].SetDiceValue(diceValue);

		if (this.IsLocalTurn())
		{
			this.Dice.ProcessRollDice(diceValue);
			PlayerObject.MarkBlockedPawnsForAllPlayers(diceValue);

			// True when at least one local pawn has a destination; otherwise no pawn selection is
			// awaited and no indicators light.
			bool canMove = PlayerObject.GetAllPawns(TurnsScript.instance.CurrentPlayerColor).Exists(pawn => this.GetDestination(pawn) != null);
			TurnsScript.instance.ShouldWaitForPawnSelection = canMove;
			this.TurnPositionIndicationOn(canMove);
			if (canMove)
			{
				this.PawnPickingHelp.SetActive(true);
			}
		}
		else if (boosterSix)
		{
			BoosterManagerScript.RemoveLuckyShotBooster();
		}

		MainServerConnection.instance.ExtensionEventFinished(0.0f);
	}

	public void ProcessPawnMove(SFSArray updatePlayers, SFSArray updatePawns)
	{
		foreach (ServerPawnModel pawnModel in ServerPawnModel.GetPawnsFromArray(updatePawns))
		{
			PawnScript pawn = this.GetPawn(pawnModel);

			// Only the current player's pawns walk; a pawn that the move captured goes home through the capture.
			if (pawn.Color != TurnsScript.instance.CurrentTurnColor || pawn.PositionIndex == pawnModel.Position)
			{
				continue;
			}

			if (pawn.IsHome())
			{
				pawn.Spawn();
			}
			else
			{
				// The pawn walks by the stored roll; a null landing cell is skipped, and landing
				// on a Dice cell marks the pawn for the extra dice animation.
				PositionScript landingPosition = PawnScript.Move(pawn, this.lastDiceValue);
				if (landingPosition != null && landingPosition.Attribute == PositionAttribute.Dice)
				{
					pawn.ShouldShowExtraDiceAnimation = true;
				}
			}
		}

		for (int i = 0; i < updatePlayers.Size(); i++)
		{
			SFSObject playerInfo = updatePlayers.GetSFSObject(i);
			// Each entry carries a player's seat and new point total.
			PlayerObject.GetPlayerObjectForServerPosition(playerInfo.GetInt("position")).SetPoints(playerInfo.GetInt("points"));
		}

		// The delay is the time left until the last pawn movement ends, never negative: if it ends
		// at 12.5 s and the clock shows 11.0 s, 1.5 is passed; if it already ended, 0.
		MainServerConnection.instance.ExtensionEventFinished(Mathf.Max(0.0f, PawnScript.LastMovementFinishingTime - Time.time));
	}

	/// <summary>
	/// Redraws the whole game as the server has it, after a player lost the connection or joined anew.
	/// </summary>
	public void BoardUpdate(List<ServerPlayerModel> players, List<ServerPawnModel> pawns, List<PositionAttribute> teleports, int timeLeft, int currentPosition)
	{
		// A player that rejoins keeps its existing PlayerObjects; only the boosters are rebuilt.
		if (this.playersConfigured)
		{
			this.SetUpBoosters(players);
		}
		else
		{
			this.ConfigurePlayers(players);
		}

		// Showing the turn also clears any pending pawn selection and its indicators.
		this.ShowTurn(this.ColorForServerPosition(currentPosition));

		foreach (ServerPawnModel pawnModel in pawns)
		{
			PawnScript pawn = this.GetPawn(pawnModel);
			// Running animations are stopped so the pawn can be placed straight on its cell.
			pawn.StopPawnAnimations();
			if (pawnModel.Position == PawnScript.HomePositionIndex)
			{
				pawn.ResetPositionToStart();
			}
			else
			{
				pawn.ResetPosition(PositionsManagerScript.instance.GetPositionForIndex(pawnModel.Position, pawn.Color), pawnModel.Position);
			}
			pawn.Points = pawnModel.Points;
		}

		// Assigned after the pawns, through the setter that updates the teleports on the board.
		this.TeleportDirections = teleports;
		this.Timer.StartCounting(timeLeft, this.TimerRanOut);

		MainServerConnection.instance.ExtensionEventFinished(0.0f);
	}

	/// <summary>
	/// Shows which of the local player's pawns can move with the last roll, and where each would land.
	/// </summary>
	public void TurnPositionIndicationOn(bool status)
	{
		// Every cell is cleared first, so only this call's destinations stay lit.
		foreach (PositionScript position in this.positions)
		{
			position.UpdatePositionIndicationWith(PawnMovementColor.None);
		}

		foreach (PawnScript pawn in PlayerObject.GetAllPawns(TurnsScript.instance.CurrentPlayerColor))
		{
			// With status false every local pawn loses its indicator. If two pawns would land on
			// one cell, the later pawn's colour is the one shown.
			PositionScript destination = status ? this.GetDestination(pawn) : null;
			if (destination != null)
			{
				pawn.EnablePawnIndicator();
				destination.UpdatePositionIndicationWith(pawn.movementColor);
			}
			else
			{
				pawn.DisablePawnIndicator();
			}
		}
	}

	/// <summary>
	/// Shows the free cells where a bomb or a sticky pawn may be placed.
	/// </summary>
	public void TurnPositionIndicationOnForPlacementBooster(bool status)
	{
		this.isPlacingBooster = status;

		foreach (PositionScript position in this.positions)
		{
			// A cell qualifies only when it accepts an attributed pawn and holds no pawn; status
			// false clears every cell.
			bool canPlace = status && position.CanHavePawnWithAttribute && position.PawnCount == 0;
			position.UpdatePositionIndicationWith(canPlace ? PawnMovementColor.Green : PawnMovementColor.None);
		}
	}

	public void HideAllPawnCoinIndicators()
	{
		foreach (PlayerObject player in PlayerObject.Players.Values)
		{
			foreach (PawnScript pawn in player.GetAllPawns())
			{
				pawn.DisablePawnIndicator();
			}
		}
	}

	/// <summary>
	/// Shows the coin indicator over each pawn that the local player's booster may target: the shield and the
	/// ghost take one of the player's own pawns off the final strip, the long shot an unshielded enemy on the ring.
	/// </summary>
	public void ShowPawnCoinIndicatorsForBooster(BoosterType type)
	{
		foreach (PlayerObject player in PlayerObject.Players.Values)
		{
			bool isOwn = player.PlayerColor == TurnsScript.instance.CurrentPlayerColor;
			foreach (PawnScript pawn in player.GetPawnsOnBoard(false))
			{
				// LongShot takes an enemy pawn with an index below CommonPathLength, that is on
				// the ring, and no active shield; Shield and Ghost take an own pawn off its final
				// strip. Other types mark nothing, and earlier marks are not cleared here.
				bool canTarget = (type == BoosterType.LongShot && !isOwn && pawn.PositionIndex < PositionsManagerScript.CommonPathLength && !pawn.IsShieldActive)
					|| ((type == BoosterType.Shield || type == BoosterType.Ghost) && isOwn && !pawn.IsOnFinalStrip());
				if (canTarget)
				{
					pawn.EnablePawnIndicatorForBooster(type);
				}
			}
		}
	}

	/// <summary>
	/// Orders the rank holders by their players' points, the most first.
	/// </summary>
	public void UpdateRanking()
	{
		// Ties on points keep their present vertical order through the second key: two holders on
		// 30 points stay as they show, both above one on 10.
		List<RankHolderScript> holders = this.ranking.Values
			.OrderByDescending(holder => this.GetPoints(holder.color))
			.ThenByDescending(holder => holder.transform.localPosition.y)
			.ToList();

		for (int i = 0; i < holders.Count; i++)
		{
			// Slots and holders come from the same dictionary, so their counts match.
			holders[i].transform.localPosition = this.rankSlots[i];
		}
	}

	private void ConfigurePlayers(List<ServerPlayerModel> players)
	{
		this.WaitingForPlayers.ShouldAnimate(false);

		// The local colour and seat are set before any player colour is computed.
		TurnsScript.instance.CurrentPlayerColor = PlayerProfileScript.instance.DefaultColor;
		TurnsScript.instance.currentPlayerPosition = PlayerProfileScript.instance.CurrentServerPlayerPosition;

		// A fresh dictionary replaces any earlier players.
		PlayerObject.Players = new Dictionary<PawnColor, PlayerObject>();
		foreach (ServerPlayerModel playerModel in players)
		{
			PawnColor color = this.ColorForServerPosition(playerModel.PlayerPosition);
			// Throws if the scene has no panel for that colour.
			PlayerObject.Players[color] = new PlayerObject(color, playerModel.PlayerPosition, this.DidTapPawn, this.playerPanels[color], playerModel, this.DidFinishPawnAnimation);
		}

		foreach (PawnScript pawn in FindObjectsOfType<PawnScript>())
		{
			if (!PlayerObject.Players.ContainsKey(pawn.Color))
			{
				// Pawns of colours that no player has are hidden.
				pawn.gameObject.SetActive(false);
			}
		}

		this.SetUpBoosters(players);
		this.Dice.SetPlayerDiceWithColor(TurnsScript.instance.CurrentPlayerColor);

		foreach (PositionScript position in this.positions)
		{
			// From here on cell taps reach DidTapPosition.
			position.SetTapDelegateFunction(this.DidTapPosition);
		}

		this.playersConfigured = true;
	}

	private void SetUpBoosters(List<ServerPlayerModel> players)
	{
		foreach (BoosterScript booster in FindObjectsOfType<BoosterScript>())
		{
			// Old booster objects go first, so a repeated call doesn't add a second set; Unity
			// destroys them at the end of the frame.
			Destroy(booster.gameObject);
		}

		// The timer is handed over before any booster information is set.
		this.BoosterManager.TimeManager = this.Timer;
		foreach (ServerPlayerModel playerModel in players)
		{
			this.BoosterManager.SetBoosterInformation(this.ColorForServerPosition(playerModel.PlayerPosition), playerModel);
		}
		BoosterManagerScript.UpdateBoostersPositions();
	}

	private void ShowTurn(PawnColor color)
	{
		// Setting the turn colour also resets the turn's elapsed time.
		TurnsScript.instance.CurrentTurnColor = color;
		TurnsScript.instance.ShouldWaitForPawnSelection = false;
		this.TurnPositionIndicationOn(false);

		PlayerObject.ShowCurrentTurnDice(color);
		this.playerPanels[color].StartAnimatingDice();

		foreach (TurnIndicatorScript indicator in this.turnIndicators)
		{
			// Only the indicator of the turn's colour stays active.
			indicator.gameObject.SetActive(indicator.color == color);
		}

		this.Dice.SetDiceButtonStatus(this.IsLocalTurn());
	}

	private void DidTapPawn(PawnScript pawn)
	{
		// A booster awaiting a target takes the tap before any pawn move.
		if (this.BoosterManager.AwaitingSelection)
		{
			this.BoosterManager.Target(pawn.gameObject);
		}
		else if (this.IsLocalTurn() && TurnsScript.instance.ShouldWaitForPawnSelection
			&& pawn.Color == TurnsScript.instance.CurrentPlayerColor && this.GetDestination(pawn) != null)
		{
			// A pawn's id is its player's server position followed by its number.
			int serverPosition = PlayerObject.Players[pawn.Color].ServerPlayerPosition;
			// For example, seat 2 and a movementColor of value 0 give the id "21".
			MainServerConnection.instance.SendMovePawnRequest(string.Format("{0}{1}", serverPosition, (int)pawn.movementColor + 1));

			// Selection ends at once, so a second tap can't send another request before the server
			// answers.
			TurnsScript.instance.ShouldWaitForPawnSelection = false;
			this.TurnPositionIndicationOn(false);
		}
	}

	private void DidTapPosition(PositionScript position)
	{
		if (this.isPlacingBooster && this.BoosterManager.AwaitingSelection)
		{
			this.BoosterManager.Target(position.gameObject);
		}
	}

	private void DidFinishPawnAnimation()
	{
		this.UpdateRanking();
	}

	private void TimerRanOut()
	{
		// When time runs out the dice and every player's pawns stop responding, then the game-over
		// screen shows.
		this.Dice.SetDiceButtonStatus(false);
		foreach (PlayerObject player in PlayerObject.Players.Values)
		{
			player.SetPawnInteractionStatus(false);
		}
		this.Timer.ShowGameOver();
	}

	/// <summary>
	/// The cell where a pawn of the local player would land with the last roll, null when it can't move.
	/// </summary>
	private PositionScript GetDestination(PawnScript pawn)
	{
		if (pawn.IsHome())
		{
			// A home pawn leaves only on a 6 and when CanSpawn allows, going to its colour's start
			// cell; with a 4 the result is null.
			return this.lastDiceValue == 6 && pawn.CanSpawn() ? PositionsManagerScript.instance.GetStartingPositionForPawnColor(pawn.Color) : null;
		}
		return pawn.CanMove(this.lastDiceValue) ? pawn.GetLastMovementPosition(this.lastDiceValue) : null;
	}

	private PawnScript GetPawn(ServerPawnModel pawnModel)
	{
		return PlayerObject.GetPlayerObjectForServerPosition(pawnModel.OwnerServerPosition).GetPawnWithNumber(pawnModel.Id);
	}

	private int GetPoints(PawnColor color)
	{
		// Missing players or colours count 0 points, so ranking works before players are
		// configured.
		return PlayerObject.Players != null && PlayerObject.Players.ContainsKey(color) ? PlayerObject.Players[color].Points : 0;
	}

	private bool IsLocalTurn()
	{
		return TurnsScript.instance.CurrentTurnColor == TurnsScript.instance.CurrentPlayerColor;
	}

	/// <summary>
	/// The local player always plays the profile's default colour; the others follow round the board.
	/// </summary>
	private PawnColor ColorForServerPosition(int serverPosition)
	{
		// With the local player at seat 2 and a default colour of value 1, seat 3 gives offset 1
		// and (1 + 1 + 4) % 4 = 2, while seat 0 gives offset -2 and (1 - 2 + 4) % 4 = 3; adding 4
		// lets seats below the local one wrap round.
		int offset = serverPosition - PlayerProfileScript.instance.CurrentServerPlayerPosition;
		return (PawnColor)(((int)PlayerProfileScript.instance.DefaultColor + offset + PlayerColorCount) % PlayerColorCount);
	}
}
