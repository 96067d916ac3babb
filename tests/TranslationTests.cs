/*
 * These tests check translation in the boosters scene: English by default, a switch to French that
 * is saved and reaches open and inactive texts, and an unsupported code that is refused. The two
 * helpers press a scene button and return the popup it opens. The current language is static, so a
 * test that changes it resets it afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TranslationTests : EngineTest
{
	public TranslationTests() : base(Scenes.ChooseBoosters)
	{
	}

	private static PopupScript ShowNotEnoughBoostersPopup()
	{
		// With no ExtraMinute boosters left, pressing the node shows the not-enough-boosters
		// popup.
		Press("ExtraMinute Node");
		return Object.FindObjectOfType<PopupScript>();
	}

	private static TranslationPopup OpenLanguagePopup()
	{
		Press("Language");
		return Object.FindObjectOfType<TranslationPopup>();
	}

	[Fact]
	public void TextsAreEnglishByDefaultAndAMissingCodeShowsItself()
	{
		PopupScript popup = ShowNotEnoughBoostersPopup();

		Assert.Equal("You have no boosters of this kind left.", popup.MainMessage.text);
		Assert.Equal("Get more boosters from the store.", popup.AdditionalMessage.text);
		// A code with no translation is returned wrapped in square brackets.
		Assert.Equal("[NO_SUCH_CODE]", TranslationsManager.GetTranslationForCode("NO_SUCH_CODE"));
	}

	[Fact]
	public void ChoosingFrenchTranslatesTheTextsAndIsSaved()
	{
		// The rating popup is built by hand and left inactive, with one Text shared by its labels.
		// The test then shows that a language change also reaches a popup that is not active.
		GameObject ratingObject = new GameObject("Rating Popup");
		ratingObject.SetActive(false);
		RatingPopupScript rating = ratingObject.AddComponent<RatingPopupScript>();
		rating.StarButtons = new Button[0];
		rating.Title = rating.Subtitle = rating.Rate = rating.No = ratingObject.AddComponent<Text>();
		// The popup is opened, closed and reopened, and the reopened popup must still show English
		// as the selected language.
		OpenLanguagePopup();
		Press("Close");
		TranslationPopup languagePopup = OpenLanguagePopup();
		Assert.Equal(new[] { "en_languageBtn_on", "fr_languageBtn_off" }, new[] { languagePopup.ButtonEn.image.sprite.name, languagePopup.ButtonFr.image.sprite.name });

		try
		{
			Engine.Press(languagePopup.ButtonFr);
			Engine.Frame();

			Assert.Null(Object.FindObjectOfType<TranslationPopup>());
			Assert.True(TranslationsManager.UserHasSelectedLanguage());
			Assert.Equal("frFR", TranslationsManager.CurrentLanguage);
			Assert.Equal("Non, merci", rating.No.text);
			Assert.Equal("Il ne vous reste plus de bonus de ce type.", ShowNotEnoughBoostersPopup().MainMessage.text);
		}
		finally
		{
			// Resetting to enUS in finally keeps French from carrying into later tests, even when
			// an assert fails.
			TranslationsManager.CurrentLanguage = "enUS";
		}
	}

	[Fact]
	public void AnUnsupportedLanguageLeavesTheLanguageAsItWas()
	{
		// The unknown code xxXX is refused: the language stays enUS, no choice is recorded, and
		// the popup is hidden anyway.
		OpenLanguagePopup().DidPressLanguageButton("xxXX");

		Assert.Equal("enUS", TranslationsManager.CurrentLanguage);
		Assert.False(TranslationsManager.UserHasSelectedLanguage());
		Assert.False(GameObject.Find("Canvas").transform.FindChild("Language Popup").gameObject.activeSelf);
	}
}
