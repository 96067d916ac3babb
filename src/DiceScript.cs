/*
 * Drives the four coloured dice buttons and player panels for the player whose turn it is.
 * SetPlayerDiceWithColor picks the current player's button, panel and the dice animator in that
 * panel, then shrinks and disables the other players' controls; it must run before the other
 * public methods, which use those selections. Pressing roll disables the current dice and sends a
 * roll request with value 0. ProcessRollDice takes a rolled value from its caller, animates it and
 * writes it on all four buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiceScript : MonoBehaviour {


	private const int diceSides = 6;

	[Tooltip("RED Dice button object. Text component will be changed to value if existing.")]
	public Button diceButtonRed;
	[Tooltip("YELLOW Dice button object. Text component will be changed to value if existing.")]
	public Button diceButtonYellow;
	[Tooltip("BLUE Dice button object. Text component will be changed to value if existing.")]
	public Button diceButtonBlue;
	[Tooltip("GREEN Dice button object. Text component will be changed to value if existing.")]
	public Button diceButtonGreen;

	[Tooltip("RED player panel object")]
	public Image playerPanelRed;
	[Tooltip("YELLOW player panel object")]
	public Image playerPanelYellow;
	[Tooltip("BLUE player panel object")]
	public Image playerPanelBlue;
	[Tooltip("GREEN player panel object")]
	public Image playerPanelGreen;

	private Button currentPlayerDice;

    private bool currentPlayerDiceEnabled;
    /// <summary>
    /// True between SetDiceButtonStatus(true) and SetDiceButtonStatus(false); only that method
    /// changes it.
    /// </summary>
    public bool CurrentPlayerDiceEnabled 
    {
        get
        {
            return this.currentPlayerDiceEnabled;
        }
    }
	private Image currentPlayerPanel;
	private DiceAnimationScript diceAnimator;

	[Tooltip("Last value that was rolled.")]
	public int lastRoll = 0;

	void Start () {
		this.lastRoll = 0;
	}

	public void SetPlayerDiceWithColor(PawnColor playerColor) 
	{
		// A colour outside these four cases leaves the previous button and panel selected.
		switch(playerColor){
		case PawnColor.Red:
			this.currentPlayerDice = this.diceButtonRed;
			this.currentPlayerPanel = this.playerPanelRed;
			break;

		case PawnColor.Yellow:
			this.currentPlayerDice = this.diceButtonYellow;
			this.currentPlayerPanel = this.playerPanelYellow;
			break;

		case PawnColor.Blue:
			this.currentPlayerDice = this.diceButtonBlue;
			this.currentPlayerPanel = this.playerPanelBlue;
			break;

		case PawnColor.Green:
			this.currentPlayerDice = this.diceButtonGreen;
			this.currentPlayerPanel = this.playerPanelGreen;
			break;
		}

		// The animator is searched for among the panel's children, so each panel needs a
		// DiceAnimationScript below it for ProcessRollDice to work.
		this.diceAnimator = this.currentPlayerPanel.GetComponentInChildren<DiceAnimationScript>();

		this.DisableAllNonPlayerButtons();
		this.ScaleAllNonPlayerPanels();
	}

	private void ScaleAllNonPlayerPanels() 
	{
		if(this.currentPlayerPanel != this.playerPanelRed) {
			this.ScaleDownPanel(this.playerPanelRed);
		}

		if(this.currentPlayerPanel != this.playerPanelYellow) {
			this.ScaleDownPanel(this.playerPanelYellow);
		}

		if(this.currentPlayerPanel != this.playerPanelBlue) {
			this.ScaleDownPanel(this.playerPanelBlue);
		}

		if(this.currentPlayerPanel != this.playerPanelGreen) {
			this.ScaleDownPanel(this.playerPanelGreen);
		}
	}

	private void ScaleDownPanel(Image panel)
	{
		// Non-current panels shrink to 78% of their size; nothing in this class scales a panel
		// back up.
		panel.rectTransform.localScale = new Vector3(0.78f, 0.78f, 0.78f);
	}

	private void DisableAllNonPlayerButtons() 
	{
		if(this.diceButtonRed != this.currentPlayerDice) {
			this.DisableButton(this.diceButtonRed);
		}
		if(this.diceButtonYellow != this.currentPlayerDice) {
			this.DisableButton(this.diceButtonYellow);
		}
		if(this.diceButtonBlue != this.currentPlayerDice) {
			this.DisableButton(this.diceButtonBlue);
		}
		if(this.diceButtonGreen != this.currentPlayerDice) {
			this.DisableButton(this.diceButtonGreen);
		}
	}

	private void DisableButton(Button button)
	{
		button.interactable = false;
		// 0.65 matches the shrunk size that SetDiceButtonStatus(false) uses, so all inactive dice
		// look the same.
		float scale = 0.65f;
		button.transform.localScale = new Vector3(scale, scale, scale);

		Text buttonText = button.GetComponentInChildren<Text>();
		if(buttonText != null){
			// The text is cleared here, but the next ProcessRollDice writes the roll onto every
			// button, including disabled ones.
			buttonText.text = string.Empty;
		}
	}
	
	public void ProcessRollDice(int newDiceValue)
	{
		this.lastRoll = newDiceValue;

		this.diceAnimator.SetDiceValue(newDiceValue);

		UpdateButtonText();
	}
	public void DidPressRollButton()
    {
		SetDiceButtonStatus(false);	
		// The indicator goes on the panel for the colour TurnsScript holds as the current turn.
		LudoGameManager.instance.playerPanels[TurnsScript.instance.CurrentTurnColor].ShowDiceIndicator();
		// 0 is sent as the value; this method does not produce a roll itself.
		SendDiceRoll(0);
	}
	
	public void SendDiceRoll(int value)
    {
        MainServerConnection.instance.SendRollDiceRequest(value);
	}

	private void UpdateButtonText() 
	{
		// Every button is updated, not just the current one; a button without a Text child is
		// skipped.
		Text tRed = diceButtonRed.GetComponentInChildren<Text>();
		Text tYellow = diceButtonYellow.GetComponentInChildren<Text>();
		Text tBlue = diceButtonBlue.GetComponentInChildren<Text>();
		Text tGreen = diceButtonGreen.GetComponentInChildren<Text>();

		if(tRed != null){
			tRed.text = this.lastRoll.ToString();
		}
		if(tYellow != null){
			tYellow.text = this.lastRoll.ToString();
		}
		if(tBlue != null){
			tBlue.text = this.lastRoll.ToString();
		}
		if(tGreen != null){
			tGreen.text = this.lastRoll.ToString();
		}
	}

	public void SetDiceButtonStatus(bool status)
	{
		this.currentPlayerDiceEnabled = status;
		this.currentPlayerDice.interactable = status;
		if(status)
		{
			Text textComp = this.currentPlayerDice.GetComponentInChildren<Text>();
			if(textComp != null){
				// An enabled dice asks for a tap instead of showing a number. A disabled dice
				// shows the last roll, for example 4 after ProcessRollDice(4).
				textComp.text = "Tap";
			}
		}
		else
		{
			Text textComp = this.currentPlayerDice.GetComponentInChildren<Text>();
			if(textComp != null){
				textComp.text = this.lastRoll.ToString();
			}
		}

		float scale = 1.0f;
		if(!status)
		{
			scale = 0.65f;
		}
		this.currentPlayerDice.transform.localScale = new Vector3(scale, scale, scale);
	}
}
