using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A script whose texts follow the chosen language: TranslationsManager reloads them when it changes.
/// </summary>
public abstract class Translated : MonoBehaviour
{
	public virtual void LoadTranslations()
	{
	}

	public static void TranslateText(Text textObject, string code)
	{
		textObject.text = TranslationsManager.GetTranslationForCode(code);
	}

	public static void TranslateTextWithNewValue(Text textObject, string newValue)
	{
		textObject.text = newValue;
	}
}
