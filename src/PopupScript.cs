/*
 * Drives a reusable popup whose text, buttons and sound all depend on a PopupType. A caller runs
 * ConfigureForType, which stores the type and the callback target and fills both messages from the
 * two message lookups. It then sets which of the Yes, No and Close buttons are visible and how
 * they are labelled. Enabling the object plays a sound chosen from the stored type. The three tap
 * handlers report back to the stored callback with that same type, so one delegate can serve
 * several popup kinds. EnableCloseButton lets outside code reveal the Close button that some types
 * hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupScript : MonoBehaviour {

    #region Public fields

    public Text MainMessage;
    public Text AdditionalMessage;
    public PopupType CurrentType;
    public Button NoButton;
    public Button YesButton;
    public Button CloseButton;
    public Text CloseButtonText;

    #endregion Public fields

    #region Private fields

    /// <summary>
    /// Set by ConfigureForType and null until then; while it is null, the tap handlers do nothing.
    /// </summary>
    private IPopupCallbackDelegate CallbackDelegate;
    
    /// <summary>
    /// Looked up from this GameObject the first time a sound is needed, then cached.
    /// </summary>
    private SoundScript SoundManager;

    #endregion Private fields

    #region Public methods

    /// <summary>
    /// A type that a switch below does not handle keeps the button visibility and labels left by
    /// the previous configuration, so reusing the popup for such a type keeps the old button state.
    /// </summary>
    public void ConfigureForType(PopupType type, IPopupCallbackDelegate callbackDelegate)
    {
        CallbackDelegate = callbackDelegate;
        CurrentType = type;
        
        // Each lookup returns null for types it does not cover. For example,
        // DisabledPurchasesForGuests has a main message but no additional one.
        Translated.TranslateTextWithNewValue(MainMessage, MainMessageForPopupType(type));
        Translated.TranslateTextWithNewValue(AdditionalMessage, AdditionalMessageForPopupType(type));
        ManageButtonVisibilityForType(type);
        ManageButtonTextForType(type);
    }
    
    #endregion Public methods
    
    #region Private methods
    
    /// <summary>
    /// Unity calls this each time the object is activated, so the popup should be configured before
    /// it is shown. Otherwise the sound follows the previously stored CurrentType.
    /// </summary>
    private void OnEnable()
    {
        PlaySoundForType(CurrentType);
    }

    private void PlaySoundForType(PopupType type)
    {
        switch (type)
        {
            case PopupType.Disconnected:
            {
                // Only Disconnected has a sound. If the GameObject has no SoundScript, the lookup
                // is repeated on each such enable and nothing plays.
                if (SoundManager == null)
                {
                    SoundManager = GetComponent<SoundScript>();
                }
                if (SoundManager != null)
                {
                    SoundManager.PlaySoundPopupDisconnected();
                }
                break;
            }

            default:
            {
                break;
            }
        }
    }

    /// <summary>
    /// Yes/No types get translated YES and NO labels, and the connection-loss types relabel the
    /// Close button with the reconnect text.
    /// </summary>
    private void ManageButtonTextForType(PopupType type)
    {
        switch (type)
        {
            case PopupType.DisabledPurchasesForGuests:
            case PopupType.NotEnoughCoinsClose:
            case PopupType.AllBoosterSlotsAndAdditionalSlotFull:
            case PopupType.AllBoosterSlotsFull:
            case PopupType.NotEnoughBoosters:
            case PopupType.WillLoseWheelOfFortunePrize:
            case PopupType.WillLoseBet:
            case PopupType.NotEnoughCoinsYesNo:
            case PopupType.BuyAdditionalSlot:
            case PopupType.CanNotUse2Boosters:
            {
                // GetComponentInChildren can return null when a button has no Text child, so each
                // label is guarded separately.
                var labelYes = YesButton.GetComponentInChildren<Text>();
                var labelNo = NoButton.GetComponentInChildren<Text>();
                if(labelYes != null)
                {
                    Translated.TranslateText(labelYes, "YES");
                }
                if(labelNo != null)
                {
                    Translated.TranslateText(labelNo, "NO");
                }
                break;
            }
            
            case PopupType.NoInternet:
            case PopupType.Disconnected:
            {
                // The visibility step hides the Close button for these types, so this label only
                // shows once EnableCloseButton reveals it.
                Translated.TranslateText(CloseButtonText, "RECONNECT_BTN_LABEL");
                break;
            }
            
            default:
            {
                break;
            }
        }
    }
    
    /// <summary>
    /// There are three layouts: Close only for notices, Yes and No for confirmations, and no
    /// buttons at all for Disconnected and NoInternet. The last leaves no way to dismiss the popup
    /// until EnableCloseButton is called.
    /// </summary>
    private void ManageButtonVisibilityForType(PopupType type)
    {
        switch (type)
        {
            case PopupType.NotEnoughCoinsClose:
            case PopupType.AllBoosterSlotsAndAdditionalSlotFull:
            case PopupType.AllBoosterSlotsFull:
            case PopupType.NotEnoughBoosters:
            case PopupType.DisabledPurchasesForGuests:
            case PopupType.CanNotUse2Boosters:
            {
                NoButton.gameObject.SetActive(false);
                YesButton.gameObject.SetActive(false);
                CloseButton.gameObject.SetActive(true);
                break;
            }
            case PopupType.WillLoseWheelOfFortunePrize:
            case PopupType.WillLoseBet:
            case PopupType.NotEnoughCoinsYesNo:
            case PopupType.BuyAdditionalSlot:
            {
                NoButton.gameObject.SetActive(true);
                YesButton.gameObject.SetActive(true);
                CloseButton.gameObject.SetActive(false);
                break;
            }

            case PopupType.Disconnected:
            case PopupType.NoInternet:
            {
                NoButton.gameObject.SetActive(false);
                YesButton.gameObject.SetActive(false);
                CloseButton.gameObject.SetActive(false);
                break;
            }

            default:
            {
                break;
            }
        }
    }

    /// <summary>
    /// Most texts come from TranslationsManager by code. Two types return fixed bracketed English
    /// strings instead, and unlisted types return null.
    /// </summary>
    private static string MainMessageForPopupType(PopupType type)
    {
        string messageString = null;

        switch (type)
        {
            case PopupType.NotEnoughCoinsClose:
            {
                messageString = TranslationsManager.GetTranslationForCode("NOT_ENOUGH_COINS");
                break;
            }
            case PopupType.DisabledPurchasesForGuests:
            {
                messageString = "[You need to log in with your Facebook account to be able to make in-app purchases.]";
                break;
            }
            case PopupType.AllBoosterSlotsAndAdditionalSlotFull:
            {
                messageString = TranslationsManager.GetTranslationForCode("FOUR_BOOSTER_SLOTS_FULL");
                break;
            }
            case PopupType.AllBoosterSlotsFull:
            {
                messageString = TranslationsManager.GetTranslationForCode("THREE_BOOSTER_SLOTS_FULL");
                break;
            }
            case PopupType.NotEnoughBoosters:
            {
                messageString = TranslationsManager.GetTranslationForCode("NOT_ENOUGH_BOOSTERS");
                break;
            }
            case PopupType.WillLoseWheelOfFortunePrize:
            {
                messageString = TranslationsManager.GetTranslationForCode("LOOSE_WHEEL_TEXT");
                break;
            }
            case PopupType.WillLoseBet:
            {
                // Appends the current bet from the player profile. With a bet of 100, the result
                // is the translated text, a space, then "100!".
                messageString = TranslationsManager.GetTranslationForCode("LOOSE_BET_OF_TEXT")+" "+PlayerProfileScript.instance.CurrentGameBet+"!";
                break;
            }
            case PopupType.NotEnoughCoinsYesNo:
            {
                messageString = TranslationsManager.GetTranslationForCode("NOT_ENOUGH_COINS");
                break;
            }
            case PopupType.BuyAdditionalSlot:
            {
                messageString = TranslationsManager.GetTranslationForCode("FOURTH_BOOSTER_TEXT1");
                break;
            }
            case PopupType.CanNotUse2Boosters:
            {
                messageString = "[You have already chosen that kind of booster!]";
                break;
            }
            
            case PopupType.Disconnected:
            {
                messageString = TranslationsManager.GetTranslationForCode("DISCONNECTED");
                break;
            }
            case PopupType.NoInternet:
            {
                messageString = TranslationsManager.GetTranslationForCode("NO_INTERNET");
                break;
            }

            default:
            {
                break;
            }
        }

        return messageString;
    }

    /// <summary>
    /// Several types explicitly return an empty string. Types not listed here, such as
    /// AllBoosterSlotsAndAdditionalSlotFull and DisabledPurchasesForGuests, return null.
    /// </summary>
    private static string AdditionalMessageForPopupType(PopupType type)
    {
        string messageString = null;

        switch (type)
        {
            case PopupType.NotEnoughCoinsClose:
            {
                messageString = string.Empty;
                break;
            }
            case PopupType.AllBoosterSlotsFull:
            {
                messageString = string.Empty;
                break;
            }
            case PopupType.NotEnoughBoosters:
            {
                messageString = TranslationsManager.GetTranslationForCode("GET_BOOSTERS_FROM_STORE");
                break;
            }
            case PopupType.WillLoseWheelOfFortunePrize:
            {
                messageString = string.Empty;
                break;
            }
            case PopupType.WillLoseBet:
            {
                messageString = TranslationsManager.GetTranslationForCode("ARE_YOU_SURE_TEXT");
                break;
            }
            case PopupType.NotEnoughCoinsYesNo:
            {
                messageString = TranslationsManager.GetTranslationForCode("BUY_MORE");
                break;
            }
            case PopupType.BuyAdditionalSlot:
            {
                // The fixed text 5000 is appended directly to the translation with no separator.
                messageString = TranslationsManager.GetTranslationForCode("FOURTH_BOOSTER_TEXT2") + "5000";
                break;
            }
            case PopupType.CanNotUse2Boosters:
            {
                messageString = "[The 4th Booster slot allows for a two Boosters of the same type in a single game.]";
                break;
            }
            
            // Both connection-loss types share one follow-up line, while their main messages
            // differ.
            case PopupType.Disconnected:
            case PopupType.NoInternet:
            {
                messageString = TranslationsManager.GetTranslationForCode("REESTABLISHING");
                break;
            }

            default:
            {
                break;
            }
        }

        return messageString;
    }

    /// <summary>
    /// Each tap handler forwards CurrentType so the delegate can tell which popup sent it. With no
    /// delegate set, a tap does nothing.
    /// </summary>
    public void DidTapYesButton()
    {
        if (CallbackDelegate != null)
        {
            CallbackDelegate.DidTapYesButtonForPopup(CurrentType);
        }
    }

    public void DidTapNoButton()
    {
        if (CallbackDelegate != null)
        {
            CallbackDelegate.DidTapNoButtonForPopup(CurrentType);
        }
    }

    public void DidTapCloseButton()
    {
        if (CallbackDelegate != null)
        {
            CallbackDelegate.DidTapCloseButtonForPopup(CurrentType);
        }
    }

    /// <summary>
    /// Shows only the Close button. For Disconnected and NoInternet, whose layout hides all
    /// buttons, this exposes the button that ConfigureForType labelled with the reconnect text.
    /// </summary>
    public void EnableCloseButton()
    {
        CloseButton.gameObject.SetActive(true);
    }
    
    #endregion Private methods
}
