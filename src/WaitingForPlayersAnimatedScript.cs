/*
 * Shows a waiting label whose text cycles through zero to three trailing dots while animation is
 * on. The label stays hidden until ShouldAnimate(true) enables it and resets it to the base text.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitingForPlayersAnimatedScript : MonoBehaviour {

    public Text TextObject;

    string OriginalString = string.Empty;
    float DotAnimationDuration = 0.5f;
    bool Animating;
    int DotCount;
    float TimePassed;

    void Start()
    {
        Animating = false;
        TextObject.enabled = false;
    }

    public void SetTranslation(string text)
    {
        // This only stores the text; what is shown changes on the next dot step or on
        // ShouldAnimate(true).
        OriginalString = text;
    }

    void Update()
    {
        if (Animating)
        {
            TimePassed += Time.deltaTime;
            if (TimePassed > DotAnimationDuration)
            {
                TimePassed = 0.0f;
                DotCount += 1;
                // The dot count cycles 1, 2, 3, 0, advancing each time more than 0.5 s has
                // accumulated.
                if (DotCount > 3)
                {
                    DotCount = 0;
                }
                TextObject.text = OriginalString;
                for (int i = 0; i < DotCount; i++)
                {
                    TextObject.text += ".";
                }
            }
        }
    }

    public void ShouldAnimate(bool newValue)
    {
        Animating = newValue;
        TextObject.enabled = Animating;
        if (Animating)
        {
            DotCount = 0;
            TimePassed = 0.0f;
            TextObject.text = OriginalString;
        }
    }
}
