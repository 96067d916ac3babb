/*
 * These tests work the wheel-of-fortune scene's three actions: spinning, promo codes and rating.
 * Each action sends a request and then changes the interface when the fake server responds.
 * Engine.Run gives the spin time to finish before the prize is checked.
 */
using Sfs2X;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WheelOfFortuneTests : EngineTest
{
	public WheelOfFortuneTests() : base(Scenes.WheelOfFortune)
	{
	}

	[Fact]
	public void TheWheelStopsOnThePrizeTheServerChose()
	{
		Press("Spin It");
		Assert.Equal("spinWheel", LastRequest.Command);
		// Once pressed, the spin button is removed, so a second spin cannot be requested.
		Assert.Null(GameObject.Find("Spin It"));

		// The server chooses prize 14. After 6 seconds the wheel rests near 180 degrees and shows
		// 10000 gold.
		GameServer.Respond("spinWheel", Message.Object("prizeId", 14));
		Engine.Run(6.0f);

		Assert.True(GameObject.Find("You Won").activeSelf);
		Assert.Equal("10000", GameObject.Find("Gold Text").GetComponent<Text>().text);
		Assert.InRange(GameObject.Find("Wheel").transform.rotation.eulerAngles.z, 179, 181);

		Press("Exit");
		Assert.Equal("leaveGame", LastRequest.Command);
		// Exit sends leaveGame and shows the loading image.
		Assert.True(GameObject.Find("Loading").GetComponent<Image>().enabled);
	}

	[Fact]
	public void APromoCodeIsRefusedThenAnotherIsAcceptedAfterReopening()
	{
		Press("Promo Code");
		GameObject.Find("Input").GetComponent<InputField>().text = "BLITZ-42";
		Press("Send");
		// The entered code is sent in lower case.
		Assert.Equal("blitz-42", LastRequest.Parameters.GetUtfString("code"));
		// Send stays disabled while a code is waiting for an answer and is enabled again after a
		// refusal.
		Assert.False(GameObject.Find("Send").GetComponent<Button>().enabled);

		GameServer.Respond("promoCode", Message.Object("success", false));
		Engine.Frame();
		Assert.Equal("Invalid code, please enter it again", GameObject.Find("Main Text").GetComponent<Text>().text);
		Assert.True(GameObject.Find("Send").GetComponent<Button>().enabled);

		Press("Close");
		Press("Promo Code");
		GameObject.Find("Input").GetComponent<InputField>().text = "BLITZ-43";
		Press("Send");
		Assert.Equal("blitz-43", LastRequest.Parameters.GetUtfString("code"));
		GameServer.Respond("promoCode", Message.Object("success", true));
		Engine.Frame();
		// On success, the accepted panel replaces the code entry panel.
		Assert.NotNull(GameObject.Find("Accepted Panel"));
		Assert.Null(GameObject.Find("Enter Code Panel"));
	}

	[Fact]
	public void AVoteIsSentEachTimeTheRatingPopupOpens()
	{
		Press("Rate Us");
		Assert.Equal("Enjoying Ludo Blitz?", GameObject.Find("Title").GetComponent<Text>().text);

		Press("Star 4");
		// Choosing star 4 lights the first four stars and leaves the fifth off.
		Assert.Equal(new[] { "star_on", "star_on", "star_on", "star_on", "star_off" },
			System.Array.ConvertAll(Object.FindObjectOfType<RatingPopupScript>().StarButtons, star => star.image.sprite.name));
		Press("Rate");

		Assert.Equal("rating", LastRequest.Command);
		Assert.Equal(4, LastRequest.Parameters.GetInt("rating"));
		Assert.Null(GameObject.Find("Rating Background"));

		// Reopening the popup allows a new vote, which sends the new rating, 2.
		Press("Rate Us");
		Press("Star 2");
		Press("Rate");
		Assert.Equal(2, LastRequest.Parameters.GetInt("rating"));
	}
}
