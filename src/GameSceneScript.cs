using UnityEngine;
using System.Collections.Generic;

using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Core;
using Sfs2X.Requests;

/// <summary>
/// Script that controls the main game scene and reacts to communication from the server.
/// </summary>
public class GameSceneScript : MonoBehaviour
{
	/// <summary>
	/// Static so the static OnServerResponse can dispatch. It stays null until an instance runs
	/// Start, which must happen before any response is dispatched.
	/// </summary>
	public static Dictionary<GameSceneResponse, System.Action<SFSObject>> ResponseDispatchTable = null;

	public MainServerConnection ServerConnection { get; set; }

	// Use this for initialization
	void Start ()
	{
		// Instantiate dispatch table.
		InitDispatchTable();
	}
	
	/// <summary>
	/// Instantiates the dispatch table which points to methods that react to server responses.
	/// </summary>
	private void InitDispatchTable()
	{
		// Replaces any earlier table, so the handlers always point at the most recently started
		// instance.
		ResponseDispatchTable = new Dictionary<GameSceneResponse, System.Action<SFSObject>>();
		
		ResponseDispatchTable[GameSceneResponse.RollDice] = delegate(SFSObject paramObj) {
			OnRollDiceResponse(paramObj);
		};
		
		ResponseDispatchTable[GameSceneResponse.NextPlayer] = delegate(SFSObject paramObj) {
			OnNextPlayerResponse(paramObj);
		};
		
		ResponseDispatchTable[GameSceneResponse.MovePawn] = delegate(SFSObject paramObj) {
			OnMovePawnResponse(paramObj);
		};
		
		ResponseDispatchTable[GameSceneResponse.BoardUpdate] = delegate(SFSObject paramObj) {
			OnBoardUpdateResponse(paramObj);
		};
	}
	
	/// <summary>
	/// Handles the response sent from server when started the game.
	/// </summary>
	/// <param name="paramObj">Parameter object.</param>
	public void ProcessStartGame(SFSObject paramObj)
	{
		// Without "players" the start message is ignored. The game is configured only when
		// "specialCells" is also present.
		if(paramObj.ContainsKey("players"))
		{
			SFSArray playerModels = (SFSArray)paramObj.GetSFSArray("players");
			// Boosters from a previous game are cleared before the new player models are built.
			BoosterManagerScript.ClearBoostersForCurrentGame();
			
			List<ServerPlayerModel> serverPlayerModels = ServerPlayerModel.ConstructPlayerModelObjects(playerModels);
			int gameTimeLeft = paramObj.GetInt("timeLeft");
			
			if(paramObj.ContainsKey("specialCells"))
			{
				SFSArray teleports = (SFSArray)paramObj.GetSFSArray("specialCells");
				List<PositionAttribute> teleportPositions = TeleportScript.GetTeleportDirections(teleports);
				
				// Teleport directions are stored on the manager before ConfigureStartGame starts.
				if(LudoGameManager.instance != null)
				{
					LudoGameManager.instance.TeleportDirections = teleportPositions;
					StartCoroutine(LudoGameManager.instance.ConfigureStartGame(gameTimeLeft, serverPlayerModels, teleportPositions));
				}
			}
		}
	}
	
	/// <summary>
	/// Handles the response from server when the player turn finished and the next player is ready to play.
	/// </summary>
	/// <param name="paramObj">Parameter object.</param>
	public void OnNextPlayerResponse(SFSObject paramObj)
	{
		// The next player is processed before any expired boosters are stopped.
		LudoGameManager.instance.ProcessNextPlayer(paramObj);
		
		if(paramObj.ContainsKey("expiredPawnBoosters"))
		{
			SFSArray expiredBoosters = (SFSArray)paramObj.GetSFSArray("expiredPawnBoosters");
			
			foreach (SFSObject expiredBooster in expiredBoosters)
			{
				OnBoosterEndResponse(expiredBooster);
			}
		}
		
		// Announces the manager to proceed with the next call.
		MainServerConnection.instance.ExtensionEventFinished(0.0f);
	}
	
	/// <summary>
	/// Processes the response with all the data the client needs to redraw the game when an unexpected event happens.
	/// An unexpected event is either an opponent loses connection or a new connection is made.
	/// </summary>
	/// <param name="paramObj">Parameter object.</param>
	private void OnBoardUpdateResponse(SFSObject paramObj)
	{
		// Unlike the start message, every key here is read without a presence check.
		SFSArray playerModels = (SFSArray)paramObj.GetSFSArray("players");
		BoosterManagerScript.ClearBoostersForCurrentGame();
		
		List<ServerPlayerModel> serverPlayerModels = ServerPlayerModel.ConstructPlayerModelObjects(playerModels);
		
		SFSArray teleports = (SFSArray)paramObj.GetSFSArray("specialCells");
		List<PositionAttribute> teleportPositions = TeleportScript.GetTeleportDirections(teleports);
		
		SFSArray pawnModels = (SFSArray)paramObj.GetSFSArray("pawns");
		List<ServerPawnModel> serverPawnModels = ServerPawnModel.GetPawnsFromArray(pawnModels);
		
		int currentPosition = paramObj.GetInt("currentPosition");
		int gameTimeLeft = paramObj.GetInt("timeLeft");
		
		
		if(LudoGameManager.instance != null)
		{
			LudoGameManager.instance.BoardUpdate(serverPlayerModels, serverPawnModels, teleportPositions, gameTimeLeft, currentPosition);
		}
	}
	
	/// <summary>
	/// Processes the response from server regarding the value of the rolled dice which should move for players pawn.
	/// </summary>
	/// <param name="paramObj">Parameter object.</param>
	public void OnRollDiceResponse(SFSObject paramObj)
	{
		int diceValue = paramObj.GetInt("diceValue");
		bool boosterSix = false;
		// "boosterSix" is optional and defaults to false.
		if(paramObj.ContainsKey("boosterSix"))
			boosterSix = paramObj.GetBool("boosterSix");
		
		// Updates the dice graphic with the actual value obtained.
		LudoGameManager.instance.ProcessDiceRoll(diceValue, boosterSix);
	}
	
	/// <summary>
	/// Processes the response from server regarding players who's pawn has moved and the new position of the pawn.
	/// </summary>
	/// <param name="paramObj">Parameter object.</param>
	public void OnMovePawnResponse(SFSObject paramObj)
	{
		SFSArray updatedPlayers = (SFSArray)paramObj.GetSFSArray("updatePlayers");
		SFSArray updatedPawns = (SFSArray)paramObj.GetSFSArray("updatePawns");
		
		if(updatedPlayers != null && updatedPawns != null)
		{
			LudoGameManager.instance.ProcessPawnMove(updatedPlayers, updatedPawns);
		}
		else
		{
			Debug.LogError("updatePlayers or updatePawns objects missing.");
		}
	}
	
	/// <summary>
	/// Handles the response from server for when a booster for a pawn should end.
	/// </summary>
	/// <param name="paramObj">Parameter object.</param>
	public void OnBoosterEndResponse(SFSObject paramObj)
	{
		string pawnId = paramObj.GetUtfString("pawnId");
		// pawnId holds two digits: the owner's server position, then the pawn number. For example,
		// "21" means the pawn numbered 1 of the player at position 2. char.GetNumericValue returns
		// -1 for a non-digit.
		PlayerObject player = PlayerObject.GetPlayerObjectForServerPosition((int)char.GetNumericValue(pawnId[0]));
		player.GetPawnWithNumber((int)char.GetNumericValue(pawnId[1])).StopBoosterOnServerResponse((BoosterType)paramObj.GetInt("boosterType"));
	}
	
	/// <summary>
	/// Obtains the parameter object from the event and performs the action specified.
	/// </summary>
	/// <param name="evt">Event triggered by the server.</param>
	/// <param name="responseType">Type of event to handler in the dispatcher table.</param>
	public static void OnServerResponse(BaseEvent evt, GameSceneResponse responseType)
	{
		// Events without "params" are dropped without logging.
		if(evt.Params.Contains("params"))
		{ 
			SFSObject paramObj = (SFSObject)evt.Params["params"];
			
			// Check if the response we are trying to act upon is among those in our dispatch table.
			// Call the actual function to be executed.
			if(ResponseDispatchTable.ContainsKey(responseType))
			{
				ResponseDispatchTable[responseType](paramObj);
			}
			else // If we were not able to find a proper handler...
			{
				Debug.LogError("Failed to find response handler for " + responseType);
			}
		}
	}
}
