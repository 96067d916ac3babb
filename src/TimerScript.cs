/*
 * Counts a session down each frame and shows it as minutes:seconds, in red under eleven seconds
 * with a click for each second there. It calls the delegate passed to StartCounting once time is
 * up. Time spent paused is subtracted on resume, and ShowGameOver swaps the label for a game-over
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;


public class TimerScript : Translated
{
	public delegate void TimerRanOutDelegate();

	public Image PopupBackground;
	public Text TimerText;

	private TimerRanOutDelegate timerDelegate;
	private int lastCountedSecond;

	public float RemainingTime 
	{ 
		get; set; 
	}

	private float PauseTime;

	private bool isRunning;

	private void Awake()
	{
		this.isRunning = false;
	}

	private void Update()
	{
		if (this.isRunning)
		{
			RemainingTime -= Time.deltaTime;

			this.CheckForEnd();

			// CheckForEnd may have stopped the timer, and skipping the label update keeps the
			// times-up text from being overwritten.
			if (this.isRunning)
			{
				this.UpdateTimeLabel ();
				this.PlayCountdownSound ();
			}
		}
	}

	public void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			PauseTime = Time.realtimeSinceStartup;
		}
		else
		{
			float differenceOfPause = Time.realtimeSinceStartup - PauseTime;
			// The gap since the pause is charged to the timer only when it is running on resume.
			if (this.isRunning)
			{
				RemainingTime -= differenceOfPause;
			}
		}
	}

	public void StartCounting(int sessionTime, TimerRanOutDelegate timeOutDelegate)
	{
		RemainingTime = sessionTime;
		lastCountedSecond = sessionTime;

		this.timerDelegate = timeOutDelegate;
		this.isRunning = true;
	}

	public void StopCounting()
	{
		this.isRunning = false;
		RemainingTime = 0;
	}

	public void AddTime(int seconds)
	{
		RemainingTime += seconds;
		lastCountedSecond += seconds;
	}

	private void CheckForEnd()
	{
		// The run ends at one second, not zero, so a 60-second session reaches times-up after
		// about 59 seconds.
		if (RemainingTime <= 1)
		{
			this.isRunning = false;
			Translated.TranslateText(this.TimerText, "TIMES_UP");

			if (this.timerDelegate != null)
			{
				this.timerDelegate();
			}
			else
			{
				Debug.LogError("No timer end delegate set.");
			}
		}
	}

	public void ShowGameOver()
	{
		Translated.TranslateText(this.TimerText, "GAME_OVER");

		this.TimerText.color = Color.white;
		this.PopupBackground.gameObject.SetActive(true);

		AnimatedExpandingTextScript animationScript = this.TimerText.GetComponent<AnimatedExpandingTextScript>();
		if (animationScript != null)
		{
			animationScript.StartExpansion();
		}
		else
		{
			Debug.Log("Failed to find the animated expanding text component.");
		}
	}
	
	private void UpdateTimeLabel()
	{
		int minutes = Mathf.FloorToInt(RemainingTime / 60.0f);
		int seconds = Mathf.FloorToInt(RemainingTime - minutes * 60);
		
		string format = string.Format("{0:00}:{1:00}", minutes, seconds);
		this.TimerText.text = format;
		
		if (RemainingTime < 11)
		{
			this.TimerText.color = Color.red;
		}
		else
		{
			this.TimerText.color = Color.black;
		}
	}

	private void PlayCountdownSound()
	{
		// Truncation turns, say, 10.98 into 10, which differs from the stored second, so one click
		// plays and 10 is stored until the value reaches 9.
		if (this.RemainingTime < 11 && lastCountedSecond != (int)this.RemainingTime)
		{
			lastCountedSecond = (int)this.RemainingTime;
			LudoGameManager.instance.SoundManager.PlaySoundTimerClick();
		}
	}
}
