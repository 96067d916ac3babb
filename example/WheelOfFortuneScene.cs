/*
 * Builds the Wheel of Fortune scene: the wheel script and its image, the prize display, the Spin
 * It and Exit buttons, and two popups. Each popup sits under its own background image, and both
 * start inactive. The Promo Code and Rate Us buttons open them through ShowPopup. The rating
 * popup's five star buttons share one handler that receives the pressed star.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Wheel of Fortune scene: the wheel, its prize and buttons, and the promo-code and rating popups.
/// </summary>
public static partial class Scenes
{
	public const string WheelOfFortune = "WheelOfFortuneScene";

	private static void BuildWheelOfFortuneScene()
	{
		AddPersistentObjects();
		AddLoadingCover();

		GameObject canvas = Add<Canvas>("Canvas").gameObject;
		WheelOfFortuneSceneScript wheel = Add<WheelOfFortuneSceneScript>("Wheel Of Fortune", canvas);
		AddSounds(wheel.gameObject);
		// Rotation speed used by WheelOfFortuneSceneScript.
		wheel.RotationSpeed = 400;
		wheel.WheelImage = Add<Image>("Wheel", canvas);
		wheel.YouWonTextObject = Add<Text>("You Won", canvas).gameObject;
		wheel.SpinItButton = AddButton("Spin It", canvas, wheel.OnSpinButtonPressed);
		wheel.ExitButton = AddButton("Exit", canvas, wheel.OnExitButtonPressed);
		// Exit starts hidden, so the player can leave only after the wheel script shows it.
		wheel.ExitButton.gameObject.SetActive(false);

		wheel.Prize = Add<WheelOfFortunePrizeScript>("Prize", canvas);
		AddSounds(wheel.Prize.gameObject);
		wheel.Prize.ImagePrize = Add<Image>("Prize Image", wheel.Prize.gameObject);
		wheel.Prize.DefaultText = Add<Text>("Prize Text", wheel.Prize.gameObject);
		wheel.Prize.GoldText = Add<Text>("Gold Text", wheel.Prize.gameObject);
		wheel.Prize.ImageGold = Add<Image>("Gold Image", wheel.Prize.gameObject);
		// One chained assignment disables all four prize parts until a prize is shown.
		wheel.Prize.ImagePrize.enabled = wheel.Prize.DefaultText.enabled = wheel.Prize.GoldText.enabled = wheel.Prize.ImageGold.enabled = false;

		GameObject promoBackground = Add<Image>("Promo Code Background", canvas).gameObject;
		// The popup is a child of its background, so hiding the background hides the popup too.
		PromoCodePopupScript promo = Add<PromoCodePopupScript>("Promo Code Popup", promoBackground);
		PromoCodePopupEnterPanelScript enterPanel = Add<PromoCodePopupEnterPanelScript>("Enter Code Panel", promo.gameObject);
		enterPanel.Input = Add<InputField>("Input", enterPanel.gameObject);
		enterPanel.MainText = Add<Text>("Main Text", enterPanel.gameObject);
		enterPanel.SendButton = AddButton("Send", enterPanel.gameObject, enterPanel.DidPressSendButton);
		enterPanel.SendText = enterPanel.SendButton.GetComponentInChildren<Text>();
		promo.EnterCodePanel = enterPanel.gameObject;
		promo.AcceptedPanel = Add("Accepted Panel", promo.gameObject);
		// Only the enter-code panel is visible at first, and the accepted panel waits for a
		// successful code.
		promo.AcceptedPanel.SetActive(false);
		AddButton("Close", promo.gameObject, promo.DidPressCloseButton);
		promoBackground.SetActive(false);
		AddButton("Promo Code", canvas, () => ShowPopup(promoBackground, promo.gameObject));

		GameObject ratingBackground = Add<Image>("Rating Background", canvas).gameObject;
		RatingPopupScript rating = Add<RatingPopupScript>("Rating Popup", ratingBackground);
		rating.Title = Add<Text>("Title", rating.gameObject);
		rating.Subtitle = Add<Text>("Subtitle", rating.gameObject);
		rating.StarOn = BlankSprite("star_on");
		rating.StarOff = BlankSprite("star_off");
		rating.StarButtons = new Button[5];
		for (int i = 0; i < rating.StarButtons.Length; i++)
		{
			rating.StarButtons[i] = Add<Button>("Star " + (i + 1), rating.gameObject);
			rating.StarButtons[i].gameObject.AddComponent<Image>().sprite = rating.StarOff;
			// This AddListener overload passes the star's own Button, so DidPressStar can tell
			// which of the five was pressed.
			rating.StarButtons[i].onClick.AddListener<Button>(rating.DidPressStar, rating.StarButtons[i]);
		}
		// Rate and No hold the buttons' Text children, not the buttons.
		rating.Rate = AddButton("Rate", rating.gameObject, rating.DidPressVoteButton).GetComponentInChildren<Text>();
		rating.No = AddButton("No", rating.gameObject, rating.DidPressCloseButton).GetComponentInChildren<Text>();
		ratingBackground.SetActive(false);
		AddButton("Rate Us", canvas, () => ShowPopup(ratingBackground, rating.gameObject));
	}

	/// <summary>
	/// Shows a popup and its background, which the popup's Close hides both.
	/// </summary>
	private static void ShowPopup(GameObject background, GameObject popup)
	{
		background.SetActive(true);
		// Both are activated because the popup could be inactive on its own after a Close.
		popup.SetActive(true);
	}
}
