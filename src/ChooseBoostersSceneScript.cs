using UnityEngine;

/// <summary>
/// The Choose Boosters scene's manager.
/// </summary>
public class ChooseBoostersSceneScript : MonoBehaviour
{
	public void ShowPopupWithType(PopupType type, IPopupCallbackDelegate callbackDelegate, float delay)
	{
	}

	public void UpdateBoostersCount()
	{
	}
}
