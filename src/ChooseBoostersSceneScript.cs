using UnityEngine;
using System.Collections;

/// <summary>
/// The Choose Boosters scene's manager: keeps the boosters' counts shown, and shows the scene's popup.
/// </summary>
public class ChooseBoostersSceneScript : MonoBehaviour, IPopupCallbackDelegate
{
	/// <summary>
	/// Taken from Money when Yes is pressed on BuyAdditionalSlot. In the tests 6000 coins leave
	/// 1000.
	/// </summary>
	public const int ExtraBoosterSlotPrice = 5000;

	public PopupScript Popup;

	void Start()
	{
		this.UpdateBoostersCount();
	}

	/// <summary>
	/// Shows the popup for the type after the delay; the scene answers its buttons when no delegate is given.
	/// </summary>
	public void ShowPopupWithType(PopupType type, IPopupCallbackDelegate callbackDelegate, float delay)
	{
		this.StartCoroutine(this.ShowPopupDelayed(type, callbackDelegate ?? this, delay));
	}

	private IEnumerator ShowPopupDelayed(PopupType type, IPopupCallbackDelegate callbackDelegate, float delay)
	{
		// Even a zero delay shows the popup no earlier than the next frame.
		yield return new WaitForSeconds(delay);

		this.Popup.ConfigureForType(type, callbackDelegate);
		this.Popup.gameObject.SetActive(true);
	}

	public void UpdateBoostersCount()
	{
		foreach (BoosterNodeScript node in FindObjectsOfType<BoosterNodeScript>())
		{
			node.SetBoosterCount(PlayerProfileScript.instance.Boosters[node.type]);
		}
	}

	public void DidTapYesButtonForPopup(PopupType type)
	{
		if (type == PopupType.BuyAdditionalSlot)
		{
			PlayerProfileScript.instance.Money -= ExtraBoosterSlotPrice;
			PlayerProfileScript.instance.HasExtraBoosterSlot = true;
			this.GetComponent<BoosterSlotManagerScript>().EnableExtraBoosterSlot();
		}
		// Yes closes the popup for every type, but only BuyAdditionalSlot changes the profile.
		this.Popup.gameObject.SetActive(false);
	}

	public void DidTapNoButtonForPopup(PopupType type)
	{
		this.Popup.gameObject.SetActive(false);
	}

	public void DidTapCloseButtonForPopup(PopupType type)
	{
		this.Popup.gameObject.SetActive(false);
	}
}
