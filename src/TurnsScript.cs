using UnityEngine;

/// <summary>
/// Keeps whose turn it is, which colour the local player plays, and how long the current turn has lasted.
/// </summary>
public class TurnsScript : MonoBehaviour
{
	public static TurnsScript instance;

	private PawnColor currentTurnColor;

	/// <summary>
	/// The colour of the player whose turn it is.
	/// </summary>
	public PawnColor CurrentTurnColor
	{
		get
		{
			return this.currentTurnColor;
		}
		set
		{
			this.currentTurnColor = value;
			this.TimeSinceTurnChange = 0.0f;
		}
	}

	/// <summary>
	/// The colour that the local player plays.
	/// </summary>
	public PawnColor CurrentPlayerColor { get; set; }

	/// <summary>
	/// The server position of the local player.
	/// </summary>
	public int currentPlayerPosition;

	public bool ShouldWaitForPawnSelection { get; set; }

	public float TimeSinceTurnChange { get; private set; }

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		this.TimeSinceTurnChange += Time.deltaTime;
	}
}
