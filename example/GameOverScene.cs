using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Game Over scene: the player's score and title, each player's holder moving to its rank, the top
/// players, the boosters used, and the Next button; the Wheel of Fortune scene with the promo-code and
/// rating popups. Both have the "Loading" screen cover.
/// </summary>
public static partial class Scenes
{
	public const string GameOver = "GameOverScene";
	public const string WheelOfFortune = "WheelOfFortuneScene";

	private static void BuildGameOverScene()
	{
		AddPersistentObjects();
		AddLoadingCover();
		Add<MusicScript>("Music").gameObject.AddComponent<AudioSource>();

		GameObject canvas = Add<Canvas>("Canvas").gameObject;
		GameOverSceneScript gameOver = Add<GameOverSceneScript>("Game Over", canvas);
		AddSounds(gameOver.gameObject);
		gameOver.speed = 5;

		gameOver.PlayerScoreTitle = Add<Image>("Score Title", canvas);
		AddSounds(gameOver.PlayerScoreTitle.gameObject);
		gameOver.FinalScore = Add<Text>("Final Score", canvas);
		AddSounds(gameOver.FinalScore.gameObject);
		gameOver.EnemyPawnsHit = Add<Text>("Enemy Pawns Hit", canvas);
		foreach (string top in new[] { "TopEnemyPawnsHit", "TopPointsGained", "TopPointsLost" })
		{
			SetField(gameOver, top + "PlayerName", Add<Text>(top + " Name", canvas));
			Text value = Add<Text>(top + " Value", canvas);
			value.text = "0";
			SetField(gameOver, top + "PlayerValue", value);
		}
		gameOver.YouWonImage = Add<Image>("You Won", canvas).gameObject;
		gameOver.IsTheWinnerImage = Add<Image>("Is The Winner", canvas);
		gameOver.winnerName = Add<Text>("Winner Name", gameOver.IsTheWinnerImage.gameObject);

		gameOver.rankPlacePosition = new RectTransform[4];
		foreach (PawnColor color in Enum.GetValues(typeof(PawnColor)))
		{
			string field = color.ToString().ToLower() + "Player";
			Image holder = Add<Image>(color + " Holder", canvas);
			holder.transform.localPosition = new Vector3(0, -200, 0);
			AddSounds(holder.gameObject);
			SetField(gameOver, field + "Holder", holder);
			SetField(gameOver, field + "Avatar", Add<Image>("Avatar", holder.gameObject));
			SetField(gameOver, field + "Name", Add<Text>("Name", holder.gameObject));
			SetField(gameOver, field + "Score", Add<Text>("Score", holder.gameObject));
			holder.gameObject.SetActive(false);

			gameOver.rankPlacePosition[(int)color] = (RectTransform)Add("Rank Place " + (int)color, canvas).transform;
			gameOver.rankPlacePosition[(int)color].localPosition = new Vector3(0, 100 - 40 * (int)color, 0);
		}

		gameOver.boostersUsedTitle = Add<Image>("Boosters Used", canvas);
		AddSounds(gameOver.boostersUsedTitle.gameObject);
		gameOver.usedBoosters = new Image[4];
		for (int i = 0; i < gameOver.usedBoosters.Length; i++)
		{
			gameOver.usedBoosters[i] = Add<Image>("Used Booster " + i, gameOver.boostersUsedTitle.gameObject);
			gameOver.usedBoosters[i].enabled = false;
		}
		gameOver.GenericSoundSourceObject = Add<Image>("Sound Source", canvas);
		AddSounds(gameOver.GenericSoundSourceObject.gameObject);

		gameOver.NextButtonHolder = Add("Next Button Holder", canvas);
		AddButton("Next", gameOver.NextButtonHolder, gameOver.OnNextButtonPressed);
	}

	private static void BuildWheelOfFortuneScene()
	{
		AddPersistentObjects();
		AddLoadingCover();

		GameObject canvas = Add<Canvas>("Canvas").gameObject;
		WheelOfFortuneSceneScript wheel = Add<WheelOfFortuneSceneScript>("Wheel Of Fortune", canvas);
		AddSounds(wheel.gameObject);
		wheel.RotationSpeed = 400;
		wheel.WheelImage = Add<Image>("Wheel", canvas);
		wheel.YouWonTextObject = Add<Text>("You Won", canvas).gameObject;
		wheel.SpinItButton = AddButton("Spin It", canvas, wheel.OnSpinButtonPressed);
		wheel.ExitButton = AddButton("Exit", canvas, wheel.OnExitButtonPressed);
		wheel.ExitButton.gameObject.SetActive(false);

		wheel.Prize = Add<WheelOfFortunePrizeScript>("Prize", canvas);
		AddSounds(wheel.Prize.gameObject);
		wheel.Prize.ImagePrize = Add<Image>("Prize Image", wheel.Prize.gameObject);
		wheel.Prize.DefaultText = Add<Text>("Prize Text", wheel.Prize.gameObject);
		wheel.Prize.GoldText = Add<Text>("Gold Text", wheel.Prize.gameObject);
		wheel.Prize.ImageGold = Add<Image>("Gold Image", wheel.Prize.gameObject);
		wheel.Prize.ImagePrize.enabled = wheel.Prize.DefaultText.enabled = wheel.Prize.GoldText.enabled = wheel.Prize.ImageGold.enabled = false;

		GameObject promoBackground = Add<Image>("Promo Code Background", canvas).gameObject;
		PromoCodePopupScript promo = Add<PromoCodePopupScript>("Promo Code Popup", promoBackground);
		PromoCodePopupEnterPanelScript enterPanel = Add<PromoCodePopupEnterPanelScript>("Enter Code Panel", promo.gameObject);
		enterPanel.Input = Add<InputField>("Input", enterPanel.gameObject);
		enterPanel.MainText = Add<Text>("Main Text", enterPanel.gameObject);
		enterPanel.SendButton = AddButton("Send", enterPanel.gameObject, enterPanel.DidPressSendButton);
		enterPanel.SendText = enterPanel.SendButton.GetComponentInChildren<Text>();
		promo.EnterCodePanel = enterPanel.gameObject;
		promo.AcceptedPanel = Add("Accepted Panel", promo.gameObject);
		promo.AcceptedPanel.SetActive(false);
		AddButton("Close", promo.gameObject, promo.DidPressCloseButton);
		promoBackground.SetActive(false);
		AddButton("Promo Code", canvas, () => promoBackground.SetActive(true));

		GameObject ratingBackground = Add<Image>("Rating Background", canvas).gameObject;
		RatingPopupScript rating = Add<RatingPopupScript>("Rating Popup", ratingBackground);
		rating.Title = Add<Text>("Title", rating.gameObject);
		rating.Subtitle = Add<Text>("Subtitle", rating.gameObject);
		rating.StarOn = new Sprite();
		rating.StarOn.name = "star_on";
		rating.StarOff = new Sprite();
		rating.StarOff.name = "star_off";
		rating.StarButtons = new Button[5];
		for (int i = 0; i < rating.StarButtons.Length; i++)
		{
			rating.StarButtons[i] = Add<Button>("Star " + (i + 1), rating.gameObject);
			rating.StarButtons[i].gameObject.AddComponent<Image>().sprite = rating.StarOff;
			rating.StarButtons[i].onClick.AddListener<Button>(rating.DidPressStar, rating.StarButtons[i]);
		}
		rating.Rate = AddButton("Rate", rating.gameObject, rating.DidPressVoteButton).GetComponentInChildren<Text>();
		rating.No = AddButton("No", rating.gameObject, rating.DidPressCloseButton).GetComponentInChildren<Text>();
		ratingBackground.SetActive(false);
		AddButton("Rate Us", canvas, () => ratingBackground.SetActive(true));
	}

	/// <summary>
	/// The screen cover that the scene scripts find by its "Loading" tag.
	/// </summary>
	private static void AddLoadingCover()
	{
		ScreenFadeInOut cover = Add<ScreenFadeInOut>("Loading");
		cover.gameObject.tag = "Loading";
		cover.gameObject.AddComponent<Image>().enabled = false;
		cover.LoadingText = Add<Text>("Loading Text", cover.gameObject).gameObject;
		cover.LoadingText.SetActive(false);
	}

	private static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name).SetValue(target, value);
	}
}
