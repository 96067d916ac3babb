/*
 * Shows the prize the wheel landed on. A booster icon is looked up by sprite name in the booster
 * icon sheet. Coin prizes swap that icon for a gold icon plus the amount as text, and the
 * five-shot prize adds an "x5" label. SetupForPrize also plays the award sound when a SoundScript
 * is on the same object. The wheel scene casts its slice numbers to this enum.
 */
using UnityEngine;
using UnityEngine.UI;

// NOTE: Prize value numbers have to be same as server side
public enum WheelOfFortunePrizeType {
	PrizeBomb 		= 1,
	PrizeShield 	= 2,
	PrizeLongShot 	= 3,
	PrizeLuckyShot 	= 4,
	PrizeGhost 		= 5,
	/// <summary>
	/// Values 6, 7, 9 and 10 are unused, so a cast from any of them matches no case below and gets
	/// a null sprite.
	/// </summary>
	PrizeLongShotX5 = 8,
	Prize50 		= 11,
	Prize100 		= 12,
	Prize300 		= 13,
	Prize10000 		= 14
}

public class WheelOfFortunePrizeScript : MonoBehaviour {

	public Image ImagePrize;
	public Text DefaultText;
	public Text GoldText;
    public Image ImageGold;

	public void SetupForPrize(WheelOfFortunePrizeType prize) {
		
			Sprite spritePrize = ImageForPrize(prize);
			ImagePrize.sprite = spritePrize;
			// The image is enabled for every prize first; the coin cases then hide it again in
			// favour of ImageGold.
			ImagePrize.enabled = true;
        var sfx = GetComponent<SoundScript>();
        if (sfx != null)
        {
            sfx.PlaySoundWheelAward();
        }
		// There is no default case, so an unknown value keeps only the image set above.
		switch (prize) {
		// Coin prizes show the amount as text over the gold icon; Prize300 writes "300".
		case WheelOfFortunePrizeType.Prize50:
			GoldText.text = "50";
	        GoldText.enabled = true;
            ImagePrize.enabled = false;
            ImageGold.enabled = true;
		break;
		case WheelOfFortunePrizeType.Prize100:
			GoldText.text = "100";
	        GoldText.enabled = true;
            ImagePrize.enabled = false;
            ImageGold.enabled = true;
		break;
		case WheelOfFortunePrizeType.Prize300:
			GoldText.text = "300";
	        GoldText.enabled = true;
            ImagePrize.enabled = false;
            ImageGold.enabled = true;
		break;
		case WheelOfFortunePrizeType.Prize10000:
			GoldText.text = "10000";
	        GoldText.enabled = true;
            ImagePrize.enabled = false;
            ImageGold.enabled = true;
		break;
		case WheelOfFortunePrizeType.PrizeLongShotX5:
            // The five-shot prize keeps the sniper icon and adds the "x5" label.
            DefaultText.text = "x5";
	        DefaultText.enabled = true;
		break;
		case WheelOfFortunePrizeType.PrizeBomb:
			// Single booster prizes move the icon's lower-left anchor to the corner; the other
			// anchor is left as set on the object.
			ImagePrize.rectTransform.anchorMin = new Vector2(0, 0);
		break;
		case WheelOfFortunePrizeType.PrizeShield:
			ImagePrize.rectTransform.anchorMin = new Vector2(0, 0);
		break;
		case WheelOfFortunePrizeType.PrizeLongShot:
			ImagePrize.rectTransform.anchorMin = new Vector2(0, 0);
		break;
		case WheelOfFortunePrizeType.PrizeLuckyShot:
			ImagePrize.rectTransform.anchorMin = new Vector2(0, 0);
		break;
		case WheelOfFortunePrizeType.PrizeGhost:
			ImagePrize.rectTransform.anchorMin = new Vector2(0, 0);
		break;
		}
	}

    private Sprite ImageForPrize(WheelOfFortunePrizeType prize)
    {
        string prizeImageName = null;
        // All coin prizes share "coins_big" and both long-shot prizes share "sniper"; an unknown
        // value leaves the name null, so no sprite matches.
        switch (prize)
        {
            case WheelOfFortunePrizeType.Prize50: prizeImageName = "coins_big";
                break;
            case WheelOfFortunePrizeType.Prize100: prizeImageName = "coins_big";
                break;
            case WheelOfFortunePrizeType.Prize300: prizeImageName = "coins_big";
                break;
            case WheelOfFortunePrizeType.Prize10000: prizeImageName = "coins_big";
                break;
            case WheelOfFortunePrizeType.PrizeLongShotX5: prizeImageName = "sniper";
                break;
            case WheelOfFortunePrizeType.PrizeBomb: prizeImageName = "bomb";
                break;
            case WheelOfFortunePrizeType.PrizeShield: prizeImageName = "shield";
                break;
            case WheelOfFortunePrizeType.PrizeLongShot: prizeImageName = "sniper";
                break;
            case WheelOfFortunePrizeType.PrizeLuckyShot: prizeImageName = "dice";
                break;
            case WheelOfFortunePrizeType.PrizeGhost: prizeImageName = "ghost";
                break;
            default:
                break;
        }

        Sprite prizeSprite = null;
	    // Loads the whole icon sheet on every call and takes the first sprite whose name matches
	    // exactly; if none matches, null is returned.
	    Sprite[] sprites =  Resources.LoadAll<Sprite>("Sprites/Boosters/Booster Icons");
        if (sprites != null) 
        {
            foreach (var sprite in sprites) 
            {
                if (sprite.name == prizeImageName) 
                {
                    prizeSprite = sprite;
                    break;
                }
            }
        }
        else 
        {
            Debug.LogError("Failed loading images at path Sprites/Boosters/Booster Icons");
        }
        return prizeSprite;
    }
}
