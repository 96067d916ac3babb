using UnityEngine;
using UnityEngine.UI;

public class QuitPopupScript : MonoBehaviour {

	public static bool IsShown; // =false by defeault

	public static GameObject QuitPopupPrefab = null;

	//Message for translation
	public Text Message;

	//Yes No text for translation
	public Text Yes;
	public Text No;	

	public static void ShowPopup()
	{
		if (!IsShown) 
		{
			GameObject popup = GameObject.Instantiate(QuitPopupPrefab);

			Canvas gui = FindObjectOfType<Canvas>();
			// false keeps the prefab's local layout instead of its world position.
			popup.transform.SetParent(gui.transform, false);
        }
    }
	// Use this for initialization
	void Start () {
        // The flag is raised here, not in ShowPopup, so it stays false until the popup's first
        // frame.
        IsShown = true;
		
        //Translation
        Translated.TranslateText(Message, "QUIT_POPUP_MESSAGE");
        Translated.TranslateText(Yes, "YES");
        Translated.TranslateText(No, "NO");

    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape only closes the popup.
            DidPressCloseButton();
        }
    }

    //когда Да - надо закрывать окно и закрывать всю игру
    public void DidPressQuitButton()
	{
		Application.Quit();
        //надо закрывать попуп
        DidPressCloseButton();
    }

	public void DidPressCloseButton()
	{
		Destroy(gameObject);
		IsShown = false;
	}
	
}
