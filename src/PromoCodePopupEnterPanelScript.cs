/*
 * Runs the promo-code entry panel: each enable clears the field, re-enables Send and resets the
 * prompt. Send submits the lowercased code, and ProcessError re-enables sending with a retry
 * prompt.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PromoCodePopupEnterPanelScript : MonoBehaviour
{
    public InputField Input;
    
    public Text MainText;
    public Button SendButton;
    public Text SendText;

    void OnEnable()
    {
        Input.text = string.Empty;
        SendButton.enabled = true;

        Translated.TranslateText(MainText, "PROMO_CODE_ENTER");
        Translated.TranslateText(SendText, "SEND_BUTTON");
    }

    public void ProcessError()
    {
        SendButton.enabled = true;

        Translated.TranslateText(MainText, "PROMO_CODE_REENTER");
    }

    public void DidPressSendButton()
    {
        // Stays disabled until ProcessError or the next enable, which blocks repeated submissions
        // while a reply is pending.
        SendButton.enabled = false;

        // send promo code
        MainServerConnection.instance.SendPromoCode(Input.text.ToLowerInvariant());
    }
}
