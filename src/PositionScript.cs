/*
 * Models one board square in a Unity Ludo-style game: it holds the pawns standing on it, a
 * per-colour path index, a square attribute (dice, forward or backward teleport) and three
 * coloured move-hint quads. Awake builds the pawn list and index map, sets the tap collider and
 * finds the teleport animator and indicators, so every other member depends on it having run.
 * Moves go through AddPawn, which looks at the attributed pawn already on the square to decide
 * whether to kick other colours, apply a sticky booster or report a bomb. Taps reach game logic
 * only through the delegate set with SetTapDelegateFunction.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// With this attribute Awake also runs in the editor, so the child lookups below happen outside
/// play mode too.
/// </summary>
[ExecuteInEditMode]
public class PositionScript : MonoBehaviour {

    #region Variables
    public delegate void TapOnPositionDelegate(PositionScript position);
    /// <summary>
    /// Invoked from OnMouseDown; stays null until SetTapDelegateFunction is called, and taps are
    /// ignored until then.
    /// </summary>
    private TapOnPositionDelegate tapDelegate = null;
    public PositionAttribute attribute = PositionAttribute.None;
    public PawnScript PawnPrefab;
    public bool canHavePawnWithAttribute = false;

    public bool CanHavePawnWithAttribute {
        get { return canHavePawnWithAttribute; }
        set { canHavePawnWithAttribute = value; } 
    }
    public bool IsFinal   { get; set; } 

    public PositionAttribute Attribute {
        get { return attribute; }   
        set { attribute = value; }
    }

	/// <summary>
	/// Maps each pawn colour to this square's index along that colour's route; filled through
	/// SetPositionIndex.
	/// </summary>
	private Dictionary<PawnColor, int> positionIndex;
    /// <summary>
    /// Reported by GetPositionIndex for every colour once IsFinal is set, in place of the stored
    /// index.
    /// </summary>
    public static int FinishPositionIndex = 30;

    public List<PawnScript>    Pawns;
    private BoxCollider tapCollider;
    public int PawnCount { get { return Pawns.Count; } }

    private Animator TeleportAnimator = null;

    private GameObject GreenIndicator = null;
    private GameObject CyanIndicator = null;
    private GameObject MagentaIndicator = null;
    #endregion
    #region Awake Methods
    private void Awake()
    {
		positionIndex = new Dictionary<PawnColor, int>();

        IsFinal = false;
        Pawns = new List<PawnScript>();

        ConfigureTapCollider();

        // The animator is looked up only for squares that start as teleports, so
        // UpdateTeleportDirection depends on this square having been a teleport when Awake ran.
        if(attribute == PositionAttribute.TeleportBackward ||
               attribute == PositionAttribute.TeleportForward)
        {
            TeleportAnimator = transform.FindChild("Teleport").GetComponentInChildren<Animator>();
        }

        SetupPositionIndicators();
    }

    private void SetupPositionIndicators() 
    {
        // Looks for the first indicator wrapper that exists, trying 4, then 3, then 2. If none
        // exists, all three quads stay null and every indicator call does nothing.
        Transform indicatorWrapper = transform.FindChild("PositionIndicator4");
        if(indicatorWrapper == null) {
            indicatorWrapper = transform.FindChild("PositionIndicator3");
        }
        if(indicatorWrapper == null) {
            indicatorWrapper = transform.FindChild("PositionIndicator2");
        }
        if(indicatorWrapper != null) 
        {
            Transform indicator = indicatorWrapper.FindChild("Indicator");

            GreenIndicator = indicator.FindChild("Quad Green").gameObject;
            CyanIndicator = indicator.FindChild("Quad Cyan").gameObject;
            MagentaIndicator = indicator.FindChild("Quad Magenta").gameObject;
        }

        // Starts with no hint showing.
        HideAllIndications();
    }

    /// <summary>
    /// Unity calls this only when the collider is enabled, so taps reach the delegate only on
    /// squares with CanHavePawnWithAttribute set.
    /// </summary>
    private void OnMouseDown() 
    {
        if(tapDelegate != null) {
            tapDelegate(this);
        }
    }

    private void ConfigureTapCollider() {
        tapCollider = GetComponent<BoxCollider>();
        if(tapCollider == null) {
            Debug.LogError("Failed to get box collider for pawn.");
            return;
        }

        // The collider is enabled only when the flag is already true at Awake; changing the
        // property later does not toggle it.
        bool enabled = false;
        if(CanHavePawnWithAttribute) {
            enabled = true;
        }
        tapCollider.enabled = enabled;
    }

    public void SetTapDelegateFunction(TapOnPositionDelegate delegateFunction) {
        tapDelegate = delegateFunction;
    }
    
    public void UpdateImage() {
        // An empty path means the attribute has no sprite (for example, None), and the current
        // sprite is kept.
        string path = GetAttributeImagePath();
        if(path != string.Empty) {
            Sprite sprite = Resources.Load<Sprite>(path);
            if(sprite != null) {
                var spriteRenderer = GetComponent<SpriteRenderer>();
                if(spriteRenderer != null) {
                    // The local scale is saved before the sprite swap and written back afterwards.
                    var scale = spriteRenderer.transform.localScale;
                    spriteRenderer.sprite = sprite;
                    spriteRenderer.transform.localScale = scale;
                }
            }
            else {
                Debug.LogError("Failed loading " + path);
            }
        }
    }
    #endregion
    #region Property Methods

    public void FlipTeleportDirection() {
        PositionAttribute newAttribute = attribute;
        if(attribute == PositionAttribute.TeleportBackward) {
            newAttribute = PositionAttribute.TeleportForward;
        }
        else if(attribute == PositionAttribute.TeleportForward) {
            newAttribute = PositionAttribute.TeleportBackward;
        }

        if(newAttribute != attribute) {

            // Finds where this square falls in the game manager's list of teleport directions. The
            // loop follows teleports in order from index 0 via PositionsManagerScript and stops
            // when it reaches this square; the matching list slot is then overwritten with the
            // opposite direction.
            int foundId = -1;
            List<PositionAttribute> arr = LudoGameManager.instance.TeleportDirections;

            int itr = 0;
            for(int i=0;i<arr.Count;i++) {
                // Subtracts the current player's table position from their colour to get a base
                // colour, wrapping negative results by the number of PawnColor values. For
                // example, with four colours, colour value 1 at position 3 gives -2, which wraps
                // to 2.
                int turnColorInt = (int)TurnsScript.instance.CurrentPlayerColor - TurnsScript.instance.currentPlayerPosition;
                if(turnColorInt < 0) {
                    System.Array arrVals = System.Enum.GetValues(typeof(PawnColor));
                    turnColorInt += arrVals.Length;
                }
                PositionScript nextPos = PositionsManagerScript.instance.GetNextTeleportPosition(itr, (PawnColor)turnColorInt);
                if(nextPos == this) {
                    foundId = i;
                    break;
                }
                // The next search starts from the path index of the teleport just visited, as seen
                // by that base colour.
                itr = nextPos.GetPositionIndex((PawnColor)turnColorInt);
            }

            if(foundId > -1) {
                arr[foundId] = newAttribute;
                LudoGameManager.instance.TeleportDirections = arr;
            }
        }
    }

    public void UpdateTeleportDirection(PositionAttribute newAttribute) {
        // Non-teleport values are ignored. The animator gets 2 for backward and 1 for forward, and
        // only when the direction actually changes.
        if(newAttribute == PositionAttribute.TeleportForward || newAttribute == PositionAttribute.TeleportBackward) {
            if(newAttribute != attribute) {
                if(newAttribute == PositionAttribute.TeleportBackward) {
                   TeleportAnimator.SetInteger("TeleportDirection", 2);
                }
                else if(newAttribute == PositionAttribute.TeleportForward) {
                    TeleportAnimator.SetInteger("TeleportDirection", 1);
                }
            }
            attribute = newAttribute;
        }
    }

    /// <summary>
    /// Shows at most one hint quad. Purple maps to the magenta quad. If the requested quad is
    /// missing, whatever hint was showing stays visible.
    /// </summary>
    public void UpdatePositionIndicationWith(PawnMovementColor color) {
        switch(color) 
        {
            case PawnMovementColor.Green:
            if(GreenIndicator != null) {
                HideAllIndications();
                GreenIndicator.SetActive(true);
            }
            break;
            case PawnMovementColor.Cyan:
            if(CyanIndicator != null) {
                HideAllIndications();
                CyanIndicator.SetActive(true);
            }
            break;
            case PawnMovementColor.Purple:
            if(MagentaIndicator != null) {
                HideAllIndications();
                MagentaIndicator.SetActive(true);
            }
            break;
            case PawnMovementColor.None:
            default:
            HideAllIndications();
            break;

        }
    }

    private void HideAllIndications() 
    {
        if(GreenIndicator != null) {
            GreenIndicator.SetActive(false);
        }
        if(CyanIndicator != null) {
            CyanIndicator.SetActive(false);
        }
        if(MagentaIndicator != null) {
            MagentaIndicator.SetActive(false);
        }
    }

	public void SetPositionIndex(PawnColor color, int position) {
		positionIndex[color] = position;
	}
	
	/// <summary>
	/// Finished squares report FinishPositionIndex for every colour. Otherwise the stored index for
	/// the colour is returned, or 0 if that colour was never set.
	/// </summary>
	public int GetPositionIndex(PawnColor color) {
		int value = 0;
		if(!IsFinal) {
			if(positionIndex.ContainsKey(color)) {
				value = positionIndex[color];
			}
		}
		else {
			value = FinishPositionIndex;
		}
		
		return value;
	}

    #endregion
    #region Pawn Methods

    public PawnScript GetBomb() 
    {
        PawnScript bomb = null;

        foreach (var pawn in Pawns) {
            if(pawn.Attribute == PawnAttribute.Bomb) {
                bomb = pawn;
                break;
            }
        }

        return bomb;
    }

    /// <summary>
    /// Returns the first non-None attribute in list order, so one attributed pawn decides how the
    /// whole square behaves in AddPawn.
    /// </summary>
    public PawnAttribute GetPawnAttribute()
    {
        PawnAttribute attribute = PawnAttribute.None;
        foreach (var pawn in Pawns) {
            if (pawn.Attribute != PawnAttribute.None) {
                attribute = pawn.Attribute;
                break;
            }
        }
        return attribute;
    }

    /// <summary>
    /// Adds the pawn to current position
    /// Kicks the rest of pawn on the position from the game is different color is added
    /// </summary>
    /// <returns>The kicked pawn count.</returns>
    /// <param name="pawn">Pawn.</param>
    public int AddPawn(PawnScript pawn, out bool hasBomb, float delay=0)
    {
        int kickedPawnsCount = 0;
        hasBomb = false;
        PawnAttribute attribute = GetPawnAttribute();
        if(attribute == PawnAttribute.Bomb) {
            PawnScript bomb = GetBomb();
            if(bomb != null) {
                hasBomb = true;
            }
            else {
                Debug.LogError("Failed to get bomb object.");
            }
        }
        else if (attribute == PawnAttribute.Sticky) {
            kickedPawnsCount = ClearPawnsWithDifferentColor(pawn.Color, delay);
            Pawns.Add(pawn);
            // The sticky booster, with a value of 4, is applied only when the landing kicked
            // nobody.
            if(kickedPawnsCount == 0) {
                pawn.AddBoosterModifier(BoosterType.Sticky, 4);
            }
        }
        else if (attribute == PawnAttribute.None) {
            kickedPawnsCount = ClearPawnsWithDifferentColor(pawn.Color, delay);
            Pawns.Add(pawn);
        }
        return kickedPawnsCount;
    }
    
    /// <summary>
    /// Only plain pawns of another colour are removed; attributed pawns and same-colour pawns stay.
    /// </summary>
    private int ClearPawnsWithDifferentColor(PawnColor color, float delay=0)
    {
        int despawnedPawnCount = 0;
        
        // Targets are gathered first so that enumerating Pawns finishes before any Despawn runs.
        var pawnsToDespawn = new List<PawnScript>();
        
        foreach (var pawn in Pawns) {
            if(pawn.Color != color && pawn.Attribute == PawnAttribute.None) {
                pawnsToDespawn.Add(pawn);
            }
        }
        foreach (var pawn in pawnsToDespawn) {
            pawn.Despawn(null, delay);
        }
        
        despawnedPawnCount = pawnsToDespawn.Count;
		// Kicks are credited to the player whose turn it is, not necessarily to the owner of the
		// incoming pawn.
		PlayerObject player = PlayerObject.Players[TurnsScript.instance.CurrentTurnColor];
		player.PawnsHit += pawnsToDespawn.Count;
		
        pawnsToDespawn.Clear();
        
        return despawnedPawnCount;
    }

    public void RemovePawn(PawnScript pawn)
    {
        if(Pawns != null) {
            Pawns.Remove (pawn);
        }
    }

    public void RemoveAllAttributedPawns()
    {
        var _pawnsToRemove = new List<PawnScript>();
        // Removes and destroys every attributed pawn on the square, leaving plain pawns.
        foreach(var pawn in Pawns) {
            if(pawn.Attribute != PawnAttribute.None) {
                _pawnsToRemove.Add(pawn);
            }
        }
        foreach(var pawnToRemove in _pawnsToRemove) {
            RemovePawn(pawnToRemove);
            Destroy (pawnToRemove.gameObject);
        }
    }

    /// <summary>
    /// Entry is refused when any pawn of a different colour here has an active shield. An empty
    /// square, or a null list, allows entry.
    /// </summary>
    public bool CanAddPawn(PawnScript pawn)
    {
        bool result = true;

        if(Pawns != null) {
            foreach(var _pawn in Pawns) {
                if(_pawn.IsShieldActive && _pawn.color != pawn.color) {
                    result = false;
                    break;
                }
            }
        }

        return result;
    }
    #endregion

    #region Image Methods
    
    private string GetAttributeImagePath()
    {
        var path = string.Empty;

        var fileName = string.Empty;
        if(attribute == PositionAttribute.Dice) {
            fileName = "game_extraDice";
        }
        else if(attribute == PositionAttribute.TeleportForward) {
            fileName = "game_front";
        }
        else if(attribute == PositionAttribute.TeleportBackward) {
            fileName = "game_back";
        }
        if(fileName != string.Empty) {
            path = @"Sprites/Game/" + fileName;
        }
        return path;
    }

    #endregion
    
    #region Power Up Methods
    /// <summary>
    /// Creates an attributed pawn on this square and adds it through AddPawn, so plain pawns of
    /// other colours on the square are kicked.
    /// </summary>
    public void SpawnAttributedPawn(PawnAttribute spawnAttribute, PawnColor color=PawnColor.Red)
    {
        PawnScript pawn = Instantiate<PawnScript>(PawnPrefab);
        pawn.MakeAttributedPawn(color, transform.position, spawnAttribute);
        bool hasBomb = false;
        AddPawn(pawn, out hasBomb);
    }
    
    public void DespawnAttributedPawn(PawnAttribute spawnAttribute)
    {
        // Iterates backwards so that RemoveAt does not shift pawns that have not been checked yet.
        for(int i=Pawns.Count - 1 ;i>=0; i--) {
            var pawn = Pawns[i];
            if(pawn.Attribute == spawnAttribute) {
                pawn.Despawn();
                Pawns.RemoveAt(i);
            }
        }
    }
    #endregion

    /// <summary>
    /// Pawns are appended on arrival, so this returns the most recently added plain pawn, or null
    /// if there is none.
    /// </summary>
    public PawnScript GetLastPawnAtPosition() {
        PawnScript pawn = null;
        if(Pawns.Count > 0) {
            for(int i=Pawns.Count-1;i>=0;i--)
            {
                if(Pawns[i].Attribute == PawnAttribute.None) {
                    pawn = Pawns[i];
                    break;
                }
            }
        }

        return pawn;
    }
    public void UnstickAllPawnsAtPosition() {
        if(Pawns.Count > 0) {
            for(int i=Pawns.Count-1;i>=0;i--)
            {
                // Only plain pawns that are currently stuck get their sticky booster stopped.
                if(Pawns[i].Attribute == PawnAttribute.None && Pawns[i].IsStuck) {
                    Pawns[i].StopBoosterOnServerResponse(BoosterType.Sticky);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first plain pawn, in list order, that can be targeted. It must not already carry
    /// this booster, must not be shielded, must not be ghosted (a ghost is ignored for LongShot)
    /// and must not be on its final strip. Returns null if no pawn qualifies.
    /// </summary>
    public PawnScript GetPawnAtPositionForBooster(BoosterType booster) {
        PawnScript selectedPawn = null;

		for(int i=0;i<Pawns.Count;i++) {

			if(selectedPawn != null) {
				break;
			}

			bool shielded = false;
			bool ghosted = false;

			if(Pawns[i].IsShieldActive) {
				shielded = true;
			}
			if(Pawns[i].BoosterRemaining(BoosterType.Ghost) > 0 && booster != BoosterType.LongShot) {
				ghosted = true;
			}

			if(Pawns[i].Attribute == PawnAttribute.None && Pawns[i].BoosterRemaining(booster) == 0) {
				selectedPawn = Pawns[i];

				if(shielded || ghosted) {
					selectedPawn = null;
				}

				if(selectedPawn != null && selectedPawn.IsOnFinalStrip()) {
					selectedPawn = null;
				}
			}
		}
        
        return selectedPawn;
    }

    // helpers
    public static List<PositionScript> GetPositionsScriptChildrenOfObject(GameObject gameObj) {
        List<PositionScript> arr = new List<PositionScript>();
        // Includes any PositionScript on gameObj itself as well as on its descendants.
        PositionScript[] posArr = gameObj.GetComponentsInChildren<PositionScript>();
        arr.AddRange(posArr);
        return arr;
    }

    public static List<GameObject> GetGameobjectListFromPositionList(List<PositionScript> positions)  {
        List<GameObject> arr = new List<GameObject>();
        foreach(var pos in positions) {
            arr.Add (pos.gameObject);
        }
        return arr;
    }
}
