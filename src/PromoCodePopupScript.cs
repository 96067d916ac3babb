/*
 * Switches the promo-code popup between its entry and accepted panels based on the server reply,
 * and hides the popup together with its parent on close.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromoCodePopupScript : MonoBehaviour {
    public GameObject EnterCodePanel;
    public GameObject AcceptedPanel;

	// Use this for initialization
	public void Start ()
	{
	    EnterCodePanel.SetActive(true);
	}

    public void DidPressCloseButton() {
        // The parent is deactivated as well, so the surrounding container disappears with the
        // popup.
        gameObject.transform.parent.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void ProcessPromoCodeResponse(bool success)
    {
        if (success)
        {
            EnterCodePanel.SetActive(false);
            AcceptedPanel.SetActive(true);
        }
        else
        {
            // On failure the entry panel stays visible, and its script restores the Send button
            // and shows the retry prompt.
            PromoCodePopupEnterPanelScript codeScript = EnterCodePanel.GetComponent<PromoCodePopupEnterPanelScript>();
            if (codeScript != null)
            {
                codeScript.ProcessError();
            }
            else
            {
                Debug.LogError("Failed to find promo code enter panel script.");
            }
        }
    }
    
}
