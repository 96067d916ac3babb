using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class responsible with muting/unmuting sound.
/// </summary>
public class SoundButtonScript : MonoBehaviour
{
	/// <summary>
	/// The sprite representing sound being on.
	/// </summary>
	public Sprite SoundOnSprite;
	
	/// <summary>
	/// The sprite representing sound being off.
	/// </summary>
	public Sprite SoundOffSprite;
	
	/// <summary>
	/// Called on the first frame of the instantiated class.
	/// </summary>
	private void Start()
	{
		// Check the status of Sound and update the button image accordingly.
		bool status = SoundScript.GetSoundStatus();
		// Syncs the icon with the stored sound setting when the button first appears.
		SetButtonImageStatus(status);
	}
	
	/// <summary>
	/// Action to perform when the button is pressed.
	/// </summary>
	public void DidToggleButton()
	{
		// Check the status of Sound, invert the flag and save it.
		bool status = SoundScript.GetSoundStatus();
		status = !status;
		
		// Update the button being shown. 
		SetButtonImageStatus(status);
		
		// Save the status in the user prefs.
		SoundScript.SetSoundStatus(status);
	}
	
	/// <summary>
	/// Sets the new button image (based on status).
	/// </summary>
	/// <param name="status">Status.</param>
	private void SetButtonImageStatus(bool status)
	{
		// Without an Image on this object the icon is left as it is, but the toggled setting is
		// still saved.
		Image imageUI = GetComponent<Image>();
		
		if(imageUI != null)
		{
			if(status)
			{
				imageUI.sprite = SoundOnSprite;
			}
			else
			{
				imageUI.sprite = SoundOffSprite;
			}
		}
	}
}
