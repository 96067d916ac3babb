/*
 * Shows a star-rating popup and keeps a PlayerPrefs flag that says whether it should appear.
 * Enabling the popup clears that flag, so ShouldShow returns false afterwards until
 * SetShouldShowKey(true) is called again. Pressing a star records a vote from 1 up to the star
 * count and fills that many stars. The vote button sends the vote to the server and closes the
 * popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RatingPopupScript : Translated {
    public Text Title;
    public Text Subtitle;
    public Text Rate;
    public Text No;

    public Button[] StarButtons;

    private List<Button> Stars;

    public Sprite StarOn;
    public Sprite StarOff;

    public static string RatingPopupKey = "RatingPopupKey";

    /// <summary>
    /// Starts at 1, so voting without tapping a star sends 1. It is not reset when the popup is
    /// re-enabled.
    /// </summary>
    private int Vote = 1;

    public static bool ShouldShow()
    {
        // Compares HasKey against true, so the result is simply whether the key exists.
        bool forceShow = true;
        return PlayerPrefs.HasKey(RatingPopupKey) == forceShow;
    }

    public static void SetShouldShowKey(bool status)
    {
        if (status)
        {
            PlayerPrefs.SetInt(RatingPopupKey, 1);
        }
        else if(PlayerPrefs.HasKey(RatingPopupKey))
        {
            PlayerPrefs.DeleteKey(RatingPopupKey);
        }

        PlayerPrefs.Save();
    }

    void OnEnable()
    {
        LoadTranslations();
        SetShouldShowKey(false);

        // Rebuilt from the inspector array on every enable so that IndexOf can locate the pressed
        // button.
        Stars = new List<Button>(StarButtons);
    }

    public void DidPressStar(Button star)
    {
        FillUpTo(star);
    }

    private void FillUpTo(Button star)
    {
        int starIndex = Stars.IndexOf(star);
        // Index 2 gives a vote of 3 and lights stars 0 to 2. A button not in the list gives index
        // -1, so Vote becomes 0 and the sprites stay unchanged.
        Vote = starIndex+1;

        if (starIndex != -1)
        {
            for (int i = 0; i < Stars.Count; i++)
            {
                Button iButton = Stars[i];
                Image sprite = iButton.GetComponent<Image>();

                if (i <= starIndex)
                {
                    sprite.sprite = StarOn;
                }
                else
                {
                    sprite.sprite = StarOff;
                }
            }
        }
        else
        {
            Debug.LogError("Failed to find index of " + star + " in the stars array.");
        }
    }

    public void DidPressVoteButton()
    {
        MainServerConnection.instance.SendRating(Vote);
        DidPressCloseButton();
    }

    public static void OpenWindowsRatingDialog(string windowsStoreAddress, string windowsPhoneAddress)
    {
        
    }

    public static void OpenMobileRatingDialog()
    {
        Application.OpenURL("market://details?id=com.MivaLor.LudoBlitz");
    }
    
    public void DidPressCloseButton() {
        gameObject.transform.parent.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public override void LoadTranslations()
    {
        Translated.TranslateText(Title, "RATE_TITLE");
        Translated.TranslateText(Subtitle, "RATE_SUBTITLE");
        Translated.TranslateText(Rate, "RATE_BUTTON");
        Translated.TranslateText(No, "RATE_NO_BUTTON");
    }
}
