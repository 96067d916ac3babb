/*
 * Static translation store. The chosen language code is kept in PlayerPrefs, and its JSON string
 * table is loaded from Resources/Translations. Lookups return the translated text or the code in
 * brackets. Setting CurrentLanguage saves the choice, reparses the table and asks each Translated
 * component on the active scene's root objects to reload. It also builds resource paths for
 * language-button sprites and maps store package names to booster name codes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class TranslationsManager : MonoBehaviour 
{
	/// <summary>
	/// This is the default only until a language is saved; once the key exists, the getter below
	/// replaces it with the stored value on every read.
	/// </summary>
	private static string language = "enUS";
	public static string CurrentLanguage
	{
		get
		{
			if (UserHasSelectedLanguage()) {
				language = PlayerPrefs.GetString(PlayerPrefsLanguageKey);
			}
			return language;
		}
		// Order matters here: the preference is saved first, then the table is replaced, and only
		// then is the scene reload triggered.
		set
		{
			language = value;
			PlayerPrefs.SetString(PlayerPrefsLanguageKey, language);
			PlayerPrefs.Save ();
			// Reparse translated strings
			TranslatedStrings = ParseStringFile(language);

			// Reload translations in top scene
			LoadTopSceneTranslations();
		}
	}

	static string PlayerPrefsLanguageKey = "PlayerPrefsLanguageKey";
	static Dictionary<string, string> TranslatedStrings = new Dictionary<string, string>();
	public static string[] SupportedLanguages = new string[]{"enUS", "frFR", "deDE", "itIT", "esES", "ruRU"};
	static Dictionary<string, string> PackageNamesToBoosterCodes = new Dictionary<string, string>();

	public static void Initialize() 
	{
		// Loading is lazy. An empty table, including one from a missing or empty file, makes every
		// later call retry the parse.
		if (TranslatedStrings.Count == 0) 
		{
		 	TranslatedStrings = ParseStringFile (CurrentLanguage);
		}
	}

	public static bool UserHasSelectedLanguage()
	{
		return PlayerPrefs.HasKey (PlayerPrefsLanguageKey);
	}

	static Dictionary<string, string> ParseStringFile(string languageCode)
	{
		Dictionary<string, string> parsedStrings = new Dictionary<string, string>();
		string filePath = string.Format("Translations/{0}", languageCode);
		// For "frFR" this loads Resources/Translations/frFR as a TextAsset; a missing file yields
		// an empty table.
		TextAsset jsonTextFile = Resources.Load(filePath) as TextAsset;
		if (jsonTextFile != null) 
		{
			JSONObject jsonTranslations = new JSONObject(jsonTextFile.text);
			parsedStrings = jsonTranslations.ToDictionary();
		}
		else 
		{
			Debug.Log ("Json is empty.");
		}
		return parsedStrings;
	}

	public static void LoadTopSceneTranslations()
	{
		// Only root objects of the active scene are checked, and only their own Translated
		// component, not those on children.
		Scene loadedScene = SceneManager.GetActiveScene();
		if (loadedScene.isLoaded) 
		{
			GameObject[] rootObjects = loadedScene.GetRootGameObjects(); 
			for (int i = 0; i < rootObjects.Length; i++)
			{
				GameObject obj = rootObjects[i];
				Translated translated = obj.GetComponent<Translated>();
				if (translated != null) 
				{
					translated.LoadTranslations();
				}
			}
		}
	}

	public static string GetTranslationForCode(string code)
	{
		Initialize();
		string result = string.Empty;
		TranslatedStrings.TryGetValue(code, out result);
		// TryGetValue leaves null on a miss, so missing and empty entries both fall back to the
		// bracketed code: "B1_NAME" becomes "[B1_NAME]".
		if (string.IsNullOrEmpty(result)) 
		{
			result = string.Format("[{0}]", code);
		}
		return result;
	}

	public static string GetShortLanguageCodeForLanguageCode(string langCode)
	{
		string shortLangCode = string.Empty;
		// Takes the first two characters, so "deDE" gives "de"; a shorter code gives an empty
		// string, which GetLanguageButtonSprite rejects.
		if (langCode.Length >= 2)
		{
			shortLangCode = langCode.Substring(0, 2);
		}
		else 
		{
			Debug.Log("Language code too short!");
		}
		return shortLangCode;
	}

	public static Sprite GetSmallLanguageButtonSprite(string shortLanguageCode)
	{
		return GetLanguageButtonSprite(shortLanguageCode, "Sprites/Translations/s{0}_languageBtn_off");
	}

	public static Sprite GetBigLanguageButtonSprite(string shortLanguageCode, bool pressedCurrent = false)
	{
		// Only the current language gets "on", and only when pressedCurrent is set; with current
		// "itIT" and code "it" this loads Sprites/Translations/it_languageBtn_on.
		string onPressed = "off";
		if (pressedCurrent) 
		{
			if(shortLanguageCode == GetShortLanguageCodeForLanguageCode(CurrentLanguage)) 
			{
				onPressed = "on";
			}
		}
		return GetLanguageButtonSprite(shortLanguageCode, "Sprites/Translations/{0}_languageBtn_" + onPressed);
	}

	static Sprite GetLanguageButtonSprite(string languageCode, string nameFormat)
	{
		Sprite toReturn = null;
		if (!string.IsNullOrEmpty (languageCode)) 
		{
			string path = string.Format(nameFormat, languageCode);
			// LoadAll returns every asset at the path, so the first one that is a Sprite is
			// picked; if there is none, null is returned and the path is logged.
			Object[] spritesArray = Resources.LoadAll(path);
			foreach(Object possibleSprite in spritesArray)
			{
				Sprite sprite = possibleSprite as Sprite;
				if (sprite != null) {
					toReturn = sprite;
					break;
				}
			} 
			if(toReturn == null) {
				Debug.Log ("Failed loading " + path);
			}
		}
		else 
		{
			Debug.Log(string.Format("Language code {0} not set properly.", languageCode));
		}
		return toReturn;
	}

	public static string GetBoosterCodeForPackageName(string packageName)
	{
		string boosterCode = string.Empty;
		// Fill in if needed only
		if (PackageNamesToBoosterCodes.Count == 0) 
		{
			// Pack codes are the single booster numbers plus ten, matching StoreBoosterType;
			// lookups are exact and case-sensitive.
			PackageNamesToBoosterCodes["Bomb"] = "B1_NAME";
			PackageNamesToBoosterCodes["Shield"] = "B2_NAME";
			PackageNamesToBoosterCodes["Long Shot"] = "B3_NAME";
			PackageNamesToBoosterCodes["Lucky Charm"] = "B4_NAME";
			PackageNamesToBoosterCodes["Ghost"] = "B5_NAME";
			PackageNamesToBoosterCodes["1 minute"] = "B6_NAME";
			PackageNamesToBoosterCodes["Bomb Pack"] = "B11_NAME";
			PackageNamesToBoosterCodes["Shield Pack"] = "B12_NAME";
			PackageNamesToBoosterCodes["Shoot Pack"] = "B13_NAME";
			PackageNamesToBoosterCodes["Lucky Pack"] = "B14_NAME";
			PackageNamesToBoosterCodes["Ghost Pack"] = "B15_NAME";
			PackageNamesToBoosterCodes["1 minute Pack"] = "B16_NAME";
		}
		string boosterCodeRes = string.Empty;
		// An unknown package name returns an empty string rather than null.
		if (PackageNamesToBoosterCodes.TryGetValue (packageName, out boosterCodeRes)) 
		{
			boosterCode = boosterCodeRes;
		}
		return boosterCode;
	}
}
