/*
 * Places a chosen booster into the first empty regular slot. It falls back to the extra slot only
 * after EnableExtraBoosterSlot has set the flag, and it reports whether any slot accepted the
 * booster.
 */
using UnityEngine;

public class BoosterSlotManagerScript : MonoBehaviour {

    public BoosterSlotScript[] BoosterSlots;
    public BoosterSlotScript ExtraBoosterSlot;
    public bool HasEnabledExtraBooster = false;

    private SoundScript SoundManager;

    // Use this for initialization
    void Start () {
        this.SoundManager = this.GetComponent<SoundScript>();
    }
    
    // Update is called once per frame
    void Update () {
	}

    public void EnableExtraBoosterSlot()
    {
        this.HasEnabledExtraBooster = true;
        this.ExtraBoosterSlot.HideBuyButton();
    }

    public bool AddBooster(BoosterType booster)
    {
        bool success = false;

        if (this.SoundManager != null)
        {
            // The activation sound plays before any slot is checked, so it is heard even when
            // placement fails.
            this.SoundManager.PlaySoundBoosterActivate();
        }

        for (int i = 0; i < this.BoosterSlots.Length; ++i)
        {
            if (this.BoosterSlots[i].currentType == BoosterType.None)
            {
                success = this.BoosterSlots[i].AddBooster(booster);
                if (success)
                {
                    break;
                }
            }
        }
        // Example: with all three regular slots filled, the booster goes into the extra slot if it
        // is enabled; otherwise the method returns false.
        if (!success && this.HasEnabledExtraBooster)
        {
            success = this.ExtraBoosterSlot.AddBooster(booster);
        }

        return success;
    }
}
