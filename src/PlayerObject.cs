/*
 * Wraps one player: its three pawns found in the scene, its score counters, its avatar and its
 * on-screen panel. A static dictionary keyed by pawn color holds every player, and the static
 * helpers look a color up there before calling the matching instance method. The constructor wires
 * each pawn of the player's color to the tap and animation callbacks and to AddToPoints. Dice
 * calls go to the panel, and the pawn queries filter the stored pawn list by position, stuck state
 * or attribute.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerObject
{
    public Sprite PlayerAvatar;

    public PlayerObject(PawnColor color, int serverPosition, PawnScript.TapOnPawnDelegate pawnTapDelegate, PlayerPanelScript playerPanelObject, ServerPlayerModel model, PawnScript.AnimationFinishedDelegate animationFinishedDelegate)
    {
        PlayerColor = color;
		PlayerAvatar = Resources.Load<Sprite> ("Sprites/Avatars/avatar");

		pawns = new List<PawnScript>();
        BoostersUsed = new List<BoosterType>();
        // Assigned before the avatar download starts, because the request is built from
        // PlayerModel.PlayerId.
        PlayerModel = model;
        ServerPlayerPosition = serverPosition;

        // The coroutine runs synchronously only up to its first yield, and playerPanel is read
        // only after that yield, so it is already assigned by the time it is used.
        DownloadPlayerAvatar();

        PawnScript[] allPawnObjects = UnityEngine.Object.FindObjectsOfType<PawnScript>();
        PawnScript fastPawn = null;
        PawnScript slowPawn = null;
        PawnScript superPawn = null;
        foreach (PawnScript pawn in allPawnObjects)
        {
            if (pawn.color == color)
            {
                if (pawn.movementColor == PawnMovementColor.Green)
                {
                    fastPawn = pawn;
                }
                else if (pawn.movementColor == PawnMovementColor.Cyan)
                {
                    slowPawn = pawn;
                }
                else if (pawn.movementColor == PawnMovementColor.Purple)
                {
                    superPawn = pawn;
                }

                // Every pawn of this color is configured, even one whose movement color is none of
                // the three picked below.
                pawn.ConfigureInitialValues(pawnTapDelegate, AddToPoints, animationFinishedDelegate);
            }
        }

		// Order is super, slow, fast; a movement color with no pawn in the scene adds null at that
		// slot. PlayDiceSound relies on slot 0.
		pawns.Add(superPawn);
		pawns.Add(slowPawn);
		pawns.Add(fastPawn);

        this.playerPanel = playerPanelObject;
        this.playerPanel.SetName(model.Nickname);
        this.Points = 0;
    }

    /// <summary>
    /// The key is the PAWN COLOR (not the dice value, e.g., PawnColor.Blue) and the Value is the player object with all its pawns
    /// </summary>
    public static Dictionary<PawnColor, PlayerObject> Players { get; set; }

    public PawnColor PlayerColor
    {
        get;
        set;
    }

    public ServerPlayerModel PlayerModel
    {
        get;
        set;
    }

    public int Points
    {
        get;
        set;
    }

    public int PointsGained
    {
        get;
        set;
    }

    public int PointsLost
    {
        get;
        set;
    }

    public int PawnsHit
    {
        get;
        set;
    }

    public int ServerPlayerPosition
    {
        get;
        set;
    }

    public List<BoosterType> BoostersUsed
    {
        get;
        set;
    }

    private List<PawnScript> pawns;
    private void DidFinishPawnAnimations()
    {

    }



    private PlayerPanelScript playerPanel;

    public void StartRollingDice()
    {
        playerPanel.StartAnimatingDice();
    }

	public void SetDiceValue(int value) {
        playerPanel.SetDiceValue(value);

        this.PlayDiceSound();
    }

    private void PlayDiceSound()
    {
        if (pawns.Count > 0)
        {
            PawnScript aPawn = pawns[0];
            SoundScript aSoundScript = aPawn.GetComponent<SoundScript>();
            if (aSoundScript != null)
            {
                aSoundScript.PlaySoundDice();
            }
        }
    }
    
    public static void ShowCurrentTurnDice(PawnColor currentTurnColor)
    {
        // Hides every panel's dice first so exactly one panel shows it; the indexer below throws
        // if the color has no player.
        foreach (PlayerObject playerObject in PlayerObject.Players.Values)
        {
            playerObject.playerPanel.HideDice();
        }

        PlayerObject currentPlayerObject = PlayerObject.Players[currentTurnColor];
        currentPlayerObject.playerPanel.ShowDice();
    }

    public void SetPawnInteractionStatus(bool status)
    {
        foreach (PawnScript pawn in this.pawns)
        {
            CapsuleCollider collider = pawn.GetComponent<CapsuleCollider>();
            // Disabling the collider stops the pawn from receiving taps.
            collider.enabled = status;
        }
    }

    public void TurnUpdateBoosterDuration()
    {
        foreach (PawnScript pawn in this.pawns)
        {
            pawn.TurnUpdateBoosterDuration();
        }
    }

    /// <summary>
    /// Returns an empty list when the color has no player, unlike the lookups that index Players
    /// directly.
    /// </summary>
    public static List<PawnScript> GetPawnsOnBoard(PawnColor color, bool checkStuck)
    {
        List<PawnScript> pawns = new List<PawnScript>();

        if (PlayerObject.Players.ContainsKey(color) == true)
        {
            pawns = PlayerObject.Players[color].GetPawnsOnBoard(checkStuck);
        }

        return pawns;
    }

    public static List<PawnScript> GetAllPawns(PawnColor color)
    {
        List<PawnScript> pawns = new List<PawnScript>();

        if (PlayerObject.Players.ContainsKey(color) == true)
        {
            pawns = PlayerObject.Players[color].GetAllPawns();
        }

        return pawns;
    }

    public List<PawnScript> GetAllPawns()
    {
        List<PawnScript> outPawns = new List<PawnScript>();

        foreach (PawnScript pawn in this.pawns)
        {
            // Keeps only pawns of this player's color whose attribute is None.
            if (pawn.color == this.PlayerColor && pawn.Attribute == PawnAttribute.None)
            {
                outPawns.Add(pawn);
            }
        }

        return outPawns;
    }

    public List<PawnScript> GetPawnsOnBoard(bool checkStuck)
    {
        List<PawnScript> outPawns = new List<PawnScript>();

        foreach (PawnScript pawn in this.pawns)
        {
            if (pawn.PositionIndex != PawnScript.HomePositionIndex && pawn.PositionIndex != PositionScript.FinishPositionIndex)
            {
                // Equivalent to "not checking, or not stuck": with checkStuck true, stuck pawns
                // are dropped; otherwise every pawn off home and finish counts.
                if ((checkStuck == true && pawn.IsStuck == false) || checkStuck == false) 
                {
                    outPawns.Add(pawn);
                }
            }
        }

        return outPawns;
    }

    public static List<PawnScript> GetPawnsHome(PawnColor color)
    {
        List<PawnScript> pawns = new List<PawnScript>();

        if (PlayerObject.Players.ContainsKey(color) == true)
        {
            pawns = PlayerObject.Players[color].GetPawnsHome();
        }

        return pawns;
    }


    public List<PawnScript> GetPawnsHome()
    {
        List<PawnScript> outPawns = new List<PawnScript>();

        foreach (PawnScript pawn in this.pawns)
        {
            if (pawn.PositionIndex == PawnScript.HomePositionIndex)
            {
                outPawns.Add(pawn);
            }
        }

        return outPawns;
    }

    public List<PawnScript> GetPawnsAtPositionIndex(int index)
    {
        List<PawnScript> outPawns = new List<PawnScript>();

        foreach (PawnScript pawn in this.pawns)
        {
            if (pawn.PositionIndex == index)
            {
                outPawns.Add(pawn);
            }
        }

        return outPawns;
    }

    public PawnScript GetPawnWithNumber(int pawnNumber)
    {
        PawnScript returnPawn = null;

        foreach (PawnScript pawn in this.pawns)
        {
            // Pawn numbers are one-based over the movement color's underlying enum value.
            if (pawnNumber == ((int)pawn.movementColor)+1)
            {
                returnPawn = pawn;
                break;
            }
        }

        return returnPawn;
    }

    private void AnimateClapping(List<PawnScript> clappingPawns)
    {
        foreach (PawnScript pawn in clappingPawns)
        {
            pawn.RunClappingAnimation();
        }
    }

    private PawnScript GetFirstWaitingPawn()
    {
        PawnScript outPawn = null;

        foreach (PawnScript pawn in this.pawns)
        {
            if (pawn.PositionIndex == PawnScript.HomePositionIndex)
            {
                outPawn = pawn;
            }
        }

        return outPawn;
    }

    public static PawnScript GetFirstWaitingPawnForPlayer(PawnColor color)
    {
        return PlayerObject.Players[color].GetFirstWaitingPawn();
    }

    /// <summary>
    /// Points never go below zero, while gains and losses are tallied separately as positive
    /// totals. Example: Points 5 and value -8 gives Points 0 and adds 8 to PointsLost. A value of 0
    /// takes the gain branch and changes nothing. The panel and ranking are not refreshed here;
    /// SetPoints does that.
    /// </summary>
    public void AddToPoints(int value)
    {
        this.Points += value;
        if (this.Points < 0) {
            this.Points = 0;
        }

        if (value >= 0)
        {
            this.PointsGained += value;
            if (this.PointsGained < 0)
            {
                this.PointsGained = 0;
            }
        }
        else
        {
            this.PointsLost -= value;
            if (this.PointsLost < 0)
            {
                this.PointsLost = 0;
            }
        }

    }

    public void HidePanelDiceIndicator()
    {
        this.playerPanel.HideDiceIndicator();
    }

    /// <summary>
    /// Pushes the new total to the panel and to the ranking entry for this color, then re-sorts the
    /// ranking; throws if the ranking has no entry for this color.
    /// </summary>
    public void SetPoints(int value)
    {
        this.Points = value;
        this.playerPanel.SetPoints(Points);

        // Update ranking score
        LudoGameManager.instance.ranking[this.PlayerColor].SetPoints(this.Points);
        LudoGameManager.instance.UpdateRanking();
    }

    public void StopExtraDiceAnimations()
    {
        foreach (PawnScript pawn in this.pawns)
        {
            pawn.StopExtraDiceAnimation();
        }
    }

    public static void StopRunningAnimations()
    {
        if (PlayerObject.Players != null)
        {
            foreach (PawnColor playerColor in PlayerObject.Players.Keys)
            {
                PlayerObject aPlayerObject = PlayerObject.Players[playerColor];
                aPlayerObject.StopExtraDiceAnimations();
            }
        }
    }

    public void DownloadPlayerAvatar()
    {
        // Started on the game manager because this class is not a MonoBehaviour and cannot run
        // coroutines itself.
        LudoGameManager.instance.StartCoroutine(GetPicture());
    }

    private IEnumerator<WWW> GetPicture()
    {
        Texture2D texture = new Texture2D(PlayerProfileScript.AvatarSideSize, PlayerProfileScript.AvatarSideSize);

        string avatarPath = String.Format("https://graph.facebook.com/{0}/picture?width={1}&height={2}", PlayerModel.PlayerId, PlayerProfileScript.AvatarSideSize, PlayerProfileScript.AvatarSideSize);
        WWW www = new WWW(avatarPath);
        // Suspends until the request completes; on an error the avatar loaded in the constructor
        // is kept.
        yield return www;

        if (www.error == null)
        {
            www.LoadImageIntoTexture(texture);

            // Falls back to the bundled avatar for player id 0, or when no user id is set and this
            // is the local player's color.
            if (texture == null || PlayerModel.PlayerId == 0 || (FB.UserId.Length <= 0 && PlayerProfileScript.instance.DefaultColor == this.PlayerColor))
            {
                PlayerAvatar = Resources.Load<Sprite>("Sprites/Avatars/avatar");
            }
            else if (texture.width >= PlayerProfileScript.AvatarSpriteSize && texture.height >= PlayerProfileScript.AvatarSpriteSize)
            {
                // Cuts a square of AvatarSpriteSize from the texture's bottom-left corner; a
                // smaller texture leaves the current avatar unchanged.
                PlayerAvatar = Sprite.Create(texture, new Rect(0, 0, PlayerProfileScript.AvatarSpriteSize, PlayerProfileScript.AvatarSpriteSize), new Vector2());
            }
        }

        if (PlayerAvatar != null && LudoGameManager.instance.ranking.ContainsKey(this.PlayerColor))
        {
            this.playerPanel.SetAvatar(PlayerAvatar);
        }
    }

    /// <summary>
    /// Returns null when no player has the given server position.
    /// </summary>
    public static PlayerObject GetPlayerObjectForServerPosition(int serverPosition)
    {
        PlayerObject retPlayerObject = null;

        foreach (PlayerObject aPlayerObject in PlayerObject.Players.Values)
        {
            if (aPlayerObject.ServerPlayerPosition == serverPosition)
            {
                retPlayerObject = aPlayerObject;
                break;
            }
        }

        return retPlayerObject;
    }

    public void MarkBlockedPawns(int diceAmount)
    {
        foreach (PawnScript pawn in this.pawns)
        {
            bool isBlocked = false;

            // Only the current turn's pawns can be marked; every other player's markers are
            // cleared.
            if (this.PlayerColor == TurnsScript.instance.CurrentTurnColor)
            {
                // A pawn at home is blocked only on a 6 it cannot use to spawn; on other rolls it
                // is not marked.
                if (pawn.IsHome() == true && diceAmount == 6 && pawn.CanSpawn() == false)
                {
                    isBlocked = true;
                }
                else if (pawn.IsHome() == false && pawn.CanMove(diceAmount) == false)
                {
                    isBlocked = true;
                }
            }

            pawn.BlockedText.gameObject.SetActive(isBlocked);
        }
    }

    public static void MarkBlockedPawnsForAllPlayers(int diceAmount)
    {
        foreach(PlayerObject aPlayerObject in PlayerObject.Players.Values)
        {
            aPlayerObject.MarkBlockedPawns(diceAmount);
        }
    }
}
