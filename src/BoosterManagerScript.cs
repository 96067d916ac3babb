/*
 * Manages every player's booster icons and routes booster use both from local clicks and from
 * server replays. A button press reaches BoosterActivated, which cancels any previous booster,
 * filters LuckyShot, shows indicators, stores activeBooster and activates it with the current
 * board pawns. A later click goes through CanTarget or Target to the handler and then to
 * BoosterUsed. Server events enter through the static OnServerResponse and
 * OnServerSpecialResponse, which use delegates bound in Start to reach OnBoosterResponse; that
 * method replays activation and targeting with fromServer set. Start must therefore run before any
 * server event arrives.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Core;


public class BoosterManagerScript : MonoBehaviour
{
	public BoosterScript boosterPrefab;

	public GameObject boosterPositionParentPlayerRed;
	public GameObject boosterPositionParentPlayerYellow;
	public GameObject boosterPositionParentPlayerBlue;
	public GameObject boosterPositionParentPlayerGreen;

	/// <summary>
	/// Maps special server responses to handlers; Start fills in only InvisibleStart.
	/// </summary>
	public static Dictionary<BoosterSpecialResponse, Action<SFSObject>> SpecialResponseDispatchTable;
	/// <summary>
	/// Static entry for ordinary booster responses, bound in Start to this instance's
	/// OnBoosterResponse; it is null until then.
	/// </summary>
	public static Action<SFSObject> BoosterHandler = null;

	/// <summary>
	/// The pawn picked at random to perform the LongShot shooting animation.
	/// </summary>
	public static PawnScript LongShotShooterPawn;

	/// <summary>
	/// Screen slots for each color's icons; the slot at index i holds booster i of that color's
	/// list.
	/// </summary>
	private static Dictionary<PawnColor, List<Transform>> screenPositions;
	public static Dictionary<PawnColor, List<BoosterScript>> BoostersPerPlayer;

	/// <summary>
	/// Booster whose handler currently receives targeting; it is cleared only when the server
	/// confirms a use.
	/// </summary>
	private BoosterScript activeBooster;


	public TimerScript TimeManager
	{
		get;
		set;
	}

	/// <summary>
	/// Holds the flag returned by activating a booster, and is reset to false on targeting or
	/// cancel.
	/// </summary>
	public bool AwaitingSelection
	{
		get;
		set;
	}

	void Start()
	{
		AwaitingSelection = false;

		InitScreenPositions();

		// Binding the static delegates here lets the static server callbacks reach this instance.
		InitDispatchTable();
		InitSpecialDispatchTable();
	}

	void Update()
	{
		// Once 10 seconds have passed since the turn changed, any active booster is cancelled;
		// this repeats every frame after that mark.
		if(TurnsScript.instance.TimeSinceTurnChange >= 10.0f)
		{
			CancelBooster();
		}
	}

	/// <summary>
	/// Creates the shared dictionary on first use, so the call works before any booster information
	/// has been set.
	/// </summary>
	public static void ClearBoostersForCurrentGame()
	{
		if(BoostersPerPlayer == null)
		{
			BoostersPerPlayer = new Dictionary<PawnColor, List<BoosterScript>>();
		}

		BoostersPerPlayer.Clear();
	}

	/// <summary>
	/// Booster i of each color is moved into slot i, so every color needs at least as many slots as
	/// it has boosters.
	/// </summary>
	public static void UpdateBoostersPositions()
	{
		foreach(PawnColor color in BoostersPerPlayer.Keys)
		{
			List<BoosterScript> boosters = BoostersPerPlayer[color];
			List<Transform> targetLocations = screenPositions[color];

			for(int i=0; i < boosters.Count; i++)
			{
				BoosterScript booster = boosters[i];

				booster.transform.SetParent(targetLocations[i]);
				// SetParent keeps the world transform, which changes the local scale, so the scale
				// is reset to 1 afterwards.
				booster.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				booster.transform.position = targetLocations[i].position;
			}
		}
	}

	/// <summary>
	/// Each color's slots are the descendants of its assigned parent object, in hierarchy order.
	/// </summary>
	private void InitScreenPositions()
	{
		screenPositions = new Dictionary<PawnColor, List<Transform>>();

		screenPositions[PawnColor.Red] = GetTransformsOfChildren(boosterPositionParentPlayerRed);
		screenPositions[PawnColor.Yellow] = GetTransformsOfChildren(boosterPositionParentPlayerYellow);
		screenPositions[PawnColor.Blue] = GetTransformsOfChildren(boosterPositionParentPlayerBlue);
		screenPositions[PawnColor.Green] = GetTransformsOfChildren(boosterPositionParentPlayerGreen);
	}

	public void SetBoosterInformation(PawnColor color, ServerPlayerModel playerModel)
	{
		if(BoostersPerPlayer == null)
		{
			BoostersPerPlayer = new Dictionary<PawnColor, List<BoosterScript>>();
		}

		// Replaces that color's list with freshly instantiated icons, one per booster type in the
		// model.
		BoostersPerPlayer[color] = GetBoosterInstancesForTypeList(playerModel.Boosters, color);
	}


	public List<BoosterScript> GetBoosterInstancesForTypeList(List<BoosterType> boosterList, PawnColor ownerColor)
	{
		List<BoosterScript> boosters = new List<BoosterScript>();

		foreach(BoosterType type in boosterList)
		{
			BoosterScript booster = Instantiate(boosterPrefab);

			// Each icon gets BoosterActivated as its callback, so its button presses come back
			// into this manager.
			booster.Configure(BoosterActivated, ownerColor, type, TimeManager);

			boosters.Add(booster);
		}

		return boosters;
	}

	//========================================================================================
	//========================================================================================

	private List<Transform> GetTransformsOfChildren(GameObject gameObj)
	{
		List<Transform> result = new List<Transform>();

	    Transform[] transforms = gameObj.GetComponentsInChildren<Transform>();

	    result.AddRange(transforms);

	    // GetComponentsInChildren also returns the parent's own transform, so it is removed to
	    // leave only the slots.
	    result.Remove(gameObj.transform);

	    return result;
	}

	/// <summary>
	/// Clears indicators according to the booster kind and records the use for the local player.
	/// For a server-confirmed use it also destroys the icon and drops it from the current turn's
	/// list. Finally it restores the turn's pawn indication.
	/// </summary>
	private void BoosterUsed(BoosterScript booster, bool isPlayer, bool fromServer=false)
	{

		if(booster.Type == BoosterType.Bomb || booster.Type == BoosterType.Sticky)
		{
			LudoGameManager.instance.TurnPositionIndicationOnForPlacementBooster(false);
		}
		else
		{
			LudoGameManager.instance.HideAllPawnCoinIndicators();
		}

		if(isPlayer)
		{
			PlayerObject currentPlayer = PlayerObject.Players[TurnsScript.instance.CurrentTurnColor];
			
			currentPlayer.BoostersUsed.Add(booster.Type);
		}

		if(fromServer)
		{
			Debug.Log("Destroying " + activeBooster.Type);
			activeBooster = null;
			Destroy(booster.gameObject);

			// Removes the used booster from the current turn's list. The break after the first
			// type match is needed, because removing during foreach would invalidate the
			// enumerator.
			foreach(BoosterScript tempBooster in BoostersPerPlayer[TurnsScript.instance.CurrentTurnColor])
			{
				if(booster.Type == tempBooster.Type)
				{
					Destroy(booster.gameObject);
					BoostersPerPlayer[TurnsScript.instance.CurrentTurnColor].Remove(booster);
					break;
				}
			}
		}

		LudoGameManager.instance.TurnPositionIndicationOn(TurnsScript.instance.ShouldWaitForPawnSelection);
	}

	/// <summary>
	/// When another player's turn is being shown, removes the first LuckyShot icon from that
	/// player's list. The break keeps the foreach from running on after the removal.
	/// </summary>
	public static void RemoveLuckyShotBooster()
	{
		if(TurnsScript.instance.CurrentPlayerColor != TurnsScript.instance.CurrentTurnColor)
		{
			foreach(BoosterScript booster in BoostersPerPlayer[TurnsScript.instance.CurrentTurnColor])
			{
				if(booster.Type == BoosterType.LuckyShot)
				{
					Destroy(booster.gameObject);
					BoostersPerPlayer[TurnsScript.instance.CurrentTurnColor].Remove(booster);
					break;
				}
			}
		}
	}

	private void BoosterActivated(BoosterScript booster, bool fromServer=false)
	{
		// Make sure that no previous booster is active.
		// Note that we had some situations in the past where a lucky shot booster was being activated while another booster was already being used.

		CancelBooster();

		// Prevent the manual activation of a lucky shot booster by anyone but the last player to throw.

		if(TurnsScript.instance.CurrentTurnColor == TurnsScript.instance.CurrentPlayerColor)
		{
			// A LuckyShot is dropped when it is not the local player's turn, including server
			// replays, or when the local dice is disabled.
			if(LudoGameManager.instance.Dice.CurrentPlayerDiceEnabled == false
			   && booster.Type == BoosterType.LuckyShot)
			{
				return;
			}
		}
		else if(booster.Type == BoosterType.LuckyShot)
		{
			return;
		}

		// Target indicators appear only for a booster owned by the local player: placement
		// positions for Bomb and Sticky, and pawn markers for the others.
		if(booster.OwnerColor == TurnsScript.instance.CurrentPlayerColor)
		{
			if(booster.Type == BoosterType.Bomb || booster.Type == BoosterType.Sticky)
			{
				LudoGameManager.instance.TurnPositionIndicationOnForPlacementBooster(true);
			}
			else
			{
				LudoGameManager.instance.HideAllPawnCoinIndicators();
				LudoGameManager.instance.ShowPawnCoinIndicatorsForBooster(booster.Type);
			}
		}

		activeBooster = booster;

		// This condition reduces to "not a server LuckyShot". Server ExtraMinute is further
		// excluded below, so for both types a replay never builds a handler.
		if(!fromServer || (fromServer && booster.Type != BoosterType.LuckyShot))
		{
			// Own and enemy lists are taken relative to the current turn's color, not the booster
			// owner; a null opponent list is skipped.
			List<PawnScript> myPawns = PlayerObject.GetPawnsOnBoard(TurnsScript.instance.CurrentTurnColor, false);
			
			List<PawnScript> enemyPawns = new List<PawnScript>();
			
			foreach(PawnColor color in Enum.GetValues(typeof(PawnColor)))
			{
				if(color == TurnsScript.instance.CurrentTurnColor)
					continue;
				
				List<PawnScript> opponentPawns = PlayerObject.GetPawnsOnBoard(color, false);
				
				if(opponentPawns != null)
				{
					enemyPawns.AddRange(opponentPawns);
				}
			}
			
			List<PositionScript> bombPositions = PositionsManagerScript.instance.GetAttributedPositions();
			
			if(!fromServer || booster.Type != BoosterType.ExtraMinute)
			{
				AwaitingSelection = activeBooster.Activate(TurnsScript.instance.CurrentTurnColor, myPawns, enemyPawns, bombPositions);
			}
		}

		// ExtraMinute and LuckyShot need no target, so they finish here. A server ExtraMinute adds
		// 60 to the timer, and isPlayer is true only for a local press on the local turn.
		if(booster.Type == BoosterType.ExtraMinute || booster.Type == BoosterType.LuckyShot)
		{
			if(fromServer && booster.Type == BoosterType.ExtraMinute)
			{
				TimeManager.AddTime(60);
			}

			BoosterUsed(booster, (TurnsScript.instance.CurrentPlayerColor == TurnsScript.instance.CurrentTurnColor) && !fromServer, fromServer);
		}
	}

	/// <summary>
	/// Only for LongShot: one of the current turn's pawns, on board or at home, is picked at random
	/// to shoot and the rest clap. Range(0, 4) yields 0 to 3.
	/// </summary>
	private void RunLongShotAnimation(GameObject target)
	{
		if(activeBooster.Type == BoosterType.LongShot)
		{
			List<PawnScript> players_pawns = new List<PawnScript>();

			players_pawns.AddRange(PlayerObject.GetPawnsOnBoard(TurnsScript.instance.CurrentTurnColor, true));
			players_pawns.AddRange(PlayerObject.GetPawnsHome(TurnsScript.instance.CurrentTurnColor));

			if(players_pawns.Count > 0)
			{
				int lucky = UnityEngine.Random.Range(0, players_pawns.Count);
	
				for(int i=0; i < players_pawns.Count; i++)
				{
					PawnScript pawn = players_pawns[i];
					
					if(i == lucky)
					{
						LongShotShooterPawn = pawn;
						pawn.RunShootingAnimation(target);
					}
					else
					{
						pawn.RunClappingAnimationTowardsTarget(target);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns false while no booster is active.
	/// </summary>
	public bool CanTarget(GameObject target)
	{
		bool canTarget = false;
		
		if(activeBooster != null)
		{
			canTarget = activeBooster.IsValidTarget(target);
		}
		
		return canTarget;
	}

	/// <summary>
	/// Validates the target, counts a hit only for a local click on the local turn, and hands the
	/// target to the handler. It then finishes the booster through BoosterUsed.
	/// </summary>
	public void Target(GameObject target, bool fromServer=false)
	{
		if(activeBooster != null)
		{
			if(activeBooster.IsValidTarget(target))
			{
				RunLongShotAnimation(target);

				bool isPlayer = true;

				if(TurnsScript.instance.CurrentPlayerColor != TurnsScript.instance.CurrentTurnColor)
				{
					isPlayer = false;
				}

				if(isPlayer && !fromServer)
				{
					PlayerObject player = PlayerObject.Players[TurnsScript.instance.CurrentTurnColor];

					player.PawnsHit++;
				}

				// Prevent the double-playing of long shot booyster sounds.
				if(fromServer)
				{
					// With isPlayer false, the Ghost and LongShot handlers apply the effect
					// locally instead of sending another useBooster request.
					isPlayer = false;
				}

				activeBooster.Target(target, isPlayer);

				BoosterUsed(activeBooster, isPlayer, fromServer);
				AwaitingSelection = false;
			}
			else
			{
				// An invalid target cancels the booster, except for the two types that never need
				// a target.
				if(activeBooster.Type != BoosterType.ExtraMinute && activeBooster.Type != BoosterType.LuckyShot)
				{
					CancelBooster();
				}

				AwaitingSelection = false;
			}
		}
		else Debug.Log("Active booster not initialized.");
	}

	/// <summary>
	/// Deactivate shows the icon again and cancels the handler, but activeBooster itself stays set.
	/// </summary>
	public void CancelBooster()
	{
		if(activeBooster != null)
		{
			activeBooster.Deactivate();
		}

		AwaitingSelection = false;
	}
	
	/// <summary>
	/// Returns the first booster of the given type in the owner's list, or null if there is none.
	/// </summary>
	private BoosterScript GetBoosterScriptByType(BoosterType type, PawnColor ownerColor)
	{
		BoosterScript booster = null;
		
		List<BoosterScript> boosters = BoostersPerPlayer[ownerColor];
		
		foreach(BoosterScript tempBooster in boosters)
		{
			if(tempBooster.Type == type)
			{
				booster = tempBooster;
				break;
			}
		}
		
		return booster;
	}
	
	/// <summary>
	/// Replays a booster use reported by the server. The owner's server position is mapped to a
	/// player, and that player's icon of the reported type is looked up. The icon is activated with
	/// fromServer set, and for types other than LuckyShot the server-supplied target is then
	/// applied. Both paths end with ExtensionEventFinished(0f).
	/// </summary>
	private void OnBoosterResponse(SFSObject paramObj)
	{
		SFSObject boosterObj = (SFSObject)paramObj.GetSFSObject("usedBooster");
		
		BoosterType type = (BoosterType)boosterObj.GetInt("boosterType");
		int ownerNumber = boosterObj.GetInt("ownerPosition");
		
		PlayerObject player = PlayerObject.GetPlayerObjectForServerPosition(ownerNumber);
		
		// The icon is found in the owner's list by type, while BoosterActivated works relative to
		// the current turn color.
		BoosterScript booster = GetBoosterScriptByType(type, player.PlayerColor);
		
		Debug.Log("Using booster " + booster.Type);

		BoosterActivated(booster, true);
		
		if(type == BoosterType.LuckyShot)
		{
			MainServerConnection.instance.ExtensionEventFinished(0f);
			return;
		}
		
		// Bombs, Ghosts and others

		GameObject target = booster.GetTargetFromServerResponse(boosterObj);

		Target(target, true);

		MainServerConnection.instance.ExtensionEventFinished(0f);
	}

	private void InitDispatchTable()
	{
		BoosterHandler = paramObj => 
		{
			OnBoosterResponse(paramObj);
		};
	}

	private void InitSpecialDispatchTable()
	{
		SpecialResponseDispatchTable = new Dictionary<BoosterSpecialResponse, Action<SFSObject>>();

		SpecialResponseDispatchTable[BoosterSpecialResponse.InvisibleStart] = paramObj => 
		{
			OnInvisibleStartResponse(paramObj);
		};
	}

	/// <summary>
	/// InvisibleStart is handled exactly like an ordinary booster response.
	/// </summary>
	private void OnInvisibleStartResponse(SFSObject paramObj)
	{
		OnBoosterResponse(paramObj);
	}

	/// <summary>
	/// Events without a "params" entry are ignored silently, while an unmapped response type is
	/// logged as an error.
	/// </summary>
	public static void OnServerSpecialResponse(BaseEvent evt, BoosterSpecialResponse responseType)
	{
		if(evt.Params.Contains("params"))
		{
			SFSObject paramObj = (SFSObject)evt.Params["params"];

			if(SpecialResponseDispatchTable.ContainsKey(responseType))
			{
				SpecialResponseDispatchTable[responseType].Invoke(paramObj);
			}
			else
			{
				Debug.LogError("Failed to find response handler for " + responseType);
			}
		}
	}

	/// <summary>
	/// Forwards the payload to the delegate bound in Start, and does nothing when "params" is
	/// absent.
	/// </summary>
	public static void OnServerResponse(BaseEvent evt)
	{
		if(evt.Params.Contains("params"))
		{
			SFSObject paramObj = (SFSObject)evt.Params["params"];

			BoosterHandler.Invoke(paramObj);
		}
	}
}
