/*
 * Drives one player's on-screen panel: score and name labels, avatar, a dice image with its roll
 * animation, a dice indicator and a turn timer image. The timer fills from 0 to 1 over 13.5
 * seconds, and the time spent paused is added on resume so the timer keeps pace with real time.
 * Only the panel for the local player's default color blocks raycasts, so only that panel takes
 * input.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Object = System.Object;

public class PlayerPanelScript : MonoBehaviour
{
	public Text LabelScore;
    public Text LabelName;
    public Image ImageDice;
    public Image AvatarContainer;
    public Image AvatarImage;
    public Image TurnTimerImage;
    public Image DiceIndicator;
    
    public PawnColor Color;

    private DiceAnimationScript diceAnimator;

    /// <summary>
    /// Kept apart from the image's fillAmount so the time spent paused can be added on resume.
    /// </summary>
    private float CurrentFillAmount;
    private float PauseTime;

    private void Awake()
    {
        this.diceAnimator = this.GetComponentInChildren<DiceAnimationScript>();

        if (this.Color == PlayerProfileScript.instance.DefaultColor)
        {
            this.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
        else
        {
            this.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
    }

    public void OnApplicationPause(bool pause) {
        if (pause) {
			PauseTime = Time.realtimeSinceStartup;
        } else {
            float TimePassed = (Time.realtimeSinceStartup - PauseTime);
            if (this.TurnTimerImage.IsActive() == true) {
                // Counts the time spent paused toward the timer; a 27-second pause adds 2.0, so
                // the next Update pushes the fill past 1 and it stops advancing.
                CurrentFillAmount += TimePassed / 13.5f;
            }
        }
    }

    private void Update() 
    {
        // Each frame adds deltaTime/13.5, so the timer reads 0.5 after 6.75 seconds and stops
        // updating once it reaches 1.
        if (this.TurnTimerImage.fillAmount < 1.0f && this.TurnTimerImage.IsActive() == true)
        {
            CurrentFillAmount += Time.deltaTime / 13.5f;

            this.TurnTimerImage.fillAmount = CurrentFillAmount;
        }        
    }

    
    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        if (this.Color == PlayerProfileScript.instance.DefaultColor)
        {
            return true;
        }

        return false;
    }

	public void SetPoints(Int32 points)
    {
		this.LabelScore.text = points.ToString();	
    }

	public void SetName(String name)
    {
		this.LabelName.text = name;
    }

    public void SetAvatar(Sprite avatarImage)
    {
        this.AvatarImage.color = UnityEngine.Color.white;
        this.AvatarImage.sprite = avatarImage;
    }

    public void ClearLabels()
    {
        this.LabelScore.text = string.Empty;
        this.LabelName.text = string.Empty;
    }

    public void SetAsCurrentPlayerPanel(bool isCurrentPlayerPanel)
    {
        // The current player's panel is scaled to 1.2 and every other panel to 0.7.
        float scale = 0.7f;
        if (isCurrentPlayerPanel == true)
        {
            scale = 1.2f;
        }

        this.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
    }

	public void StartAnimatingDice()
	{
        // Both the image and the backing value are reset so a new roll restarts the turn timer
        // from empty.
        this.TurnTimerImage.fillAmount = 0.0f;
        CurrentFillAmount = 0.0f;

		this.diceAnimator.StartRollingAnimation ();

        if (PlatformSpecificManager.IsDesktopPlatform() == false)
        {
            DiceIndicator.gameObject.transform.FindChild("DiceImage").GetComponent<Animator>().SetInteger("AnimationCode", 1);
        }
	}

	public void SetDiceValue(int newValue)
	{
		this.diceAnimator.SetDiceValue(newValue);

        if (PlatformSpecificManager.IsDesktopPlatform() == false)
        {
            // The animation code is offset by one from the dice value, and code 1 is the rolling
            // state; a roll of 4 sets code 5.
            DiceIndicator.gameObject.transform.FindChild("DiceImage").GetComponent<Animator>().SetInteger("AnimationCode", newValue + 1);
        }

        this.HideDiceIndicator();
	}

	public void ShowDice()
    {
		this.ImageDice.enabled = true;
        this.TurnTimerImage.gameObject.SetActive(true);
        this.AvatarContainer.gameObject.SetActive(false);
	}

    public void HideDice()
    {
        this.ImageDice.enabled = false;
        this.TurnTimerImage.gameObject.SetActive(false);
        this.TurnTimerImage.fillAmount = 0.0f;
        this.AvatarContainer.gameObject.SetActive(true);
    }

    public void ShowDiceIndicator()
    {
        if (PlatformSpecificManager.IsDesktopPlatform() == false)
        {
            this.DiceIndicator.GetComponent<Animator>().SetBool("shouldShow", true);
        }
    }

    public void HideDiceIndicator()
	{
        // Not limited to non-desktop platforms, unlike ShowDiceIndicator.
        this.DiceIndicator.GetComponent<Animator>().SetBool("shouldShow", false);
	}
}
