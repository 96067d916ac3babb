using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
/// Class responsible with controlling the Game State Scene.
/// Shows the player what they won or lost, also shows them
/// what other players won or lost.
/// </summary>
public class GameOverSceneScript : MonoBehaviour
{
	/// <summary>
	/// The label for the current player's title.
	/// </summary>
	public Image PlayerScoreTitle;

	/// <summary>
	/// The label for the player's final in-game score.
	/// </summary>
	[Tooltip("Current player final score")]
	public Text FinalScore;
	
	/// <summary>
	/// The label for the player's enemy pawns hit.
	/// </summary>
	[Tooltip("Current player enemy pawns hit")]
	public Text EnemyPawnsHit;

	/// <summary>
	/// The label for the player with the most pawn hits.
	/// </summary>
	[Tooltip("The name Of player with the most pawn hits.")]
	public Text TopEnemyPawnsHitPlayerName;

	/// <summary>
	/// The label for the top player's pawn hits.
	/// </summary>
	[Tooltip("The number of pawn hits of the top enemy pawn hits player.")]
	public Text TopEnemyPawnsHitPlayerValue;

	/// <summary>
	/// The label for the player with the most points gained.
	/// </summary>
	[Tooltip("The name of player with the most points gained.")]
	public Text TopPointsGainedPlayerName;
	
	/// <summary>
	/// The label for the top player's gained points.
	/// </summary>
	[Tooltip("The number of gained points of the top gained points player.")]
	public Text TopPointsGainedPlayerValue;
	
	/// <summary>
	/// The label for the player with the most points lost.
	/// </summary>
	[Tooltip("The name of player with the most points lost.")]
	public Text TopPointsLostPlayerName;
	
	/// <summary>
	/// The label for the top player's lost points.
	/// </summary>
	[Tooltip("The number of lost points of the top lost points player.")]
	public Text TopPointsLostPlayerValue;
	
	/// <summary>
	/// The title shown when the current player won.
	/// </summary>
	[Tooltip("The title image to display when the current user has WON the game.")]
	public GameObject YouWonImage;
	
	/// <summary>
	/// The title shown when another player won.
	/// </summary>
	[Tooltip("The title image to display when the current user has LOST the game.")]
	public Image IsTheWinnerImage;
	
	/// <summary>
	/// The label showing the winner's name.
	/// </summary>
	[Tooltip("The name of the player who won (in case they are NOT the current player).")]
	public Text winnerName;
	
	
	/// <summary>
	/// The background image behind red player's score.
	/// </summary>
	public Image redPlayerHolder;
	
	/// <summary>
	/// The avatar shown for red player.
	/// </summary>
	public Image redPlayerAvatar;
	
	/// <summary>
	/// The label showing red player's name.
	/// </summary>
	public Text redPlayerName;
	
	/// <summary>
	/// The label showing red player's score.
	/// </summary>
	public Text redPlayerScore;
	
	
	/// <summary>
	/// The background image behind blue player's score.
	/// </summary>
	public Image bluePlayerHolder;
	
	/// <summary>
	/// The avatar shown for blue player.
	/// </summary>
	public Image bluePlayerAvatar;
	
	/// <summary>
	/// The label showing blue player's name.
	/// </summary>
	public Text bluePlayerName;
	
	/// <summary>
	/// The label showing blue player's score.
	/// </summary>
	public Text bluePlayerScore;
	
	
	/// <summary>
	/// The background image behind green player's score.
	/// </summary>
	public Image greenPlayerHolder;
	
	/// <summary>
	/// The avatar shown for green player.
	/// </summary>
	public Image greenPlayerAvatar;
	
	/// <summary>
	/// The label showing green player's name.
	/// </summary>
	public Text greenPlayerName;
	
	/// <summary>
	/// The label showing green player's score.
	/// </summary>
	public Text greenPlayerScore;
	
	
	/// <summary>
	/// The background image behind yellow player's score.
	/// </summary>
	public Image yellowPlayerHolder;
	
	/// <summary>
	/// The avatar shown for yellow player.
	/// </summary>
	public Image yellowPlayerAvatar;
	
	/// <summary>
	/// The label showing yellow player's name.
	/// </summary>
	public Text yellowPlayerName;
	
	/// <summary>
	/// The label showing yellow player's score.
	/// </summary>
	public Text yellowPlayerScore;
	
	/// <summary>
	/// The positions for the player holders based on final score.
	/// </summary>
	public RectTransform[] rankPlacePosition;
	
	
	/// <summary>
	/// The label for player boosters (If any).
	/// </summary>
	public Image boostersUsedTitle;
	
	/// <summary>
	/// The slots of the boosters.
	/// </summary>
	public Image[] usedBoosters;
	
	/// <summary>
	/// Sound source object for label rearranging sounds.
	/// </summary>
	[Tooltip("Sound source object for label rearranging sounds.")]
	public Image GenericSoundSourceObject;
	
	/// <summary>
	/// Flag keeping track of whether the game over scores have started to be displayed.
	/// </summary>
	private bool arrangingStarted = false;
	
	
	/// <summary>
	/// The next button holder.
	/// </summary>
	public GameObject NextButtonHolder;
	
	/// <summary>
	/// The score displaying delay.
	/// </summary>
	public float delay = 2f;
	
	/// <summary>
	/// The rearranging speed.
	/// </summary>
	public float speed = 0.1f;
	
	/// <summary>
	/// Seconds that have elapsed since the screen has appeared.
	/// </summary>
	private float timeSinceScreenAppearance;
	
	
	/// <summary>
	/// Filled lazily by InitImageNames; maps each booster type to the name of its sprite in the
	/// booster icon resources.
	/// </summary>
	Dictionary<BoosterType, string> imageNames;
	
	/// <summary>
	/// One entry per player, ranked by points with the highest first. Update reads it once the
	/// delay has passed, so ProcessGameOver must have filled it by then.
	/// </summary>
	List<GameOverPlayerModel> playerPositions;
	
	
	ScreenFadeInOut sceneFadeInOut;
	
	
	/// <summary>
	/// Records which holders have already played their positioned sound, because Update keeps
	/// calling PlayPositionedSound every frame once a holder is in place.
	/// </summary>
	private HashSet<Image> playedPositionedSounds = new HashSet<Image>();
	
	SoundScript SoundManager;

	/// <summary>
	/// Called on the first frame of the instantiated class.
	/// </summary>
	void Start()
	{
		timeSinceScreenAppearance = 0.0f;
		
		// Requires an object tagged "Loading" that carries a ScreenFadeInOut; OnNextButtonPressed
		// uses it to fade out.
		sceneFadeInOut = GameObject.FindGameObjectWithTag("Loading").GetComponent<ScreenFadeInOut>();
        MusicScript.StartMusic();
        // Kept hidden until Update shows it one second after the score delay.
        NextButtonHolder.SetActive(false);
	}
	
	/// <summary>
	/// Inits the image names.
	/// </summary>
	private void InitImageNames()
	{
		// The table is built only once, and later calls reuse it.
		if(imageNames == null)
		{
			imageNames = new Dictionary<BoosterType, string>();
			
			imageNames[BoosterType.Bomb] = "bomb";
			imageNames[BoosterType.Ghost] = "ghost";
			// The values are sprite names, not enum names. Renaming a sprite makes
			// GetSpriteForBoosterType return null for that booster.
			imageNames[BoosterType.LongShot] = "sniper";
			imageNames[BoosterType.LuckyShot] = "dice";
			imageNames[BoosterType.Shield] = "shield";
			imageNames[BoosterType.ExtraMinute] = "time";
			imageNames[BoosterType.Sticky] = "sticky";
		}
	}
	
	/// <summary>
	/// Plays the game over score sounds after a delay (so that the scores can be shown properly).
	/// </summary>
	/// <returns>Coroutine's IEnumerator.</returns>
	IEnumerator PlayGameOverSoundsDelayed()
	{
		// The win or lose sound is picked from YouWonImage.activeSelf, which ProcessGameOver sets
		// before it starts this coroutine.
		yield return new WaitForSeconds(0.1f);
		
		SoundManager = GetComponent<SoundScript>();
		
		if(SoundManager != null)
		{
			SoundManager.PlaySoundGameOverTitleAppear();
		}
		
		SoundScript ScoreSoundSource = FinalScore.GetComponent<SoundScript>();
		
		if(ScoreSoundSource != null)
		{
			// A tie for first is settled in favour of the current player before this point, so a
			// tie plays the win sound.
			if(YouWonImage.activeSelf)
			{
				ScoreSoundSource.PlaySoundGameOverWin();
			}
			else
			{
				ScoreSoundSource.PlaySoundGameOverLose();
			}
		}
		
		SoundScript ScoreAppearanceSource = GenericSoundSourceObject.GetComponent<SoundScript>();
		
		if(ScoreAppearanceSource != null)
		{
			ScoreAppearanceSource.PlaySoundPlayerScoresAppear();
		}
	}
	
	/// <summary>
	/// Plays the booster sound delayed.
	/// </summary>
	/// <returns>Coroutine's IEnumerator.</returns>
	IEnumerator PlayBoosterSoundDelayed()
	{
		// Same 0.3 s wait as the scores sound; both are started together from DisplayPlayerScores.
		yield return new WaitForSeconds(0.3f);
		
		SoundScript soundSource = boostersUsedTitle.GetComponent<SoundScript>();
		
		if(soundSource != null)
		{
			soundSource.PlaySoundBoostersUsed();
		}
	}
	
	/// <summary>
	/// Plays the scores sound delayed.
	/// </summary>
	/// <returns>Coroutine's IEnumerator.</returns>
	IEnumerator PlayScoresSoundDelayed()
	{
		yield return new WaitForSeconds(0.3f);
		
		SoundScript curSource = PlayerScoreTitle.GetComponent<SoundScript>();
		
		if(curSource != null)
		{
			curSource.PlaySoundPlayerScoresAppear();
		}
	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update()
	{
		// Keep track of the screen displayment.
		timeSinceScreenAppearance += Time.deltaTime;
		
		// If more than the delay has elapsed, display the player scores.
		if(timeSinceScreenAppearance > delay)
		{
			// The Next button appears one second after the scores start moving; with delay = 2
			// that is 3 s after the screen appears.
			if(timeSinceScreenAppearance > delay + 1f)
			{
				NextButtonHolder.SetActive(true);
			}
			
			// Makes the aligning sound play once, not every frame.
			if(!arrangingStarted)
			{
				arrangingStarted = true;
				SoundScript curSource = GenericSoundSourceObject.GetComponent<SoundScript>();
				
				if(curSource != null)
				{
					curSource.PlaySoundsRatingAligning();
				}
			}
			
			// Index i is the rank, so rankPlacePosition needs at least as many slots as there are
			// players.
			for(int i = 0; i < playerPositions.Count; i++)
			{
				GameOverPlayerModel curModel = playerPositions[i];
				PlayerObject player = PlayerObject.GetPlayerObjectForServerPosition(curModel.Position);
				
				RectTransform curRect = GetPlayerHolderPosition(player.PlayerColor);
				
				// Get the diff.
				float distance = Mathf.Abs(rankPlacePosition[i].localPosition.y - curRect.localPosition.y);
				// Lerp by speed * deltaTime closes only a fraction of the gap each frame; with
				// speed 0.1 at 60 fps that is about 0.17% of the gap. The holder never lands
				// exactly, so being within 1 unit counts as arrived.
				if(distance > 1)
				{
					// Only y and z come from the rank slot; the holder keeps its own x.
					Vector3 newPos = new Vector3(curRect.localPosition.x, rankPlacePosition[i].localPosition.y, rankPlacePosition[i].localPosition.z);
					// Move one closer to new position.
					curRect.localPosition = Vector3.Lerp(curRect.localPosition, newPos, speed * Time.deltaTime);
				}
				else
				{	
					// Keeps being called every frame once in place; playedPositionedSounds limits
					// it to one sound per holder.
					PlayPositionedSound(i);
				}
			}
		}
	}
	
	/// <summary>
	/// Plays the "positioned" sound for the holder at this rank, at most once per holder.
	/// </summary>
	private void PlayPositionedSound(int playerIndex)
	{
		GameOverPlayerModel curModel = playerPositions[playerIndex];
		PlayerObject player = PlayerObject.GetPlayerObjectForServerPosition(curModel.Position);
		
		Image curPlayerHolder = GetPlayerHolder(player.PlayerColor);
		
		if(!playedPositionedSounds.Contains(curPlayerHolder))
		{
			playedPositionedSounds.Add(curPlayerHolder);
			
			SoundScript curSource = curPlayerHolder.GetComponent<SoundScript>();
			
			if(curSource != null)
			{
				curSource.PlaySoundRatingPositioned();
			}
		}
	}
	
	/// <summary>
	/// Processes the game over response coming from the server.
	/// </summary>
	/// <param name="paramObj">Parameter object.</param>
	public void ProcessGameOver(SFSObject paramObj)
	{
		GameOverResponseModel model = new GameOverResponseModel(paramObj);
		
		// Fills every label and returns models in PlayerObject.Players order, not in rank order.
		playerPositions = DisplayPlayerScores(model);
		
		// Ranking must happen before the winner check below, which reads index 0.
		SortPlayerPositions();
		
		// Find current player ID.
		int currentPlayerID = PlayerProfileScript.instance.CurrentServerPlayerPosition;
		
		// Find player's score from final response.
		GameOverPlayerModel currentPlayerModel = GameOverResponseModel.GetPlayerModelForNumber(currentPlayerID, model);
		
		// On a tie for the top score, the current player is moved to index 0 so they are shown as
		// the winner. The loop assumes playerPositions has as many entries as model.Players.
		if(playerPositions[0].Points == currentPlayerModel.Points)
		{
			// Current player has the most points. (Won).
			for(int i = 0; i < model.Players.Length; i++)
			{
				if(playerPositions[i].Position == currentPlayerModel.Position)
				{
					GameOverPlayerModel swapModel = playerPositions[0];
					
					playerPositions[0] = playerPositions[i];
					playerPositions[i] = swapModel;
				}
			}
		}
		
		// If won, it will be at first index (because we sorted the array).
		if(playerPositions[0].Position == currentPlayerModel.Position)
		{
			// Show You Won.
			YouWonImage.SetActive(true);
			IsTheWinnerImage.gameObject.SetActive(false);
		}
		else
		{
			YouWonImage.SetActive(false);
			IsTheWinnerImage.gameObject.SetActive(true);
			winnerName.text = playerPositions[0].Name;
		}
		
		// Started after the titles are set, since the coroutine reads YouWonImage to choose its
		// sound.
		StartCoroutine(PlayGameOverSoundsDelayed());
	}

	/// <summary>
	/// Action performed when the next button is pressed.
	/// </summary>
	public void OnNextButtonPressed()
	{
		// The fade starts now; the scene load waits one second in the coroutine so the fade can
		// play.
		sceneFadeInOut.EndScene(false);
		
		StartCoroutine(ContinueToWheelOfFortuneScreen());
	}
	
	/// <summary>
	/// Waits a while before proceeding to the Wheel Of Fortune scene.
	/// </summary>
	/// <returns>Coroutine's IEnumerator.</returns>
	IEnumerator ContinueToWheelOfFortuneScreen()
	{
		yield return new WaitForSeconds(1f);
		
		// The scene name must match a scene included in the build.
		AsyncOperation async = SceneManager.LoadSceneAsync("WheelOfFortuneScene");
		yield return async;	
	}
	
	/// <summary>
	/// Display each player's score.
	/// </summary>
	private List<GameOverPlayerModel> DisplayPlayerScores(GameOverResponseModel gameOverModel)
	{
		List<GameOverPlayerModel> models = new List<GameOverPlayerModel>();
		// Find current player ID.
		int currentPlayerID = PlayerProfileScript.instance.CurrentServerPlayerPosition;
		
		// Find player's score from final response.
		GameOverPlayerModel currentPlayerModel = GameOverResponseModel.GetPlayerModelForNumber(currentPlayerID, gameOverModel);
		
		// Display score for current player.
		FinalScore.text = currentPlayerModel.Points.ToString();
		
		// Display enemy pawns hit for current player.
		EnemyPawnsHit.text = currentPlayerModel.PawnsKilled.ToString();
		
		bool hasValidBoosters = false;
		
		foreach (KeyValuePair<PawnColor, PlayerObject> playerPair in PlayerObject.Players)
		{
			PlayerObject player = playerPair.Value;
			// Response models are matched to local players by server position.
			GameOverPlayerModel playerModel = GameOverResponseModel.GetPlayerModelForNumber(player.ServerPlayerPosition, gameOverModel);
			models.Add(playerModel);
			
			if(player.PlayerColor == PawnColor.Red)
			{
				redPlayerName.text = playerModel.Name;
				redPlayerScore.text = playerModel.Points.ToString();
				redPlayerAvatar.sprite = player.PlayerAvatar;
				redPlayerHolder.gameObject.SetActive(true);
			}
			else if(player.PlayerColor == PawnColor.Blue)
			{
				bluePlayerName.text = playerModel.Name;
				bluePlayerScore.text = playerModel.Points.ToString();
				bluePlayerAvatar.sprite = player.PlayerAvatar;
				bluePlayerHolder.gameObject.SetActive(true);
			}
			else if(player.PlayerColor == PawnColor.Green)
			{
				greenPlayerName.text = playerModel.Name;
				greenPlayerScore.text = playerModel.Points.ToString();
				greenPlayerAvatar.sprite = player.PlayerAvatar;
				greenPlayerHolder.gameObject.SetActive(true);
			}
			else if(player.PlayerColor == PawnColor.Yellow)
			{
				yellowPlayerName.text = playerModel.Name;
				yellowPlayerScore.text = playerModel.Points.ToString();
				yellowPlayerAvatar.sprite = player.PlayerAvatar;
				yellowPlayerHolder.gameObject.SetActive(true);
			}
			
			// Display most pawns hit.
			if(playerModel.PawnsKilled > int.Parse(TopEnemyPawnsHitPlayerValue.text))
			{
				TopEnemyPawnsHitPlayerValue.text = playerModel.PawnsKilled.ToString();
				TopEnemyPawnsHitPlayerName.text = playerModel.Name;
			}
			
			// Adds back the points lost; for example, 120 points with 30 lost gives 150.
			int initialScore = playerModel.Points + playerModel.PointsLost;
			if(initialScore > int.Parse(TopPointsGainedPlayerValue.text))
			{
				TopPointsGainedPlayerValue.text = initialScore.ToString();
				TopPointsGainedPlayerName.text = playerModel.Name;
			}
			
			if(player.PointsLost > int.Parse(TopPointsLostPlayerValue.text))
			{
				TopPointsLostPlayerValue.text = player.PointsLost.ToString();
				TopPointsLostPlayerName.text = playerModel.Name;
			}
			
			// Show booster(if any).
			if(currentPlayerModel.UsedBoosters.Length > 0)
			{
				hasValidBoosters = true;
				
				for(int i = 0; i < currentPlayerModel.UsedBoosters.Length; i++)
				{
					usedBoosters[i].sprite = GetSpriteForBoosterType(currentPlayerModel.UsedBoosters[i]);
					usedBoosters[i].enabled = true;
				}
			}
		}
		
		StartCoroutine(PlayScoresSoundDelayed());
		
		// The booster sound plays only when the current player used at least one booster.
		if(hasValidBoosters)
		{
			StartCoroutine(PlayBoosterSoundDelayed());
		}
		
		return models;
	}
	
	/// <summary>
	/// Reorders the player positions based on score.
	/// </summary>
	private void SortPlayerPositions()
	{
		// Exchange sort, highest points first, swapping only when strictly lower. For example,
		// [10, 30, 20] becomes [30, 10, 20] and then [30, 20, 10].
		for(int i = 0; i < playerPositions.Count - 1; i++)
		{
			for(int j = i + 1; j < playerPositions.Count; j++)
			{
				if(playerPositions[i].Points < playerPositions[j].Points)
				{
					GameOverPlayerModel tempModel = playerPositions[i];
					playerPositions[i] = playerPositions[j];
					playerPositions[j] = tempModel;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns null for any colour other than the four shown.
	/// </summary>
	private Image GetPlayerHolder(PawnColor playerColor)
	{
		Image holder = null;
		
		if(playerColor == PawnColor.Red)
		{
			holder = redPlayerHolder;
		}
		else if(playerColor == PawnColor.Blue)
		{
			holder = bluePlayerHolder;
		}
		else if(playerColor == PawnColor.Green)
		{
			holder = greenPlayerHolder;
		}
		else if(playerColor == PawnColor.Yellow)
		{
			holder = yellowPlayerHolder;
		}
		
		return holder;
	}
	
	/// <summary>
	/// Dereferences the holder, so the colour must be one of the four with a holder.
	/// </summary>
	private RectTransform GetPlayerHolderPosition(PawnColor playerColor)
	{
		Image holder = GetPlayerHolder(playerColor);
		
		return holder.rectTransform;
	}
	
	/// <summary>
	/// Gets the sprite for booster type.
	/// </summary>
	/// <returns>Sprite that maps to the booster type.</returns>
	private Sprite GetSpriteForBoosterType(BoosterType boosterType)
	{
		Sprite boosterSprite = null;
		
		// Prepare path names.
		InitImageNames();
		
		// The dictionary indexer throws for a booster type that is not in the table.
		string curImageName = imageNames[boosterType];
		
		// Loads every sprite under a Resources folder path on each call and then matches by name.
		Sprite[] boosterImages = Resources.LoadAll<Sprite>("Sprites/Boosters/Booster Icons");
		
		if(boosterImages != null)
		{
			foreach(Sprite image in boosterImages) 
			{ 
				if(image.name == curImageName)
				{
					boosterSprite = image;
					break;
				}
			}
		}
		else
		{
			Debug.LogError("Failed loading images at path Sprites/Boosters/Booster Icons");
		}
		
		// Null when no sprite has the expected name.
		return boosterSprite;
	}
}
