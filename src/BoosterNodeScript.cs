/*
 * Handles a tap on one booster in the choose-boosters screen. It asks the player profile to
 * reserve that booster for the next game. When the profile reports no error, the slot manager
 * places the booster in a free slot and this node refreshes its count label. Each other error the
 * profile reports is shown as a popup through the scene script.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterNodeScript : MonoBehaviour {

    public Text NumberLabel;
    public BoosterType type = BoosterType.None;
    private PlayerProfileScript PlayerProfile;
    private BoosterSlotManagerScript BoosterSlotManager;
    private ChooseBoostersSceneScript SceneScript;
    
    // Use this for initialization
    void Start () {
        PlayerProfile = PlayerProfileScript.instance;
        // Both references come from the object named Choose Boosters Scene Manager.
        // GameObject.Find returns null when no active object has that name, so that object must be
        // active when Start runs.
        BoosterSlotManager = GameObject.Find("Choose Boosters Scene Manager").GetComponent<BoosterSlotManagerScript>();
        SceneScript = GameObject.Find("Choose Boosters Scene Manager").GetComponent<ChooseBoostersSceneScript>();
    }
    
    // Update is called once per frame
    void Update () {
	}

    public void SetBoosterCount(int boosterCount)
    {
        if (this.NumberLabel != null)
        {
            this.NumberLabel.text = string.Format("{0}", boosterCount);
        }
    }

    public void OnBoosterButtonClicked()
    {
        ChooseBoosterError error = ChooseBoosterError.None;
        // The profile decides first, and the slot manager is asked to place the booster only when
        // error comes back as None.
        this.PlayerProfile.ChooseBoosterForNextGame(this.type, out error);
        switch(error)
        {
        case ChooseBoosterError.None:
            {
                bool success = this.BoosterSlotManager.AddBooster(this.type);
                if (success)
                {
                    // The count is read back from the profile after placement, so the label shows
                    // what the profile now holds for this type.
                    this.SetBoosterCount(this.PlayerProfile.Boosters[type]);
                }
            }
            break;
        case ChooseBoosterError.NoBoosters:
            {
                this.SceneScript.ShowPopupWithType(PopupType.NotEnoughBoosters, null, 0f);
            }
            break;
        case ChooseBoosterError.CanNotChooseTwo:
            {
                this.SceneScript.ShowPopupWithType(PopupType.CanNotUse2Boosters, null, 0f);
            }
            break;
        // An unknown booster gets no popup and changes nothing on screen.
        case ChooseBoosterError.UnknownBooster:
            {
            }
            break;
        case ChooseBoosterError.AllBoosterSlotsFull:
            {
                this.SceneScript.ShowPopupWithType(PopupType.AllBoosterSlotsFull, null, 0f);
            }
            break;
        case ChooseBoosterError.AllBoosterSlotsAndExtraSlotFull:
            {
                this.SceneScript.ShowPopupWithType(PopupType.AllBoosterSlotsAndAdditionalSlotFull, null, 0f);
            }
            break;
        }
    }
}
