/*
 * Language picker popup. On start it gives each supported language's button its large flag sprite,
 * using the "on" sprite for the current language. A button press switches
 * TranslationsManager.CurrentLanguage, and the popup then closes itself.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TranslationPopup : MonoBehaviour 
{
	public Button ButtonEn;
	public Button ButtonFr;
	public Button ButtonDe;
	public Button ButtonIt;
	public Button ButtonEs;
	public Button ButtonRu;

	/// <summary>
	/// Keys must match entries of TranslationsManager.SupportedLanguages; a supported code without
	/// a key here only logs and keeps its default sprite.
	/// </summary>
	Dictionary<string, Button> CodesToButtons = new Dictionary<string, Button>();

	void Start () 
	{
		CodesToButtons["enUS"] = ButtonEn;
		CodesToButtons["frFR"] = ButtonFr;
		CodesToButtons["deDE"] = ButtonDe;
		CodesToButtons["itIT"] = ButtonIt;
		CodesToButtons["esES"] = ButtonEs;
		CodesToButtons["ruRU"] = ButtonRu;

		foreach (var languageCode in TranslationsManager.SupportedLanguages) 
		{
            Button button = null;
            if (CodesToButtons.TryGetValue(languageCode, out button))
            {
                string shortLanguageCode = TranslationsManager.GetShortLanguageCodeForLanguageCode(languageCode);
                button.image.sprite = TranslationsManager.GetBigLanguageButtonSprite(shortLanguageCode, true);
            }
            else
            {
                Debug.Log("Failed getting button for language code " + languageCode);
            }
		}
	}

	public void DidPressLanguageButton(string newLangCode)
	{
		// An unsupported code is ignored, but the popup still closes below.
		bool isLangCodeSupported = false;
		foreach (string langCode in TranslationsManager.SupportedLanguages) 
		{
			if(langCode == newLangCode) 
			{
				isLangCodeSupported = true;
				break;
			}
		}
		if (isLangCodeSupported) 
		{
			TranslationsManager.CurrentLanguage = newLangCode;
		}
		DidPressCloseButton ();
	}

	public void DidPressCloseButton()
	{
		// Hides the parent holder first, then destroys this popup object.
		gameObject.transform.parent.gameObject.SetActive (false);
		Destroy (gameObject);
	}
}
