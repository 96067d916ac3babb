/// <summary>
/// Callbacks for popup buttons; each receives the PopupType naming the popup that was answered.
/// </summary>
public interface IPopupCallbackDelegate 
{
	void DidTapYesButtonForPopup(PopupType type);
	void DidTapNoButtonForPopup(PopupType type);
	void DidTapCloseButtonForPopup(PopupType type);
}

/// <summary>
/// Identifies the popup behind each callback, so one delegate can serve several popups.
/// </summary>
public enum PopupType
{
	BuyAdditionalSlot,
	NotEnoughCoinsYesNo,
	WillLoseBet,
	WillLoseWheelOfFortunePrize,
	NotEnoughBoosters,
	CanNotUse2Boosters,
	AllBoosterSlotsFull,
	AllBoosterSlotsAndAdditionalSlotFull,
	NotEnoughCoinsClose,
	Disconnected,
	DisabledPurchasesForGuests,
	NoInternet
}
