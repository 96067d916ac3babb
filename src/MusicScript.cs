using UnityEngine;

/// <summary>
/// The background music: its AudioSource plays the music clip.
/// </summary>
public class MusicScript : MonoBehaviour
{
	/// <summary>
	/// Starts the scene's music, when the player has sound on.
	/// </summary>
	public static void StartMusic()
	{
		MusicScript music = FindObjectOfType<MusicScript>();
		if (music != null && SoundScript.GetSoundStatus())
		{
			music.GetComponent<AudioSource>().Play();
		}
	}
}
