/*
 * Drives one Ludo-style board piece in a Unity scene, which is either a normal pawn or a bomb or
 * sticky trap sitting on a board square. A move asks PositionsManagerScript for the path and
 * checks the last square with CanAddPawn, plus the square before it when the path teleports. It
 * then starts GameObjectAnimator along the path and registers the pawn on the new PositionScript
 * through SetPosition, which also turns the move into points. When the animator reports the end,
 * AnimationDidFinish refreshes draw order and stack icons, calls the owner back, and sets off a
 * bomb if the landing square held one. Boosters are kept as remaining-turn counts that drive the
 * shield, stuck and ghost states and the visuals. ConfigureInitialValues should run before a pawn
 * scores or finishes an animation, because DisplayPoints and AnimationDidFinish call the stored
 * delegates directly.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PawnScript : MonoBehaviour
{
	
	/// <summary>
	/// Shared by all pawns. Move sets it to Time.time plus one DefaultStepDuration per square in
	/// the path, so it holds the expected end of the latest move started by any pawn.
	/// </summary>
	public static float LastMovementFinishingTime;
	/// <summary>
	/// Index meaning off the board. IsHome compares against it, ConfigureInitialValues starts pawns
	/// on it, and GetPointsForMovement treats moves to or from it specially.
	/// </summary>
	public static int HomePositionIndex = -1;
	private PawnPointsLabel PointsLabel;
	public PointsIndicatorScript pointsIndicatorPrefab;
	public SpriteRenderer objectImage, boosterImage;
	public PawnColor color;
	public PawnMovementColor movementColor;
	public PawnColor Color { get { return color; } }
	public int PositionIndex { get; set; }
	public BoosterType BoosterModifier { get; set; }
	public int Points { get; set; }
	/// <summary>
	/// Receives the points this pawn earns. ConfigureInitialValues sets it, and for traps
	/// MakeAttributedPawn sets it to the owner player's AddToPoints.
	/// </summary>
	private PointsChangeDelegate pointsChangeDelegate;
	private TapOnPawnDelegate tapDelegate;
	
	/// <summary>
	/// The square the pawn is currently registered on. SetPosition sets it to the square just added
	/// to, and ResetPositionToStart and a despawn clear it to null.
	/// </summary>
	public PositionScript PreviousPosition { get; set; }
	/// <summary>
	/// While true, CanMove, GetLastMovementPosition and Move all refuse to move the pawn.
	/// </summary>
	public bool IsStuck { get; set; }
	public PawnAttribute Attribute {get; set;}
	public bool ShouldShowExtraDiceAnimation { get; set; }

	/// <summary>
	/// Static, so it is filled once by the first Awake and shared by every pawn; keyed by owner
	/// colour.
	/// </summary>
	private static Dictionary<PawnColor, string> imageNames;
	private static Dictionary<PawnColor, string> imageBombNames;
	private GameObject startingPositionGameObject;
	/// <summary>
	/// Maps each booster to its remaining turn count. UpdateBoosterIcons treats a count of zero or
	/// below as inactive, but only Sticky is removed from the map when it runs out.
	/// </summary>
	private Dictionary<BoosterType,int> activeBoosters;
	private GameObjectAnimator objectAnimator;
	private Pawn3DAnimationScript animationHandler;
	private AnimationFinishedDelegate animationFinished;
	/// <summary>
	/// Set by SetPosition from the landing square's AddPawn and consumed once in
	/// AnimationDidFinish, so the explosion waits until the walking animation ends.
	/// </summary>
	public bool FinalMovementPositionHasBomb = false;
	
	//3D properties
	public MeshRenderer StaticPawnRenderer;
	public MeshRenderer BombRender;
	public MeshRenderer BombTailRenderer;
	public SkinnedMeshRenderer AnimatedPawnRenderer;
	public GameObject BombEmitter;
	public MeshRenderer GunRenderer;
	public MeshRenderer  StickyRenderer;
	public GameObject PawnIndicator;
	public MeshRenderer PawnIndicatorRenderer;
	/// <summary>
	/// Set for a pawn whose Ghost is active while it is not its colour's turn. The Show methods
	/// keep the static, animated and gun renderers off while it is true.
	/// </summary>
	public bool IsInvisible;
	public bool IsShieldActive;
	
	public Material RedMaterial;
	public Material YellowMaterial;
	public Material BlueMaterial;
	public Material GreenMaterial;
	
	public SpriteRenderer Indicator2Pawns;
	public SpriteRenderer Indicator3Pawns;
	
	public Material MaterialIndicatorGhost;
	public Material MaterialIndicatorShield;
	public Material MaterialIndicatorSniper;
	public Material MaterialIndicatorGemini;
	public Material MaterialIndicatorGreen;
	public Material MaterialIndicatorMagenta;
	public Material MaterialIndicatorCyan;
	
	public TextMesh BlockedText;
	private SoundScript SoundManager;
	
	public delegate void PointsChangeDelegate(int points);
	public delegate void TapOnPawnDelegate(PawnScript pawn);
	public delegate void AnimationFinishedDelegate();

	/// <summary>
	/// Runs per instance, so each pawn gets its own spawn marker and booster map; the image-name
	/// tables are static and are created only once.
	/// </summary>
	void Awake()
	{
		Attribute = PawnAttribute.None;
		InitImageNames();
		UpdateZOrder();
		
		//Instantiate will only copy the values not de 3D objects, so we need to grab a copy of the spawning position.
		startingPositionGameObject = new GameObject();
		startingPositionGameObject.transform.position = transform.position;
		
		activeBoosters = new Dictionary<BoosterType, int>();
		IsStuck = false;
		
		// Configured before objectAnimator, which receives this handler and reports each finished
		// animation to AnimationDidFinish.
		animationHandler = GetComponent<Pawn3DAnimationScript>();
		animationHandler.Configure();
		
		objectAnimator = GetComponent<GameObjectAnimator>();
		objectAnimator.Configure(animationHandler, new GameObjectAnimator.AnimationDidFinishDelegate(AnimationDidFinish));
		
		PointsLabel = GetComponent<PawnPointsLabel>();
		SoundManager = GetComponent<SoundScript>();
		
		HideGun();
		DisablePawnIndicator();
		
		FinalMovementPositionHasBomb = false;
		
		// The label text is translated once here and stays hidden until something else activates
		// it.
		BlockedText.text = TranslationsManager.GetTranslationForCode("BLOCKED_TEXT");
		BlockedText.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Called by GameObjectAnimator when a move or return animation ends. Draw order and the shared
	/// stack indicators are refreshed before the owner's animationFinished callback, and the bomb
	/// check runs last.
	/// </summary>
	private void AnimationDidFinish(GameObjectAnimatorModel animation)
	{
		UpdateZOrder();
		// The extra-dice flag is one-shot: it is cleared after the animation starts, so the next
		// move does not repeat it.
		if(ShouldShowExtraDiceAnimation)
		{
			RunExtraDiceAnimation();
			ShouldShowExtraDiceAnimation = false;
		}
		
		PositionsManagerScript.instance.UpdateMultiplePawnIndicators();
		animationFinished();
		
		// PreviousPosition is the landing square here, because SetPosition stored it when the move
		// began. The bomb is taken off that square and despawned with this pawn as the despawner,
		// which lets DespawnBomb pay its owner unless the colours match or this pawn is shielded.
		// This pawn is then sent home.
		if(FinalMovementPositionHasBomb)
		{
			FinalMovementPositionHasBomb = false;
			PawnScript bomb = PreviousPosition.GetBomb();
			if(bomb)
			{
				PreviousPosition.RemovePawn(bomb);
				bomb.Despawn(this,0.0f,true);
			}
			Despawn(animateDespawn:true);
		}
		
	}
	
	/// <summary>
	/// Uses the movement-colour material. The renderer's material is assigned even when
	/// PawnIndicator is unset; only the activation is guarded.
	/// </summary>
	public void EnablePawnIndicator()
	{
		PawnIndicatorRenderer.material = MaterialForMovementColor();
		
		if(PawnIndicator)
		{
			PawnIndicator.SetActive(true);
		}
	}
	
	public void DisablePawnIndicator()
	{
		if(PawnIndicator)
		{
			PawnIndicator.SetActive(false);
		}
	}
	
	/// <summary>
	/// Replaces the whole materials array with the single material chosen by
	/// MaterialForBoosterType.
	/// </summary>
	public void EnablePawnIndicatorForBooster(BoosterType booster)
	{
		PawnIndicatorRenderer.materials = new Material[1]{MaterialForBoosterType(booster)};
		
		if(PawnIndicator)
		{
			PawnIndicator.SetActive(true);
		}
	}
	
	/// <summary>
	/// Turns this instance into a board trap owned by ownerColor. Bomb and Sticky face world
	/// forward and show their own mesh, and the Sticky also hides its points text. Points the trap
	/// earns go straight to the owner's PlayerObject, replacing any delegate from
	/// ConfigureInitialValues. Disabling the collider stops OnMouseDown from firing on the trap.
	/// </summary>
	public void MakeAttributedPawn(PawnColor ownerColor, Vector3 newPosition, PawnAttribute newAttribute)
	{
		Attribute = newAttribute;
		color = ownerColor;
		transform.position = newPosition;
		
		if(Attribute == PawnAttribute.Bomb)
		{
			
			gameObject.transform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
			ShowBomb();
		}else if(Attribute == PawnAttribute.Sticky)
		{
			ShowSticky();
			PointsLabel.TextObject.GetComponent<MeshRenderer>().enabled = false;
			gameObject.transform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
		}else
		{
		// Any other attribute keeps the pawn mesh and only reconfigures the animation handler.
		animationHandler.Configure();
		}

		UpdateImage();
		
		UpdateZOrder();
		
		//Set the pawn to give points to the player by increasing points.
		pointsChangeDelegate = new PointsChangeDelegate(PlayerObject.Players[ownerColor].AddToPoints);
		
		//take control of all input
		CapsuleCollider pawnCollider = GetComponent<CapsuleCollider>();
		pawnCollider.enabled = false;
		
	}
	/// <summary>
	/// LongShot, Ghost and Shield have their own indicator materials; every other booster falls
	/// back to the movement-colour material.
	/// </summary>
	private Material MaterialForBoosterType(BoosterType booster)
	{
		Material  result = MaterialIndicatorGemini;
		switch (booster)
		{
			case BoosterType.LongShot:
			result = MaterialIndicatorSniper;
			break;
			case BoosterType.Ghost:
			result = MaterialIndicatorGhost;
			break;
			case BoosterType.Shield:
			result = MaterialIndicatorShield;
			break;
			default:
			result = MaterialForMovementColor();
			break;
		}
		return result;
	}
	
	/// <summary>
	/// Movement colours outside the three handled cases get the green indicator.
	/// </summary>
	private Material MaterialForMovementColor()
	{
		Material result = MaterialIndicatorGreen;
		switch(movementColor)
		{
			case PawnMovementColor.Green:
			result = MaterialIndicatorGreen;
			break;

			case PawnMovementColor.Cyan:
			result = MaterialIndicatorCyan;
			break;

			case PawnMovementColor.Purple:
			result = MaterialIndicatorMagenta;
			break;

		}
		return result;
	}
	/// <summary>
	/// Pawn colours outside the four handled cases get the red material; the result tints the bomb
	/// mesh.
	/// </summary>
	private Material MaterialForPawnColor()
	{
		Material result = RedMaterial;
		switch(color)
		{
			case PawnColor.Red:
			result = RedMaterial;
			break;

			case PawnColor.Yellow:
			result = YellowMaterial;
			break;

			case PawnColor.Blue:
			result = BlueMaterial;
			break;

			case PawnColor.Green:
			result = GreenMaterial;
			break;

		}
		return result;
	}
	/// <summary>
	/// Turns off every body visual, including the bomb effect and sticky mesh; the gun and
	/// indicators are handled separately. Each reference is null-checked, so prefabs without a part
	/// still work.
	/// </summary>
	public void HidePawn()
	{
		if(StaticPawnRenderer)
		{
			StaticPawnRenderer.enabled = false;
		}
		if(BombRender)
		{
			BombRender.enabled = false;
		}
		
		if(BombTailRenderer)
		{
			BombTailRenderer.enabled = false;
		}
		
		if(AnimatedPawnRenderer)
		{
			AnimatedPawnRenderer.enabled = false;
		}
		
		if(BombEmitter)
		{
			BombEmitter.SetActive(false);
		}
		
		if(StickyRenderer)
		{
			StickyRenderer.enabled = false;
		}
		
	}
	/// <summary>
	/// Shows only the skinned mesh used for the clapping, shooting and death animations, and keeps
	/// it off while IsInvisible is set.
	/// </summary>
	public void ShowAnimatedPawn()
	{
		if(StaticPawnRenderer)
		{
			StaticPawnRenderer.enabled = false;
		}
		if(BombRender)
		{
			BombRender.enabled = false;
		}
		
		if(BombTailRenderer)
		{
			BombTailRenderer.enabled = false;
		}
		if(AnimatedPawnRenderer)
		{
			AnimatedPawnRenderer.enabled = !IsInvisible;
		}
		
		if(BombEmitter)
		{
			BombEmitter.SetActive(false);
		}
		
		if(StickyRenderer)
		{
			StickyRenderer.enabled = false;
		}
		
	}
	/// <summary>
	/// Shows only the static mesh, respecting IsInvisible; this is the resting look of a normal
	/// pawn.
	/// </summary>
	public void ShowStaticPawn()
	{
		if(StaticPawnRenderer)
		{
			StaticPawnRenderer.enabled = !IsInvisible;
		}
		if(BombRender)
		{
			BombRender.enabled = false;
		}
		
		if(BombTailRenderer)
		{
			BombTailRenderer.enabled = false;
		}
		if(AnimatedPawnRenderer)
		{
			AnimatedPawnRenderer.enabled = false;
		}
		
		if(BombEmitter)
		{
			BombEmitter.SetActive(false);
		}
		
		if(StickyRenderer)
		{
			StickyRenderer.enabled = false;
		}
	}
	/// <summary>
	/// Bombs ignore IsInvisible. The bomb mesh is tinted with the owner colour, and its tail and
	/// emitter are switched on.
	/// </summary>
	public void ShowBomb()
	{
		if(StaticPawnRenderer)
		{
			StaticPawnRenderer.enabled = false;
		}
		if(BombRender)
		{
			BombRender.material =  MaterialForPawnColor();
			BombRender.enabled = true;
		}
		
		if(BombTailRenderer)
		{
			BombTailRenderer.enabled =true;
		}
		if(AnimatedPawnRenderer)
		{
			AnimatedPawnRenderer.enabled = false;
		}
		
		if(BombEmitter)
		{
			BombEmitter.SetActive(true);
		}
		
		if(StickyRenderer)
		{
			StickyRenderer.enabled = false;
		}
	}
	
	public void ShowSticky()
	{
		if(StaticPawnRenderer)
		{
			StaticPawnRenderer.enabled = false;
		}
		if(BombRender)
		{
			BombRender.enabled = false;
		}
		
		if(BombTailRenderer)
		{
			BombTailRenderer.enabled = false;
		}
		if(AnimatedPawnRenderer)
		{
			AnimatedPawnRenderer.enabled = false;
		}
		
		if(BombEmitter)
		{
			BombEmitter.SetActive(false);
		}
		
		if(StickyRenderer)
		{
			StickyRenderer.enabled = true;
		}
	}
	
	
	/// <summary>
	/// The gun is hidden in Awake; when shown, it follows IsInvisible like the body.
	/// </summary>
	public void ShowGun()
	{
		if(GunRenderer)
		{
			GunRenderer.enabled = !IsInvisible;
		}
	}
	public void HideGun()
	{
		if(GunRenderer)
		{
			GunRenderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Picks the resting visual from Attribute and is used after animations stop and when Ghost
	/// ends. Any attribute other than these three changes nothing.
	/// </summary>
	public void ShowDefaultStateForPawn()
	{
		if(Attribute == PawnAttribute.None)
		{
			ShowStaticPawn();
		}else if(Attribute == PawnAttribute.Bomb)
		{
			ShowBomb();
		}else if(Attribute == PawnAttribute.Sticky)
		{
			ShowSticky();
		}
	}
	
	/// <summary>
	/// Counts of 1, 2 and 3 show no icon, the two-stack icon or the three-stack icon. Any other
	/// count leaves the current icons unchanged.
	/// </summary>
	public void ShowIndicatorForMultiplePawns(int numberOfPawns)
	{
		if(numberOfPawns == 1)
		{
			HideAllMultiplePawnIndicators();
		}else if(numberOfPawns == 2)
		{
			Indicator2Pawns.enabled = true;
			Indicator3Pawns.enabled = false;
		}else if(numberOfPawns == 3)
		{
			Indicator2Pawns.enabled = false;
			Indicator3Pawns.enabled = true;
		}
	}
	
	private void HideAllMultiplePawnIndicators()
	{
		Indicator2Pawns.enabled = false;
		Indicator3Pawns.enabled = false;
	}
	
	/// <summary>
	/// Unity calls this when the collider is clicked or tapped. Nothing happens before
	/// ConfigureInitialValues sets tapDelegate, and traps never get here because MakeAttributedPawn
	/// disables their collider.
	/// </summary>
	void OnMouseDown()
	{
		if (tapDelegate != null)
		{
			tapDelegate(this);
		}	
	}

	/// <summary>
	/// Recomputes the shield icon and the ghost look from activeBoosters. The sprite is cleared
	/// first, so with no Shield entry no icon shows and IsShieldActive keeps its old value. On this
	/// colour's turn, Ghost makes every body and gun material half transparent, with emission equal
	/// to the colour times grey; otherwise alpha returns to 1 with black emission. When it is not
	/// this colour's turn, Ghost hides the body, and without Ghost the default state is shown.
	/// </summary>
	private void UpdateBoosterIcons() {
		boosterImage.sprite = null;
		if(activeBoosters.ContainsKey(BoosterType.Shield))
		{
			if(activeBoosters[BoosterType.Shield] > 0)
			{

				IsShieldActive = true;
				boosterImage.sprite = BoosterScript.GetSpriteForType(BoosterType.Shield);
			}else
			{
				IsShieldActive = false;
				boosterImage.sprite = null;
			}
		}
		bool is_ghost = false;
		if (activeBoosters.ContainsKey(BoosterType.Ghost) && activeBoosters[BoosterType.Ghost] > 0){
				is_ghost = true;
		}

		if(color == TurnsScript.instance.CurrentPlayerColor){
			if(StaticPawnRenderer)
			{
				foreach (Material mat in StaticPawnRenderer.materials){
					Color c = mat.color;
					c.a = is_ghost ? 0.5f : 1.0f;
					Color emi = is_ghost ? c * UnityEngine.Color.gray : UnityEngine.Color.black; 
					mat.SetColor("_Emission", emi);
					mat.SetColor("_Color", c);
				}
			}
			if(AnimatedPawnRenderer)
			{
				foreach (Material mat in AnimatedPawnRenderer.materials){
					Color c = mat.color;
					c.a = is_ghost ? 0.5f : 1.0f;
					Color emi = is_ghost ? c * UnityEngine.Color.gray : UnityEngine.Color.black; 
					mat.SetColor("_Emission", emi);
					mat.SetColor("_Color", c);
				}
			}
			if(GunRenderer)
			{
				foreach (Material mat in GunRenderer.materials){
					Color c = mat.color;
					c.a = is_ghost ? 0.5f : 1.0f;
					Color emi = is_ghost ? c * UnityEngine.Color.gray : UnityEngine.Color.black; 
					mat.SetColor("_Emission", emi);
					mat.SetColor("_Color", c);
				}
			}
		}else if(is_ghost){
			HidePawn();
		}else{
			ShowDefaultStateForPawn();
		}
	}

	/// <summary>
	/// Deletes the entry first, so the following TurnUpdateBoosterDuration call finds no key equal
	/// to booster and copies every other count unchanged. Passing BoosterType.None would instead
	/// count all boosters down.
	/// </summary>
	public void removeBoosterModifier(BoosterType booster)
	{
		if (activeBoosters.ContainsKey(booster))
		{
			activeBoosters.Remove(booster);
		}
		TurnUpdateBoosterDuration(booster);
		UpdateBoosterIcons();
	}
	
	/// <summary>
	/// Sets or overwrites the count, two turns by default, then applies the booster's side effects
	/// and refreshes the icons.
	/// </summary>
	public void AddBoosterModifier(BoosterType booster, int time = 2)
	{
		activeBoosters[booster] = time;
		
		if (booster == BoosterType.Sticky)
		{
			// An active shield absorbs the sticky: both entries are dropped, the pawn is freed and
			// the sticky is removed from its square.
			if(IsShieldActive)
			{
				activeBoosters.Remove(BoosterType.Shield);
				activeBoosters.Remove(BoosterType.Sticky);
				boosterImage.sprite = null;
				IsStuck = false;
				IsShieldActive = false;
				RemoveSticky();
			}else
			{
				IsStuck = true;
			}
		}
		if(booster == BoosterType.Shield)
		{
			IsShieldActive = true;
		}

		// A Ghost given while it is not this colour's turn hides the pawn at once and marks it
		// invisible.
		if(booster == BoosterType.Ghost && color != TurnsScript.instance.CurrentPlayerColor)
		{
			HidePawn();
			IsInvisible = true;
		}
		
		//Update icon and values.
		UpdateBoosterIcons();
	}
	
	/// <summary>
	/// With None, every count drops by one; with a named booster, only that one drops and the rest
	/// are copied as they are. A new dictionary is built because changing activeBoosters while
	/// enumerating its keys would throw. Expiry is judged on the count before the decrement.
	/// Example: Sticky at 1 keeps the pawn stuck and is stored as 0; the next pass removes it,
	/// frees the pawn and clears the sticky square.
	/// </summary>
	public void TurnUpdateBoosterDuration(BoosterType stoppedBooster = BoosterType.None)
	{
		Dictionary<BoosterType, int> newActiveBoosters = new Dictionary<BoosterType, int>();
		
		foreach(BoosterType key in activeBoosters.Keys)
		{
			int time = activeBoosters[key];
			if(stoppedBooster != BoosterType.None && key != stoppedBooster)
			{
				// Stopping one booster leaves the others as they are.
				newActiveBoosters[key] = time;
				continue;
			}
			newActiveBoosters[key] = time-1;
			
			if(key == BoosterType.Sticky)
			{
				// An active shield also ends the stuck state at once, whatever count remains.
				if(time > 0 && !IsShieldActive)
				{
					IsStuck = true;
				}else
				{
					newActiveBoosters.Remove(BoosterType.Sticky);
					IsStuck = false;
					RemoveSticky();
				}
				
			}if(key == BoosterType.Ghost)
			{
				// Checked on its own rather than as an else-if. A positive Ghost count hides the
				// pawn only when it is not this colour's turn, and on expiry the pawn becomes
				// visible again in its default look.
				if(time > 0)
				{
					IsInvisible = color != TurnsScript.instance.CurrentPlayerColor;
				}else
				{
					IsInvisible = false;
					ShowDefaultStateForPawn();
				}
			}
		}
		
		activeBoosters = newActiveBoosters;
		
		//Update icon
		UpdateBoosterIcons();
		
	}
	/// <summary>
	/// Forces the count to zero, then expires only that booster through TurnUpdateBoosterDuration
	/// and leaves the others untouched. Example: Ghost at 2 becomes 0 and is stored as -1,
	/// IsInvisible is cleared and the default look returns. An absent booster changes no counts,
	/// but the icons are still refreshed.
	/// </summary>
	public void StopBoosterOnServerResponse(BoosterType booster)
	{
		if (activeBoosters.ContainsKey(booster))
		{
			activeBoosters[booster]=0;
		}
		
		TurnUpdateBoosterDuration(booster);
		
		UpdateBoosterIcons();
		
	}
	
	/// <summary>
	/// Returns 0 for a booster never added; after expiry the stored count can be zero or negative.
	/// </summary>
	public int BoosterRemaining(BoosterType booster)
	{
		int remainingDuration = 0;
		
		if(activeBoosters.ContainsKey(booster))
		{
			remainingDuration = activeBoosters[booster];
		}
		return remainingDuration;
	}
	
	/// <summary>
	/// Builds the shared colour-to-name tables only while they are still null, so later pawns reuse
	/// them.
	/// </summary>
	private void InitImageNames()
	{
		if(imageNames == null)
		{
			imageNames = new Dictionary<PawnColor, string>();
			imageNames[PawnColor.Blue] = "pawn_noLegs_blue";
			imageNames[PawnColor.Green] = "pawn_noLegs_green";
			imageNames[PawnColor.Red] = "pawn_noLegs_red";
			imageNames[PawnColor.Yellow] = "pawn_noLegs_yellow";
		}
		
		if(imageBombNames == null)
		{
			imageBombNames = new Dictionary<PawnColor, string>();
			imageBombNames[PawnColor.Blue] = "Bomb_Blue_5_1";
			imageBombNames[PawnColor.Green] = "Bomb_Green_5_1";
			imageBombNames[PawnColor.Red] = "Bomb_Red_5_1";
			imageBombNames[PawnColor.Yellow] = "Bomb_Yellow_5_1";
		}
	}
	
	/// <summary>
	/// Puts the pawn on HomePositionIndex without moving its transform, stores the tap, points and
	/// animation-finished callbacks, and sets the standing animation state.
	/// </summary>
	public void ConfigureInitialValues(TapOnPawnDelegate pawnTapDelegate, PointsChangeDelegate pointsDelegate, AnimationFinishedDelegate animFinished)
	{
		PositionIndex = HomePositionIndex;
		tapDelegate = pawnTapDelegate;
		pointsChangeDelegate = pointsDelegate;
		animationFinished = animFinished;
		animationHandler.SetStandingState();
	}
	
	/// <summary>
	/// Builds a resource folder from Attribute, giving bomb, sticky and plain pawn their own
	/// folders; any other attribute leaves just the base folder.
	/// </summary>
	private string GetFileDirectory()
	{
		string directory = "Sprites/";
		if(Attribute == PawnAttribute.Bomb)
		{
			directory += "Boosters/Bombs";
		}else if(Attribute == PawnAttribute.Sticky)
		{
			directory +="Boosters/";
		}else if(Attribute == PawnAttribute.None)
		{
			directory +="Game";
		}
		
		return directory;
	}

	/// <summary>
	/// The plain-pawn name is looked up first, so color must be one of the four keys in imageNames
	/// even for bombs and stickies.
	/// </summary>
	private string GetFileName()
	{
		string filename = imageNames[color];
		if(Attribute == PawnAttribute.Bomb)
		{
			filename = imageBombNames[color];
		} else if(Attribute == PawnAttribute.Sticky)
		{
			filename = "StickyAttributeImage";
		}
		return filename;
	}
	
	/// <summary>
	/// Only bombs react here, by starting their idle animation.
	/// </summary>
	public void UpdateImage()
	{

		if(Attribute == PawnAttribute.Bomb)
		{
			animationHandler.RunBombIdleState();
		}
		
		
	}
	
	/// <summary>
	/// Maps screen height to sprite sorting order so that lower pawns draw in front. Example: an
	/// orthographic size of 5 and y = 1.2 give (5 - 1.2) * 10 = 38, plus 1 for a plain pawn makes
	/// 39, and the booster icon gets 40. The int cast truncates toward zero, so pawns less than 0.1
	/// apart in height can share an order.
	/// </summary>
	private void UpdateZOrder()
	{
		if (objectImage != null)
		{
			
			//Grab the unconverted height for this sprite (we need to invert it first or sprites will appear in the wrong z order). Remove this line if we can actually fix the sprite images
			float modifiedHeight = transform.position.y;
			modifiedHeight *= -1;

			//convert to working pixeles
			
			float height = Camera.main.orthographicSize; 
			modifiedHeight += height;
			
			//sort order range is a 16bit integar, we only want to use the whole range if necessary, so convert to 1000 for now.
			int result = (int)(modifiedHeight * 10);
			//all the sticky pawns sprites should be behind the normal pawns so that all pawns can se clearly...
			if(Attribute == PawnAttribute.None)
			{
				result +=1;
			}
				

			
			//apply to all sprites in the children of the pawn object.
			objectImage.sortingOrder = result;
			// The booster icon always sits one order above the pawn sprite.
			boosterImage.sortingOrder = result+1;
		} else
		{
			Debug.LogError("Failed to get sprite renderer component in children of Pawn object. Z ordering will not function properly.");
		}
	}
	
	/// <summary>
	/// Scores a move between indices. Entering index 0 always gives 11. A move between two board
	/// indices gives their difference, for example 5 to 9 gives 4, plus 20 when the target is
	/// FinishPositionIndex. Any move to home takes away half of the current Points, rounded toward
	/// zero, so 7 gives -3. A move from home to any index other than 0 gives 0.
	/// </summary>
	private int GetPointsForMovement(int indexFrom, int indexTo)
	{
		int pointsEarned = 0;
		if(indexTo == 0)
		{
			pointsEarned = 11;	//5 points for exit + 6 for first position
			
		} else if (indexFrom != HomePositionIndex && indexTo != HomePositionIndex)
		{
			pointsEarned = indexTo - indexFrom;
			if(indexTo == PositionScript.FinishPositionIndex)
			{
				pointsEarned += 20; //10+6+4
			}
				
		} else if (indexTo == HomePositionIndex)
		{
			pointsEarned = -(Points / 2);
		}
		
		
		return pointsEarned;
	}
	
	/// <summary>
	/// On FinishPositionIndex this clears the stack icons and plays the finish sound through the
	/// game manager's sound manager, not the pawn's own.
	/// </summary>
	private void CheckFinish()
	{
		if(PositionIndex == PositionScript.FinishPositionIndex)
		{	
			Debug.Log(this + " has reached the finish");
			ShowIndicatorForMultiplePawns (1);
			
			if(LudoGameManager.instance.SoundManager != null)
			{
				LudoGameManager.instance.SoundManager.PlaySoundPawnFinish();
			}
		}
	}
	
	/// <summary>
	/// Points are computed from the old index before it is overwritten, so these two steps must
	/// stay in this order. The value returned is points, which SetPosition also uses as a step
	/// count for timing.
	/// </summary>
	private int SetBoardPosition(int newPositionIndex)
	{
		int numberOfPositionsMoved = GetPointsForMovement(PositionIndex, newPositionIndex);
		
		PositionIndex = newPositionIndex;
		
		UpdateZOrder();
		
		CheckFinish();
		
		return numberOfPositionsMoved;
	}
	
	//returns the number of places traveled
	private int SetPosition(PositionScript position, int newPositionIndex, bool willTeleport = false)
	{
		
		// IsHome must be read before SetBoardPosition changes PositionIndex. A pawn leaving home
		// starts its score at zero and is registered with no delay.
		bool shouldStopAnimation = false;
		
		if (IsHome())
		{
			shouldStopAnimation = true;
			Points = 0;
			PointsLabel.UpdateScoreLabel(Points);
		}
		
		int result = SetBoardPosition(newPositionIndex);
		
		// the little bounce animation for landing
		float animationDuration = GameObjectAnimator.DefaultStepDuration * (result - 1);

		// The duration is one step per point after the first, and a teleport leg gets one extra
		// step. For example, 4 points without a teleport give 3 steps. Negative results, as when a
		// pawn is sent home, are clamped to 0 below.
		if(willTeleport) {
			animationDuration = animationDuration + GameObjectAnimator.DefaultStepDuration;
		}

		//cannot have negative durations
		animationDuration = Mathf.Max(0,animationDuration);
		
		if(shouldStopAnimation)
		{
			animationDuration=0;
		}
			
		bool willHaveBomb = false;
		
		//update the current position with this pawn, and discover if the next position will have a bomb.
		int capturedPawnCount = position.AddPawn(this, out willHaveBomb, animationDuration);
		
		FinalMovementPositionHasBomb = willHaveBomb;
		
		// Each pawn in the count returned by AddPawn adds 10 points to the result.
		result += capturedPawnCount*10;

		//update the previous position by removing this pawn
		if(PreviousPosition != null)
		{
			// In a teleport move this runs twice: first leaving the start square for the teleport
			// square, then leaving the teleport square for the destination.
			PreviousPosition.RemovePawn(this);
		}
		
		//save this position as the previous position
		PreviousPosition = position;

		return result;
		
	}

	//this method stops any sort of animation or position forcefully.
	public void StopPawnAnimations()
	{
		objectAnimator.StopAllAnimations();
	
		ShowDefaultStateForPawn();
	}
	
	//resets the pawn to the starting position.
	public void ResetPositionToStart()
	{
		// No points change and no animation plays; the SetBoardPosition result is discarded and
		// the pawn is unregistered from its square.
		IsStuck = false;
		
		if (activeBoosters.ContainsKey(BoosterType.Sticky))
		{
			activeBoosters.Remove(BoosterType.Sticky);
		}
		transform.position = startingPositionGameObject.transform.position;
		transform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
		
		SetBoardPosition(HomePositionIndex);
		
		//resets the position so that this pawn is set under no positions and not counted towards the board counting.
		if(PreviousPosition != null )
		{
			PreviousPosition.RemovePawn(this);
		}
		PreviousPosition = null;
		
		PositionsManagerScript.instance.UpdateMultiplePawnIndicators();
	}
	

	//simulates a move to the selected location in no time, and does not animate, no asscoaited functionalities computed on this method airs from move.
	public void ResetPosition(PositionScript position, int newPositionIndex)
	{
		// Places the pawn on a square without walking it there. The transform is first put on the
		// colour's start square, SetPosition registers the pawn and its points are discarded, and
		// then the transform snaps to the registered square.
		PositionScript startPosition = PositionsManagerScript.instance.GetStartingPositionForPawnColor(color);
		transform.position = startPosition.transform.position;
		
		SetPosition(position, newPositionIndex);
		//set the original position to the correct position;
		transform.position = PreviousPosition.transform.position;
		
		//restore the sticky property
		if (PreviousPosition.GetPawnAttribute() == PawnAttribute.Sticky)
		{
		// Both branches leave the Sticky count at exactly 4.
		if(!activeBoosters.ContainsKey(BoosterType.Sticky))
		{
			//add the duration this pawn remaining in the sticky position.
			//this pretpy much assumes the sticky delegate is set to four whenever a new sticky pawn is set at a position
			//which is true :)
			activeBoosters.Add(BoosterType.Sticky, 4);
		}else
		{
			activeBoosters[BoosterType.Sticky] = 4;
		}
		}
		
		
		PositionsManagerScript.instance.UpdateMultiplePawnIndicators();
	}

	/// <summary>
	/// Public entry point for a normal move: points are shown and are not multiplied.
	/// </summary>
	public static PositionScript Move(PawnScript pawn, int amount)
	{
		//move one ahead
		return pawn.Move(amount, true, 1);
	}
	
	public bool IsHome()
	{
		return PositionIndex == HomePositionIndex;
	}
	
	/// <summary>
	/// Checks if the selected amount of moves is valid
	/// </summary>
	/// <returns><c>true</c>, if move was caned, <c>false</c> otherwise.</returns>
	/// <param name="amount">Amount.</param>
	public bool CanMove(int amount)
	{
		// Runs the same checks as Move without changing anything. A stuck pawn or an empty path
		// cannot move; otherwise the last square must accept the pawn, and on a teleport path the
		// square before it must accept it too.
		bool canMove = false;
		
		if (!IsStuck)
		{
			bool nextIsFinal = false;
			bool shouldTeleport = false;
			bool normalPath = false;
			
			List<PositionScript> nextPositions =
				PositionsManagerScript.instance.GetNextPositionsList(
					PositionIndex,
					color,
					amount, out nextIsFinal, out shouldTeleport, out normalPath
				);

			if(nextPositions.Count > 0)
			{
				PositionScript possibleDestination = nextPositions[nextPositions.Count - 1];
				PositionScript nextPosition = null;
				
				//we check if the here the new position of the pawn is available for use.
				canMove = possibleDestination.CanAddPawn(this);
				
				if(shouldTeleport)
				{
					//If we are gonna do a fourcut, grab the second position before the last on the list to check to.
					nextPosition = nextPositions[nextPositions.Count - 2];
					canMove = canMove && nextPosition.CanAddPawn(this);
				}
			}
		}
		return canMove;
	}
	
	/// <summary>
	/// Gets the last movement position.
	/// </summary>
	/// <returns>The last movement position.</returns>
	/// <param name="amount">Amount.</param>
	public PositionScript GetLastMovementPosition(int amount)
	{
		PositionScript result = null;
		// Returns null for a stuck pawn or an empty path. Unlike CanMove, this does not check
		// whether the squares are occupied.
		if(!IsStuck)
		{
			 bool shouldTeleport, nextIsFinal, normalPath;

			List<PositionScript> nextPositions =
				PositionsManagerScript.instance.GetNextPositionsList(
					PositionIndex,
					color,
					amount, out nextIsFinal, out shouldTeleport, out normalPath
				);

			if(nextPositions.Count > 0)
			{
				result = nextPositions[nextPositions.Count - 1];
			}
		}
		return result;
	}
	
	/// <summary>
	/// Performs a move and returns the destination, or null when the pawn is stuck, the path is
	/// empty or a target square refuses it. The pawn is taken off its square so its neighbours'
	/// stack indicators update, then put back with no delay so it stays registered there until
	/// SetPosition moves it; PreviousPosition must therefore be set. On the normal path, Shield and
	/// Ghost end as soon as a move is attempted, even if the move is then refused.
	/// </summary>
	private PositionScript Move(int amount, bool shouldDisplayPoints, int pointsMultiplier)
	{
		//move one ahead
		PositionScript resultPosition = null;
		if(!IsStuck)
		{
			bool shouldTeleport, nextIsFinal, normalPath;

			List<PositionScript> nextPositions =
				PositionsManagerScript.instance.GetNextPositionsList(
					PositionIndex,
					color,
					amount, out nextIsFinal, out shouldTeleport, out normalPath
				);

			if(nextPositions.Count > 0)
			{		
				PreviousPosition.RemovePawn(this);
				PositionsManagerScript.instance.UpdateMultiplePawnIndicators();
				HideAllMultiplePawnIndicators();
				
				bool willHaveBomb;
				PreviousPosition.AddPawn(this, out willHaveBomb, 0f);	//we do this so that if users were to use the back button it would return to this position
				ShowIndicatorForMultiplePawns(1);
				
				if (normalPath)
				{
					StopBoosterOnServerResponse(BoosterType.Shield);
					StopBoosterOnServerResponse(BoosterType.Ghost);
				}
				
						PositionScript possibleDestination = nextPositions[nextPositions.Count - 1];
						PositionScript nextPosition = null;
						
						//we check if the here the new position of the pawn is available for use.
						bool canMove = possibleDestination.CanAddPawn(this);
						
						if(shouldTeleport)
						{
							//If we are gonna do a fourcut, grab the second position before the last on the list to check to.
							nextPosition = nextPositions[nextPositions.Count - 2];
							canMove = canMove && nextPosition.CanAddPawn(this);
						}
						
						if (canMove)
						{
							List<GameObject> positionObjects = PositionScript.GetGameobjectListFromPositionList(nextPositions);
							
							objectAnimator.AnimateMovement(gameObject, positionObjects.ToArray(), 0.3f);
							
							int pointsEarned = 0;
							
							// The teleport square is scored and registered first and then flipped,
							// and the destination leg adds its own points before the total is
							// multiplied. Example: 3 points to the teleport square plus 2 after
							// it, with a multiplier of 2, gives 10.
							if(shouldTeleport) //apply the taelepoter if we have it...
							{
				
								//we have to set this position directly because its going to be a different value for the next position.
								pointsEarned = SetPosition(nextPosition, nextPosition.GetPositionIndex(color),shouldTeleport);
								nextPosition.FlipTeleportDirection();
								
							}
							
							pointsEarned += SetPosition(possibleDestination, possibleDestination.GetPositionIndex(color));
							pointsEarned =  pointsEarned* pointsMultiplier;
							
							if (shouldDisplayPoints)
							{
								DisplayPoints(pointsEarned, possibleDestination, pointsMultiplier);
							}
							
							// Estimated as one DefaultStepDuration per square in the path.
							LastMovementFinishingTime = Time.time + positionObjects.Count * GameObjectAnimator.DefaultStepDuration;
							resultPosition = possibleDestination;
						}

			}
		}
		return resultPosition;
	}

	/// <summary>
	/// When a bomb waits on the square, the floating indicator and the local Points update are
	/// skipped. The points callback always receives the unmultiplied amount, so an amount of 10
	/// with a multiplier of 2 sends 5.
	/// </summary>
	private void DisplayPoints(int amount, PositionScript nextPosition, int multiplier = 1)
	{
		bool hasBomb = (nextPosition.GetBomb() != null);
		
		if (!hasBomb)
		{
			ShowPoints(amount, multiplier);
		}
		
		pointsChangeDelegate(amount / multiplier);
	}

	/// <summary>
	/// Only a pawn at home can spawn, and only if its colour's start square accepts it. Calling
	/// this for a pawn on the board logs an error and returns false.
	/// </summary>
	public bool CanSpawn()
	{
		bool result = false;
		
		if(IsHome())
		{
			PositionScript newPosition = PositionsManagerScript.instance.GetStartingPositionForPawnColor(color);
			result = newPosition.CanAddPawn(this);
		}else
		{
			Debug.LogError("Trying to spawn a pawn that is already on the board.");
		}
		
		return result;
	}

	//returns true if the pawn has been successfully spawned, false otherwise
	public bool Spawn()
	{
		bool result = false;

		if(CanSpawn())
		{
			PositionScript newPosition = PositionsManagerScript.instance.GetStartingPositionForPawnColor(color);
			// Going from home to index 0, GetPointsForMovement gives 11. SetPosition first resets
			// Points to 0 and registers the pawn without delay.
			transform.position = newPosition.transform.position;
			animationHandler.AnimateSpawn();
			//entering home?
			int pointsEarned = SetPosition(newPosition, 0);
			DisplayPoints(pointsEarned, newPosition, 1);
			
			result = true;
			
			PositionsManagerScript.instance.UpdateMultiplePawnIndicators();
		}
		
		return result;
	}
	
	/// <summary>
	/// After the delay, pays the bomb owner 10 through the delegate set in MakeAttributedPawn,
	/// unless the despawner shares the bomb's colour or has a shield. It then plays the explosion
	/// and destroys the bomb object. despawner must not be null here.
	/// </summary>
	IEnumerator DespawnBomb(PawnScript despawner, float delay)
	{
		yield return new WaitForSeconds(delay);

		//Award the bomb owner 10 points if there is someone that stepped on this pawn and the despawner isn't the bombs owner...
		if (despawner.Color != color  && !despawner.IsShieldActive)
		{
			int bombPoints = 10;
			pointsChangeDelegate(bombPoints);
			ShowPoints(bombPoints,1);
		}
		
		animationHandler.AnimateBombExplosion();
		Destroy(gameObject);
	}
	
	void DespawnSticky()
	{
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Asks the positions manager to clear the sticky at this pawn's current index for its colour.
	/// </summary>
	void RemoveSticky()
	{
		PositionsManagerScript.instance.RemoveStickyFromPosition(PositionIndex,color);
	}
	
	/// <summary>
	/// The sticky is always cleared. An active shield absorbs the hit: it is used up and the pawn
	/// stays where it is. Otherwise the pawn returns to its spawn point, animated or at once, and
	/// loses half its Points: SetBoardPosition returns -(Points / 2), which goes to the callback
	/// and, after 0.5 s, to the floating indicator. Points is first set to the positive half so the
	/// delayed ShowPoints brings it to zero; for example, 7 gives -3, then Points 3, then 0. Ghost
	/// ends in both cases.
	/// </summary>
	IEnumerator DespawnPawn(bool shouldAnimate = true, float delay = 0.0f)
	{
		yield return new WaitForSeconds(delay);

		RemoveSticky();
		IsStuck=false;
		if (activeBoosters.ContainsKey(BoosterType.Sticky))
		{
			activeBoosters.Remove(BoosterType.Sticky);
		}
		if(IsShieldActive)
		{
			IsShieldActive=false;
			activeBoosters.Remove(BoosterType.Shield);
			boosterImage.sprite = null;
		}else
		{
			GameObject[] objectsToAnimate = {startingPositionGameObject};
			
			if(shouldAnimate)
			{
				objectAnimator.AnimateMovement(gameObject, objectsToAnimate, 0.3f);
			}else
			{
				transform.position = startingPositionGameObject.transform.position;
				transform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
			}
			
			//Removing points from there current opsition to get reset to spawn position
			int positionPoints = SetBoardPosition(HomePositionIndex);
			pointsChangeDelegate(positionPoints);
			StartCoroutine(ShowPointsDelayed(0.5f, positionPoints));
			
			//Setting points to zero once the points shown are taken off.
			Points = -positionPoints;
			PointsLabel.UpdateScoreLabel(0);
			
			//resets the position so that this pawn is set under no positions and not counted towards the board counting.
			if(PreviousPosition != null )
			{
				PreviousPosition.RemovePawn(this);
			}
			PreviousPosition = null;
			HideAllMultiplePawnIndicators();
		}
		
		PositionsManagerScript.instance.UpdateMultiplePawnIndicators();
		
		StopBoosterOnServerResponse(BoosterType.Ghost);
		
	}
	
	/// <summary>
	/// Turns the pawn toward the LongShot shooter, plays the shot death and despawns it after 1.25
	/// s without the walking animation. BoosterManagerScript.LongShotShooterPawn must be set.
	/// </summary>
	void Die()
	{
		PawnScript shooter = BoosterManagerScript.LongShotShooterPawn;
		Vector3 directionToShooter = shooter.transform.position - transform.position;
		transform.rotation = Quaternion.LookRotation( directionToShooter, Vector3.up);
		ShowAnimatedPawn();
		animationHandler.RunShotDeathState();
		Despawn(null,1.25f,false);
	}
	/// <summary>
	/// Die runs after 0.5 s, so the pawn is sent home about 1.75 s after this call.
	/// </summary>
	public void ShootWithLongShot()
	{
		StartCoroutine(DelayedDie());
	}
	
	private IEnumerator DelayedDie()
	{
		yield return new WaitForSeconds(0.5f);
		Die();
	}

	/// <summary>
	/// Dispatches on Attribute. Bombs explode after the delay, stickies are destroyed at once and
	/// ignore the delay, and plain pawns play the death sound and go home after the delay.
	/// despawner matters only for bombs, and animateDespawn only for plain pawns.
	/// </summary>
	public void Despawn(PawnScript despawner = null, float delay = 0.0f, bool animateDespawn = true)
	{
		if(Attribute == PawnAttribute.Bomb)
		{
			StartCoroutine(DespawnBomb( despawner, delay));
		}else if(Attribute == PawnAttribute.Sticky)
		{
			DespawnSticky();
		}else if(Attribute == PawnAttribute.None)
		{
			if(SoundManager != null)
			{
				SoundManager.PlaySoundPawnDeath();
			}
			StartCoroutine(DespawnPawn(animateDespawn, delay));
		}
	}

	//this just works because if the bomb or treasure do this on pawns, the pawns are already at the starting position.
	private IEnumerator ShowPointsDelayed(float delay, int amount, int multiplier = 1)
	{
		yield return new WaitForSeconds(delay);
		ShowPoints(amount, multiplier);
	}
	
	/// <summary>
	/// Shows the points under animation.
	/// </summary>
	/// <param name="amount">Amount.</param>
	/// <param name="multiplier">Multiplier.</param>
	private void ShowPoints(int amount, int multiplier = 1)
	{
		// Local Points and the label take the unmultiplied amount, while the floating indicator
		// shows the full amount. The indicator spawns above the pawn, raised by the collider's
		// height.
		Points += amount / multiplier;
		PointsLabel.UpdateScoreLabel(Points);
		
		if(pointsIndicatorPrefab != null)
		{
			//find how high an the pawn is
			CapsuleCollider pawnCollider = GetComponent<CapsuleCollider>();
			Vector3 indicatorPosition = transform.position;
			indicatorPosition.y += pawnCollider.bounds.size.y;
			
			PointsIndicatorScript newIndicator = Instantiate(pointsIndicatorPrefab, indicatorPosition, Quaternion.identity);
			newIndicator.Animate(amount, 1.5f, new Vector2(0, 0.5f));
		} else
		{
			Debug.Log("Points indicator prefab not set for pawn.");
		}
	}

	/// <summary>
	/// Rotates only the RotationContainer child, so the root rotation that despawning and
	/// ResetPositionToStart reset is left alone.
	/// </summary>
	public void OrientPawnWithDirection(Vector3 direction)
	{
		Transform rotationContainer = transform.FindChild("PawnModelContainer").FindChild("RotationContainer");
		rotationContainer.rotation = Quaternion.LookRotation(direction);
	}

	/// <summary>
	/// Faces the colour's start square before clapping.
	/// </summary>
	public void RunClappingAnimation()
	{
		PositionScript startingPosition =  PositionsManagerScript.instance.GetStartingPositionForPawnColor(color);
		
		Vector3 direction = startingPosition.transform.position - transform.position;
		
		OrientPawnWithDirection(direction);
		
		ShowAnimatedPawn();
		animationHandler.RunClappingState();
	}

	//rotates the pawn to face the current player, and clap.
	public void RunClappingAnimationTowardsTarget(GameObject target)
	{
		StartCoroutine(DelayedClappingAnimationTowardsTarget(target));
	}
	
	/// <summary>
	/// The 0.25 s wait comes before the direction is measured, so the target's position at that
	/// moment is used.
	/// </summary>
	private IEnumerator DelayedClappingAnimationTowardsTarget(GameObject target)
	{
		yield return new WaitForSeconds(0.25f);
		
		Vector3 difference = target.transform.position - transform.position;
		
		OrientPawnWithDirection(difference);
		
		ShowAnimatedPawn();
		animationHandler.RunClappingState();
	}
	
	public void RunShootingAnimation(GameObject target)
	{
		Vector3 difference = target.transform.position - transform.position;
		OrientPawnWithDirection(difference);
		ShowAnimatedPawn();
		animationHandler.RunShootingState();
	}

	public void RunExtraDiceAnimation()
	{
		animationHandler.AnimateExtraDiceState();
	}
	
	public void StopExtraDiceAnimation()
	{
		animationHandler.StopAnimatingExtraDice();
	}

	/// <summary>
	/// Reads the colour-relative index of the registered square rather than PositionIndex. Any
	/// index above 27 counts, and a pawn with no square returns false.
	/// </summary>
	public bool IsOnFinalStrip()
	{
		bool result = false;
		if (PreviousPosition != null)
		{
			int value = PreviousPosition.GetPositionIndex(color);
			if(value > 27)
			{
				result = true;
			}
		}
		return result;
	}
}
