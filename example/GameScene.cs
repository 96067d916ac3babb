/*
 * Builds the game scene's objects in code and links their fields to one another, the way a scene
 * file and the inspector would. BuildGameScene creates the camera first, then the prefabs that
 * later pieces reference, then the board's ring, final strips and finish cell, three pawns per
 * colour, the canvas UI for each colour, and last the Game Manager object. That last object's
 * PositionsManagerScript and LudoGameManager receive references to everything built before it.
 * Helpers build each cell, pawn and player panel, and OnCircle places board pieces around the
 * origin. The special-cell arrays decide which ring cells get a teleport, an extra dice or the
 * attribute flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene: the board, 4 x 3 pawns, the players' panels, dice, boosters and timer, and the manager.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// The special cells, by their index on Red's path (the common ring from Red's start cell).
	/// </summary>
	public static readonly int[] ForwardTeleportCells = { 5, 12 };
	/// <summary>
	/// Indices must stay below CommonPathLength, because the build loop only visits ring indices 0
	/// to 27, so a larger value marks no cell.
	/// </summary>
	public static readonly int[] BackwardTeleportCells = { 19 };
	/// <summary>
	/// The build loop writes this attribute after the teleport one, so a cell listed both here and
	/// as a teleport ends up a Dice cell.
	/// </summary>
	public static readonly int[] ExtraDiceCells = { 9, 23 };
	/// <summary>
	/// Listed cells get canHavePawnWithAttribute set, whatever their own attribute is.
	/// </summary>
	public static readonly int[] AttributeCells = { 3, 10, 16, 24 };

	/// <summary>
	/// Objects are built in dependency order: every pawn needs the points indicator prefab, and
	/// every cell needs the attributed pawn template, so both come first.
	/// </summary>
	private static void BuildGameScene()
	{
		// The server connection and profile are created only when no instance exists yet, so
		// building this scene again does not duplicate them.
		AddPersistentObjects();

		// The MainCamera tag is what lets Camera.main find this camera.
		Add<Camera>("Main Camera").gameObject.tag = "MainCamera";

		PointsIndicatorScript pointsIndicatorPrefab = Add<PointsIndicatorScript>("Points Indicator");
		// The visible text lives on a child object, which gets a TextMesh and a MeshRenderer to
		// draw it.
		GameObject indicatorText = Add("Text", pointsIndicatorPrefab.gameObject);
		indicatorText.AddComponent<TextMesh>();
		indicatorText.AddComponent<MeshRenderer>();
		Engine.Prefab(pointsIndicatorPrefab.gameObject);

		// A single red pawn with no movement colour, placed at the origin, is the template that
		// every cell stores in PawnPrefab. It has the same child layout as the playing pawns
		// because it also goes through BuildPawn.
		PawnScript attributedPawnPrefab = BuildPawn("Attributed Pawn", PawnColor.Red, PawnMovementColor.None, new Vector3(), pointsIndicatorPrefab);
		Engine.Prefab(attributedPawnPrefab.gameObject);

		GameObject board = Add("Board");
		GameObject commonPath = Add("Common Path", board);
		for (int i = 0; i < PositionsManagerScript.CommonPathLength; i++)
		{
			// Ring cell i sits on a circle of radius 7 at angle 2πi/28. For example, cell 0 is at
			// (7, 0, 0), and cell 7 has angle π/2 and so sits at (0, 7, 0).
			PositionScript cell = BuildCell("Cell " + i, commonPath, OnCircle(i, PositionsManagerScript.CommonPathLength, 7), attributedPawnPrefab);
			// A teleport cell takes its direction from the array that lists it, and it gets an
			// empty child named Teleport that carries an Animator.
			if (Array.IndexOf(ForwardTeleportCells, i) >= 0 || Array.IndexOf(BackwardTeleportCells, i) >= 0)
			{
				cell.attribute = Array.IndexOf(ForwardTeleportCells, i) >= 0 ? PositionAttribute.TeleportForward : PositionAttribute.TeleportBackward;
				Add<Animator>("Teleport", cell.gameObject);
			}
			// The attribute already set is kept unless the index is an extra dice cell.
			cell.attribute = Array.IndexOf(ExtraDiceCells, i) >= 0 ? PositionAttribute.Dice : cell.attribute;
			cell.canHavePawnWithAttribute = Array.IndexOf(AttributeCells, i) >= 0;
		}
		// This array is indexed by (int)color, so the colour values must lie from 0 to 3.
		GameObject[] finalPaths = new GameObject[4];
		foreach (PawnColor color in Enum.GetValues(typeof(PawnColor)))
		{
			finalPaths[(int)color] = Add(color + " Final Path", board);
			// Each colour's two final cells lie on the ray at angle 2π·color/4: final cell 0 at
			// radius 4 and final cell 1 at radius 2. For colour value 1 that gives (0, 4, 0), then
			// (0, 2, 0), leading inward toward the finish at the origin.
			for (int i = 0; i < 2; i++)
			{
				BuildCell("Final Cell " + i, finalPaths[(int)color], OnCircle((int)color, 4, 4 - 2 * i), attributedPawnPrefab);
			}
		}
		// The finish is one shared cell at the centre of the board.
		GameObject finish = BuildCell("Finish", board, new Vector3(), attributedPawnPrefab).gameObject;

		foreach (PawnColor color in Enum.GetValues(typeof(PawnColor)))
		{
			foreach (PawnMovementColor movementColor in new[] { PawnMovementColor.Green, PawnMovementColor.Cyan, PawnMovementColor.Purple })
			{
				// Homes lie on a circle of radius 10 divided into twelve steps, at step color*3 +
				// movementColor, so where a pawn stands depends on the movement colours' enum
				// values.
				Vector3 home = OnCircle((int)color * 3 + (int)movementColor, 12, 10);
				BuildPawn(color + " " + movementColor + " Pawn", color, movementColor, home, pointsIndicatorPrefab);
			}
		}

		GameObject canvas = Add<Canvas>("Canvas").gameObject;
		DiceScript dice = Add<DiceScript>("Dice", canvas);
		BoosterManagerScript boosterManager = Add<BoosterManagerScript>("Booster Manager", canvas);
		foreach (PawnColor color in Enum.GetValues(typeof(PawnColor)))
		{
			Image panel = BuildPlayerPanel(color, canvas);
			// Every colour's dice button calls the same DidPressRollButton on the single
			// DiceScript.
			Button diceButton = AddButton(color + " Dice Button", canvas, dice.DidPressRollButton);
			RankHolderScript rank = Add<RankHolderScript>(color + " Rank", canvas);
			rank.color = color;
			rank.pointsLabel = Add<Text>("Points", rank.gameObject);
			// Rank holders stack downward 30 units per colour: colour value 0 sits at y 100 and
			// value 3 at y 10.
			rank.transform.localPosition = new Vector3(0, 100 - 30 * (int)color, 0);
			Add<TurnIndicatorScript>(color + " Turn Indicator", canvas).color = color;
			GameObject boosterPositions = Add(color + " Boosters", canvas);
			// Four empty booster slots are placed 20 units apart, at x 0, 20, 40 and 60 inside the
			// colour's parent.
			for (int i = 0; i < 4; i++)
			{
				Add("Booster Slot " + i, boosterPositions).transform.localPosition = new Vector3(20 * i, 0, 0);
			}

			// DiceScript and BoosterManagerScript keep one field per colour, so each colour's
			// button, panel and slot parent go to the matching fields. Any colour not named in a
			// case, Green here, is handled by default.
			switch (color)
			{
				case PawnColor.Red:
					dice.diceButtonRed = diceButton;
					dice.playerPanelRed = panel;
					boosterManager.boosterPositionParentPlayerRed = boosterPositions;
					break;
				case PawnColor.Yellow:
					dice.diceButtonYellow = diceButton;
					dice.playerPanelYellow = panel;
					boosterManager.boosterPositionParentPlayerYellow = boosterPositions;
					break;
				case PawnColor.Blue:
					dice.diceButtonBlue = diceButton;
					dice.playerPanelBlue = panel;
					boosterManager.boosterPositionParentPlayerBlue = boosterPositions;
					break;
				default:
					dice.diceButtonGreen = diceButton;
					dice.playerPanelGreen = panel;
					boosterManager.boosterPositionParentPlayerGreen = boosterPositions;
					break;
			}
		}

		BoosterScript boosterPrefab = Add<BoosterScript>("Booster");
		boosterPrefab.gameObject.AddComponent<Image>();
		// The listener is the prefab's own DidPressButton, and it is added before the object is
		// handed to Engine.Prefab.
		boosterPrefab.gameObject.AddComponent<Button>().onClick.AddListener(boosterPrefab.DidPressButton);
		boosterManager.boosterPrefab = boosterPrefab;
		Engine.Prefab(boosterPrefab.gameObject);

		TimerScript timer = Add<TimerScript>("Timer", canvas);
		timer.PopupBackground = Add<Image>("Popup Background", timer.gameObject);
		// The popup background starts inactive.
		timer.PopupBackground.gameObject.SetActive(false);
		timer.TimerText = Add<Text>("Time", timer.gameObject);
		// The time text gets an AnimatedExpandingTextScript on the same object.
		timer.TimerText.gameObject.AddComponent<AnimatedExpandingTextScript>();

		WaitingForPlayersAnimatedScript waiting = Add<WaitingForPlayersAnimatedScript>("Waiting For Players", canvas);
		waiting.TextObject = waiting.gameObject.AddComponent<Text>();

		PawnPickingHelpScript pickingHelp = Add<PawnPickingHelpScript>("Pawn Picking Help", canvas);
		// The tooltip holds the close button and both arrows, while the Dismiss object holds the
		// other two buttons.
		pickingHelp.PickingHelpObject = Add("Tooltip", pickingHelp.gameObject);
		AddButton("Close Tooltip", pickingHelp.PickingHelpObject, pickingHelp.DidPressButtonCloseTooltip);
		pickingHelp.PickingHelpDontShowObject = Add("Dismiss", pickingHelp.gameObject);
		AddButton("Close", pickingHelp.PickingHelpDontShowObject, pickingHelp.DidPressButtonCloseDismiss);
		AddButton("Don't Show Again", pickingHelp.PickingHelpDontShowObject, pickingHelp.DidPressButtonDontShowDismiss);
		pickingHelp.ArrowLeftObject = Add("Arrow Left", pickingHelp.PickingHelpObject);
		pickingHelp.ArrowLeftObject.transform.localPosition = new Vector3(-40, 0, 0);
		pickingHelp.ArrowRightObject = Add("Arrow Right", pickingHelp.PickingHelpObject);
		pickingHelp.ArrowRightObject.transform.localPosition = new Vector3(40, 0, 0);
		// The whole picking help starts inactive, and LudoGameManager receives it as a plain
		// GameObject.
		pickingHelp.gameObject.SetActive(false);

		QuitPopupScript quitPopup = Add<QuitPopupScript>("Quit Popup");
		quitPopup.Message = Add<Text>("Message", quitPopup.gameObject);
		// Yes and No hold the Text labels that AddButton creates inside each button, not the
		// buttons themselves.
		quitPopup.Yes = AddButton("Quit", quitPopup.gameObject, quitPopup.DidPressQuitButton).GetComponentInChildren<Text>();
		quitPopup.No = AddButton("Cancel", quitPopup.gameObject, quitPopup.DidPressCloseButton).GetComponentInChildren<Text>();
		Engine.Prefab(quitPopup.gameObject);

		// The manager object is built last, so every reference its components take already exists.
		GameObject manager = Add("Game Manager");
		manager.AddComponent<TurnsScript>();
		manager.AddComponent<GameSceneScript>();
		AddSounds(manager);
		LudoGameManager gameManager = manager.AddComponent<LudoGameManager>();
		gameManager.Dice = dice;
		gameManager.Timer = timer;
		gameManager.BoosterManager = boosterManager;
		gameManager.WaitingForPlayers = waiting;
		// Only the picking help's GameObject is passed here, not its PawnPickingHelpScript.
		gameManager.PawnPickingHelp = pickingHelp.gameObject;
		gameManager.QuitPopupPrefab = quitPopup.gameObject;
		PositionsManagerScript positions = manager.AddComponent<PositionsManagerScript>();
		// The ring parent holds cells 0 to 27 in creation order, and each final path entry is
		// taken by its own colour's index.
		positions.CommonPath = commonPath;
		positions.RedFinalPath = finalPaths[(int)PawnColor.Red];
		positions.YellowFinalPath = finalPaths[(int)PawnColor.Yellow];
		positions.BlueFinalPath = finalPaths[(int)PawnColor.Blue];
		positions.GreenFinalPath = finalPaths[(int)PawnColor.Green];
		positions.FinishPosition = finish;
	}

	/// <summary>
	/// Returns point step of steps, evenly spaced on a circle of the given radius around the origin
	/// in the XY plane. Points start on +X and go counterclockwise; for example, step 2 of 4 at
	/// radius 4 gives (-4, 0, 0).
	/// </summary>
	private static Vector3 OnCircle(int step, int steps, float radius)
	{
		double angle = 2 * Math.PI * step / steps;
		return new Vector3((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)), 0);
	}

	/// <summary>
	/// Each cell gets a BoxCollider, a SpriteRenderer, and three empty quads named by colour under
	/// PositionIndicator2/Indicator. Its PositionScript gets the attributed pawn template.
	/// </summary>
	private static PositionScript BuildCell(string name, GameObject parent, Vector3 position, PawnScript attributedPawnPrefab)
	{
		GameObject cell = Add(name, parent);
		// This sets a world position. Add parents the cell without keeping world position, and
		// this line then places it absolutely.
		cell.transform.position = position;
		cell.AddComponent<BoxCollider>();
		cell.AddComponent<SpriteRenderer>();
		GameObject indicator = Add("Indicator", Add("PositionIndicator2", cell));
		Add("Quad Green", indicator);
		Add("Quad Cyan", indicator);
		Add("Quad Magenta", indicator);
		PositionScript positionScript = cell.AddComponent<PositionScript>();
		positionScript.PawnPrefab = attributedPawnPrefab;
		return positionScript;
	}

	/// <summary>
	/// A pawn with the children and components that PawnScript reads.
	/// </summary>
	private static PawnScript BuildPawn(string name, PawnColor color, PawnMovementColor movementColor, Vector3 position, PointsIndicatorScript pointsIndicatorPrefab)
	{
		GameObject pawnObject = Add(name);
		pawnObject.transform.position = position;
		// The model sits two levels down, PawnModelContainer then RotationContainer, and carries
		// the Animator that Pawn3DAnimationScript.Configure finds through GetComponentInChildren.
		GameObject model = Add("RotationContainer", Add("PawnModelContainer", pawnObject));
		model.AddComponent<Animator>();

		PawnScript pawn = pawnObject.AddComponent<PawnScript>();
		pawn.color = color;
		pawn.movementColor = movementColor;
		pawn.pointsIndicatorPrefab = pointsIndicatorPrefab;
		// The static renderer sits on the model object itself, while the animated one gets its own
		// child.
		pawn.StaticPawnRenderer = model.AddComponent<MeshRenderer>();
		pawn.AnimatedPawnRenderer = Add<SkinnedMeshRenderer>("Animated Model", model);
		pawn.BombRender = Add<MeshRenderer>("Bomb", pawnObject);
		pawn.StickyRenderer = Add<MeshRenderer>("Sticky", pawnObject);
		pawn.objectImage = Add<SpriteRenderer>("Image", pawnObject);
		pawn.boosterImage = Add<SpriteRenderer>("Booster Image", pawnObject);
		pawn.Indicator2Pawns = Add<SpriteRenderer>("Indicator 2 Pawns", pawnObject);
		// Both multiple-pawn indicators start disabled.
		pawn.Indicator2Pawns.enabled = false;
		pawn.Indicator3Pawns = Add<SpriteRenderer>("Indicator 3 Pawns", pawnObject);
		pawn.Indicator3Pawns.enabled = false;
		pawn.PawnIndicatorRenderer = Add<MeshRenderer>("Pawn Indicator", pawnObject);
		// PawnIndicator is the same object that carries PawnIndicatorRenderer.
		pawn.PawnIndicator = pawn.PawnIndicatorRenderer.gameObject;
		pawn.BlockedText = Add<TextMesh>("Blocked", pawnObject);

		pawnObject.AddComponent<Pawn3DAnimationScript>();
		pawnObject.AddComponent<GameObjectAnimator>();
		PawnPointsLabel pointsLabel = pawnObject.AddComponent<PawnPointsLabel>();
		pointsLabel.TextObject = Add<TextMesh>("Points", pawnObject).gameObject;
		// The points TextMesh needs a MeshRenderer on its object to be drawn.
		pointsLabel.TextObject.AddComponent<MeshRenderer>();
		AddSounds(pawnObject);
		pawnObject.AddComponent<CapsuleCollider>();
		return pawn;
	}

	/// <summary>
	/// Returns the panel's Image, which DiceScript stores per colour, while the PlayerPanelScript
	/// on the same object holds references to the panel's children.
	/// </summary>
	private static Image BuildPlayerPanel(PawnColor color, GameObject canvas)
	{
		Image panelImage = Add<Image>(color + " Player Panel", canvas);
		panelImage.gameObject.AddComponent<CanvasGroup>();
		PlayerPanelScript panel = panelImage.gameObject.AddComponent<PlayerPanelScript>();
		panel.Color = color;
		panel.LabelScore = Add<Text>("Score", panelImage.gameObject);
		panel.LabelName = Add<Text>("Name", panelImage.gameObject);
		panel.ImageDice = Add<Image>("Dice", panelImage.gameObject);
		panel.ImageDice.gameObject.AddComponent<Animator>();
		panel.ImageDice.gameObject.AddComponent<DiceAnimationScript>();
		panel.AvatarContainer = Add<Image>("Avatar Container", panelImage.gameObject);
		panel.AvatarImage = Add<Image>("Avatar", panel.AvatarContainer.gameObject);
		panel.TurnTimerImage = Add<Image>("Turn Timer", panelImage.gameObject);
		panel.DiceIndicator = Add<Image>("Dice Indicator", panelImage.gameObject);
		panel.DiceIndicator.gameObject.AddComponent<Animator>();
		// The dice indicator has an Animator of its own plus a child named DiceImage with a second
		// Animator.
		Add<Animator>("DiceImage", panel.DiceIndicator.gameObject);
		return panelImage;
	}
}
