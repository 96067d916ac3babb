/*
 * Plays sound effects on the object's own AudioSource, with the on/off setting kept in PlayerPrefs
 * so it lasts between runs. Each public PlaySound method hands its inspector-assigned clip to the
 * private PlaySound, which checks the setting on every call, so a change applies to the next
 * sound.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sound effects on the object's AudioSource, unless the player turned sound off.
/// </summary>
public class SoundScript : MonoBehaviour
{
	private static string SoundStatusKey = "SOUND_STATUS";

	public AudioClip BoosterActivate;
	public AudioClip BoosterUse;
	public AudioClip BoostersUsed;
	public AudioClip Dice;
	public AudioClip GameOverLose;
	public AudioClip GameOverTitleAppear;
	public AudioClip GameOverWin;
	public AudioClip PawnDeath;
	public AudioClip PawnFinish;
	public AudioClip PlayerScoresAppear;
	public AudioClip PopupDisconnected;
	public AudioClip RatingAligning;
	public AudioClip RatingPositioned;
	public AudioClip TimerClick;
	public AudioClip Wheel;
	public AudioClip WheelAward;

	public static bool GetSoundStatus()
	{
		// A missing key counts as 1, so sound is on until the player turns it off.
		return PlayerPrefs.GetInt(SoundStatusKey, 1) > 0;
	}

	public static void SetSoundStatus(bool status)
	{
		PlayerPrefs.SetInt(SoundStatusKey, status ? 1 : 0);
		// Save writes the setting at once.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Searches this object and its children for the playing source that has played furthest by its
	/// time; null when none plays.
	/// </summary>
	public AudioSource GetLongestPlayingAudioSource()
	{
		AudioSource longest = null;
		foreach (AudioSource source in this.GetComponentsInChildren<AudioSource>())
		{
			if (source.isPlaying && (longest == null || source.time > longest.time))
			{
				longest = source;
			}
		}
		return longest;
	}

	public void PlaySoundBoosterActivate()
	{
		this.PlaySound(this.BoosterActivate);
	}

	public void PlaySoundBoosterUse()
	{
		this.PlaySound(this.BoosterUse);
	}

	public void PlaySoundBoostersUsed()
	{
		this.PlaySound(this.BoostersUsed);
	}

	public void PlaySoundDice()
	{
		this.PlaySound(this.Dice);
	}

	public void PlaySoundGameOverLose()
	{
		this.PlaySound(this.GameOverLose);
	}

	public void PlaySoundGameOverTitleAppear()
	{
		this.PlaySound(this.GameOverTitleAppear);
	}

	public void PlaySoundGameOverWin()
	{
		this.PlaySound(this.GameOverWin);
	}

	public void PlaySoundPawnDeath()
	{
		this.PlaySound(this.PawnDeath);
	}

	public void PlaySoundPawnFinish()
	{
		this.PlaySound(this.PawnFinish);
	}

	public void PlaySoundPlayerScoresAppear()
	{
		this.PlaySound(this.PlayerScoresAppear);
	}

	public void PlaySoundPopupDisconnected()
	{
		this.PlaySound(this.PopupDisconnected);
	}

	public void PlaySoundsRatingAligning()
	{
		this.PlaySound(this.RatingAligning);
	}

	public void PlaySoundRatingPositioned()
	{
		this.PlaySound(this.RatingPositioned);
	}

	public void PlaySoundTimerClick()
	{
		this.PlaySound(this.TimerClick);
	}

	public void PlaySoundWheel()
	{
		this.PlaySound(this.Wheel);
	}

	public void PlaySoundWheelAward()
	{
		this.PlaySound(this.WheelAward);
	}

	private void PlaySound(AudioClip clip)
	{
		// Fetched on each call; a missing source, a null clip or sound turned off makes the call
		// do nothing.
		AudioSource source = this.GetComponent<AudioSource>();
		if (GetSoundStatus() && clip != null && source != null)
		{
			// Every effect shares this one source, so a new clip cuts off the one still playing.
			source.clip = clip;
			source.Play();
		}
	}
}
