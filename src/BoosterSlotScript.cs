/*
 * Shows one booster slot. AddBooster fills it with the booster's sprite and an X button, and
 * pressing X empties it, tells the player profile to reset that booster and refreshes the scene's
 * counts. A slot can also carry a buy button for the extra slot, which opens either a purchase
 * popup or a not-enough-coins popup depending on the player's money.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterSlotScript : MonoBehaviour {

    public BoosterType currentType = BoosterType.None;
    public Button ButtonX;
    public Button ButtonAddAdditionalBoosterSlot;
    private Image ImageScript;
    private PlayerProfileScript PlayerProfile;
    public bool IsAdditionalSlot = false;
    private BoosterSlotManagerScript SlotManagerScript;
    
    // Use this for initialization
    void Start () {
        this.ImageScript = this.GetComponent<Image>();
        this.PlayerProfile = PlayerProfileScript.instance;
    }
    
    // Update is called once per frame
    void Update () {
	}

    public void HideBuyButton()
    {
        if (this.ButtonAddAdditionalBoosterSlot)
        {
            this.ButtonAddAdditionalBoosterSlot.gameObject.SetActive(false);
        }
    }

    public void OnAddAdditionalBoosterSlotButtonClicked()
    {
        ChooseBoostersSceneScript scene = GameObject.Find("Choose Boosters Scene Manager").GetComponent<ChooseBoostersSceneScript>();
        if (scene)
        {
            // Money equal to the price is enough; with a price of 100, exactly 100 coins opens the
            // buy popup.
            if (this.PlayerProfile.Money >= ChooseBoostersSceneScript.ExtraBoosterSlotPrice)
            {
                scene.ShowPopupWithType(PopupType.BuyAdditionalSlot, null, 0f);
            }
            else
            {
                scene.ShowPopupWithType(PopupType.NotEnoughCoinsClose, null, 0f);
            }
        }
    }

    public bool AddBooster(BoosterType booster)
    {
        bool success = false;
        // A slot that already holds a booster refuses it and returns false, so the manager moves
        // on to the next slot.
        if (this.currentType == BoosterType.None)
        {   
            Sprite sprite = BoosterScript.GetSpriteForType(booster);
            this.ImageScript.sprite = sprite;
            this.ImageScript.enabled = true;
            this.ButtonX.gameObject.SetActive(true);
            success = true;
            this.currentType = booster;
        }
        return success;
    }

    public void OnBoosterSlotXButtonPressed ()
    {
        this.ImageScript.enabled = false;
        this.ButtonX.gameObject.SetActive(false);

        // The reset runs while currentType still holds the removed booster, which is cleared only
        // at the end. IsAdditionalSlot tells the profile which kind of slot was emptied.
        this.PlayerProfile.ResetBoosterForNextGame(this.currentType, this.IsAdditionalSlot);
        ChooseBoostersSceneScript scene = GameObject.Find("Choose Boosters Scene Manager").GetComponent<ChooseBoostersSceneScript>();
        scene.UpdateBoostersCount();

        this.currentType = BoosterType.None;
    }
}
