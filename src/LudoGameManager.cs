using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

/// <summary>
/// The game scene's manager.
/// </summary>
public class LudoGameManager : MonoBehaviour
{
	public static LudoGameManager instance;

	public DiceScript Dice;
	public SoundScript SoundManager;
	public Dictionary<PawnColor, PlayerPanelScript> playerPanels = new Dictionary<PawnColor, PlayerPanelScript>();
	public Dictionary<PawnColor, RankHolderScript> ranking = new Dictionary<PawnColor, RankHolderScript>();

	public List<PositionAttribute> TeleportDirections { get; set; }

	public IEnumerator ConfigureStartGame(int timeLeft, List<ServerPlayerModel> players, List<PositionAttribute> teleports)
	{
		yield break;
	}

	public void ProcessNextPlayer(SFSObject paramObj)
	{
	}

	public void ProcessDiceRoll(int diceValue, bool boosterSix)
	{
	}

	public void ProcessPawnMove(SFSArray updatePlayers, SFSArray updatePawns)
	{
	}

	public void BoardUpdate(List<ServerPlayerModel> players, List<ServerPawnModel> pawns, List<PositionAttribute> teleports, int timeLeft, int currentPosition)
	{
	}

	public void TurnPositionIndicationOn(bool status)
	{
	}

	public void TurnPositionIndicationOnForPlacementBooster(bool status)
	{
	}

	public void HideAllPawnCoinIndicators()
	{
	}

	public void ShowPawnCoinIndicatorsForBooster(BoosterType type)
	{
	}

	public void UpdateRanking()
	{
	}
}
