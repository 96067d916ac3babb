/*
 * UI icon for one booster owned by a player color. Configure sets the type, which swaps the
 * sprite, along with the owner, the callback and the timer. A button press on the local player's
 * turn calls the callback back into the manager. Activate hides the icon and builds a fresh
 * handler through BoosterFactory. Targeting calls are forwarded to that handler and yield false,
 * null or a log message when none has been built. Deactivate shows the icon again and cancels the
 * handler.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine.UI;


public class BoosterScript : MonoBehaviour
{
	private BoosterType type;
	/// <summary>
	/// The setter refreshes the sprite, so it relies on the image fetched in Awake.
	/// </summary>
	public BoosterType Type
	{
		get
		{
			return type;
		}
		set
		{
			type = value;
			UpdateImage();
		}
	}

	public delegate void BoosterActivationDelegate(BoosterScript booster, bool fromServer);

	/// <summary>
	/// Shared across all instances and built once by InitImageNames.
	/// </summary>
	private static Dictionary<BoosterType, string> imageNames;
	private BoosterActivationDelegate activationDelegate;
	private Image image;
	private BoosterBase activationHandler;

	public PawnColor OwnerColor
	{
		get;
		set;
	}

	private TimerScript timer;

	void Awake()
	{
		InitImageNames();

		image = GetComponent<Image>();

		if(image == null)
		{
			Debug.LogError("Sprite renderer for booster missing.");
		}
	}

	public void Configure(BoosterActivationDelegate boosterDelegate, PawnColor ownerColor, BoosterType newType, TimerScript timeManager)
	{
		Type = newType;
		OwnerColor = ownerColor;
		activationDelegate = boosterDelegate;
		timer = timeManager;
	}

	//========================================================================================
	//========================================================================================

	private static void InitImageNames()
	{
		if(imageNames == null)
		{
			imageNames = new Dictionary<BoosterType, string>();
			
			imageNames[BoosterType.Bomb] = "bomb";
			imageNames[BoosterType.Ghost] = "ghost";
			imageNames[BoosterType.LongShot] = "sniper";		// Yes, long shot image is called "sniper" inside the booster folder.
			imageNames[BoosterType.LuckyShot] = "dice";
			imageNames[BoosterType.Shield] = "shield";
			imageNames[BoosterType.ExtraMinute] = "time";
			imageNames[BoosterType.Sticky] = "sticky";
			// None maps to an empty name, but GetSpriteForType never looks it up.
			imageNames[BoosterType.None] = string.Empty;
		}
	}

	/// <summary>
	/// Each call loads every sprite under the booster icon folder and returns the first one whose
	/// name matches. None and unmatched names give null.
	/// </summary>
	public static Sprite GetSpriteForType(BoosterType boosterType)
	{
		InitImageNames();

		Sprite sprite = null;

		if(boosterType != BoosterType.None)
		{
			string imageName = imageNames[boosterType];

			Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Boosters/Booster Icons");

			if(sprites != null)
			{
				foreach(Sprite tempSprite in sprites)
				{
					if(tempSprite.name == imageName)
					{
						sprite = tempSprite;
						break;
					}
				}
			}
			else Debug.LogError("Failed loading images at path " + "Sprites/Boosters/Booster Icons");
		}

		return sprite;
	}

	private void UpdateImage()
	{
		image.sprite = GetSpriteForType(Type);
	}

	/// <summary>
	/// Returns the factory's flag saying whether a target selection must follow; the manager stores
	/// it as AwaitingSelection.
	/// </summary>
	public bool Activate(PawnColor myColor, 
						 List<PawnScript> myBoardPawns, List<PawnScript> otherPlayersBoardPawns,
	                     List<PositionScript> bombPositions)
	{
		bool shouldWaitForInput = false;

		image.enabled = false;

		// A new handler is built on every activation and replaces any earlier one.
		shouldWaitForInput = InitHandler();

		activationHandler.Activate(myColor, myBoardPawns, otherPlayersBoardPawns, bombPositions);

		return shouldWaitForInput;
	}

	/// <summary>
	/// Clears indicators the same way the manager does after a use, then cancels any handler.
	/// </summary>
	public void Deactivate()
	{
		if(Type == BoosterType.Bomb || Type == BoosterType.Sticky)
		{
			LudoGameManager.instance.TurnPositionIndicationOnForPlacementBooster(false);
		}
		else
		{
			LudoGameManager.instance.HideAllPawnCoinIndicators();
		}

		image.enabled = true;

		if(activationHandler != null)
		{
			activationHandler.Cancel();
		}
	}

	public bool IsValidTarget(GameObject target)
	{
		bool isValid = false;

		if(activationHandler != null)
		{
			isValid = activationHandler.IsValidTarget(target);
		}

		return isValid;
	}

	public GameObject GetTargetFromServerResponse(SFSObject paramObj)
	{
		GameObject target = null;

		if(activationHandler != null)
		{
			target = activationHandler.GetTargetForServerResponse(paramObj);
		}


		return target;
	}

	public void Target(GameObject target, bool isPlayer)
	{
		if(activationHandler != null)
		{
			// The use sound plays for any handler before it acts, including in server replays.
			LudoGameManager.instance.SoundManager.PlaySoundBoosterUse();
			activationHandler.Target(target, isPlayer);
		}
		else Debug.Log("Missing activation handler.");
	}

	private bool InitHandler()
	{
		bool shouldWaitForInput = true;

		// The out argument overwrites the initial true with the factory's value.
		activationHandler = BoosterFactory.CreateBoosterHandler(Type, timer, out shouldWaitForInput);

		return shouldWaitForInput;
	}

	/// <summary>
	/// Presses are ignored unless it is the local player's turn.
	/// </summary>
	public void DidPressButton()
	{
		if(TurnsScript.instance.CurrentTurnColor != TurnsScript.instance.CurrentPlayerColor)
		{
			return;
		}

		if(activationDelegate != null)
		{
			activationDelegate(this, false);
		}
	}
}
