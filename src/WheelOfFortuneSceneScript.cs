/*
 * Runs the wheel of fortune scene. The spin button starts a constant-speed spin and sends a spin
 * request. GetPrizeWithId then picks a slice for a prize id, and Update eases the wheel onto that
 * slice before showing the prize. The flags advance one way: pressed, spinning, prize chosen,
 * decelerating, shown. FixedUpdate loops the spin sound only until deceleration begins.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WheelOfFortuneSceneScript : MonoBehaviour {

	public Image WheelImage;
	public WheelOfFortunePrizeScript Prize;
	public GameObject YouWonTextObject;

	public float RotationSpeed = 10;
	public float MinRotation = 720;
	public Button SpinItButton;
	public Button ExitButton;

	/// <summary>
	/// Sixteen slices of 22.5° each, listed by index. Each value is a WheelOfFortunePrizeType
	/// number, and several prizes fill more than one slice.
	/// </summary>
	int[] Prizes = new int[16] {13, 5, 3, 11, 13, 12, 2, 11, 14, 12, 1, 11, 8, 12, 4, 11};

	/// <summary>
	/// Maps a prize number to every slice holding it, so 11 maps to 3, 7, 11 and 15; it is built
	/// once, on first use.
	/// </summary>
	Dictionary<int, List<int>> PrizeIndices;

	bool HasChosenPrize;
	bool ShouldSpin;
	bool ShouldStartDecelerating;
	bool HasShownPrize;
	bool SpinWheelPressed;
	float TargetAngle;
	WheelOfFortunePrizeType CurrentPrize;

	ScreenFadeInOut sceneFadeInOut;

	// Use this for initialization
	void Start () {
		
	}

	void Awake()
	{
		HasChosenPrize = false;
		ShouldSpin = false;
		ShouldStartDecelerating = false;
		HasShownPrize = false;
		SpinWheelPressed = false;

		YouWonTextObject.SetActive (false);

		// The scene needs an object tagged "Loading" that carries a ScreenFadeInOut.
		sceneFadeInOut = GameObject.FindGameObjectWithTag("Loading").GetComponent<ScreenFadeInOut>();
	}

	void CreatePrizeIndices()
	{
		if (PrizeIndices == null) {
			PrizeIndices = new Dictionary<int, List<int>>();
			for (int i = 0; i < Prizes.Length; i++) {
				int prizeIndex = Prizes[i];
				List<int> indices = null;
				if (!PrizeIndices.TryGetValue(prizeIndex, out indices)) {
					indices = new List<int>();
				}
				indices.Add(i);
				PrizeIndices[prizeIndex] = indices;
			}
		}
	}

    void LoopWheelSound()
    {
        var sfx = GetComponent<SoundScript>();
        if (sfx != null)
        {
            AudioSource source = sfx.GetLongestPlayingAudioSource();
            // The sound end at 1.469
            if (source != null && source.time > 1.469f)
            {
                // Jumps back about 0.32 s, so the sound keeps looping while the wheel turns at
                // full speed.
                source.time = 1.149f;
            }
        }
    }

	void FixedUpdate()
	{
		if (ShouldSpin && !ShouldStartDecelerating)
		{
			LoopWheelSound();
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if(ShouldSpin && !HasShownPrize) {
			float deltaAngle = TargetAngle - WheelImage.rectTransform.localRotation.eulerAngles.z;
			if(HasChosenPrize) {
				if(deltaAngle < 0) {
					deltaAngle += 360;
				}
				// MinRotation drops by the degrees turned, so braking starts after more than 540°
				// plus TargetAngle; a target of 157.5° brakes after 697.5°. A prize that arrives
				// late brakes at once.
				if(MinRotation + TargetAngle < 180) {
					ShouldStartDecelerating = true;
				}
			}

			if(ShouldStartDecelerating) {
				
				// Each frame turns a fraction of the remaining angle, so the wheel slows near the
				// target: 90° left, a 0.02 s frame and speed 10 give 0.09°.
				float newAngle = deltaAngle * Time.deltaTime * RotationSpeed * .005f + WheelImage.rectTransform.rotation.eulerAngles.z;
				WheelImage.rectTransform.rotation = Quaternion.Euler(Vector3.forward * newAngle);
				// Within 1° the prize is shown, and HasShownPrize then stops all further rotation.
				if(Mathf.Abs(deltaAngle) < 1) 
				{
					HasShownPrize = true;
					Prize.SetupForPrize(CurrentPrize);
					YouWonTextObject.SetActive (true);
				}
			} else {
				MinRotation-= RotationSpeed * Time.deltaTime;
				WheelImage.rectTransform.Rotate (0,0, RotationSpeed * Time.deltaTime); 
			}
		}
	}

    public void GetPrizeWithId(int prizeId)
    {
		CreatePrizeIndices ();
		List<int> indices = null;
		if (PrizeIndices.TryGetValue(prizeId, out indices)) {
			int rndIndex = 0;
			if(indices.Count > 0) {
				// Picks one of the prize's slices at random; slice 7 gives TargetAngle 157.5° and
				// prize 11.
				rndIndex = indices[Random.Range(0, indices.Count)];
			}
			HasChosenPrize = true;
			TargetAngle = rndIndex * (360.0f / Prizes.Length);
			CurrentPrize = (WheelOfFortunePrizeType)Prizes[rndIndex];
        }
		else 
		{
			// An unknown id stops Update from turning the wheel any further.
			ShouldSpin = false;
			if (PrizeIndices != null) {
				Debug.LogError("Prize with Id " + prizeId + " not contained in PrizeIndices (" + PrizeIndices.Count + ")");
			}
			else {
				Debug.LogError("PrizeIndices not initialized.");
			}
		}
    }

	public void OnSpinButtonPressed()
	{
		// Ignores repeat presses; the wheel starts spinning before any prize is chosen.
		if (!SpinWheelPressed) 
		{
			SpinWheelPressed = true;
			ShouldSpin = true;
			SpinItButton.gameObject.SetActive(false);
			ExitButton.gameObject.SetActive(true);
            MainServerConnection.instance.SendSpinWheelOfFortuneRequest();
            var sfx = GetComponent<SoundScript>();
            if (sfx != null)
            {
                sfx.PlaySoundWheel();
            }
        }
	}

	public void OnExitButtonPressed()
	{
		sceneFadeInOut.EndScene(false);
        MainServerConnection.instance.SendLeaveGameRequest();
	}
	
}
