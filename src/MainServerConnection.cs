/*
 * Connects to a SmartFox server, sends the client's extension requests and routes the server's
 * answers. Answers arrive through the event listener when Update calls ProcessEvents. Wheel and
 * promo code answers go straight to their scene scripts, while all others are queued and started
 * at most one per Update. A started response blocks the queue until something calls
 * ExtensionEventFinished, which also sets how long to wait before the next one. The object
 * survives scene loads, so the queue and the static instance outlive each scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
/// The game's link to its server: sends the game's requests, and hands the server's answers to the scene
/// scripts. Game responses are handled one at a time: the next waits until the handler of the current one
/// has called ExtensionEventFinished and its delay has passed.
/// </summary>
public class MainServerConnection : MonoBehaviour
{
	/// <summary>
	/// This is set in Awake, so the most recently awakened connection is the one used.
	/// </summary>
	public static MainServerConnection instance;

	public string Host = "localhost";
	public int Port = 9933;

	private SmartFox smartFox;
	/// <summary>
	/// Game responses wait here in arrival order, and the two fields below gate when the next one
	/// is taken.
	/// </summary>
	private Queue<BaseEvent> gameResponses = new Queue<BaseEvent>();
	private bool isHandlingResponse;
	private float nextResponseTime;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(this.gameObject);

		this.smartFox = new SmartFox();
		// The listener is registered before Start connects.
		this.smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, this.OnExtensionResponse);
	}

	void Start()
	{
		this.smartFox.Connect(this.Host, this.Port);
	}

	void Update()
	{
		// SmartFox dispatches its events here, so OnExtensionResponse runs inside this call and
		// can enqueue a response before the check below.
		this.smartFox.ProcessEvents();

		// A response starts only when none is running, one is waiting, and the delay has passed.
		if (!this.isHandlingResponse && this.gameResponses.Count > 0 && Time.time >= this.nextResponseTime)
		{
			this.isHandlingResponse = true;
			this.HandleGameResponse(this.gameResponses.Dequeue());
		}
	}

	/// <summary>
	/// The handler of the current game response is done: the next one may come after the delay.
	/// </summary>
	public void ExtensionEventFinished(float delay)
	{
		// Example: if this is called at Time.time 10 with delay 0.5, the next response starts on
		// the first Update at or after 10.5. A delay of 0 allows it on the next Update.
		this.isHandlingResponse = false;
		this.nextResponseTime = Time.time + delay;
	}

	public void SendRollDiceRequest(int value)
	{
		SFSObject paramObj = new SFSObject();
		paramObj.PutInt("value", value);
		this.Send("rollDice", paramObj);
	}

	public void SendMovePawnRequest(string pawnId)
	{
		SFSObject paramObj = new SFSObject();
		paramObj.PutUtfString("pawnId", pawnId);
		this.Send("movePawn", paramObj);
	}

	/// <summary>
	/// The caller builds the params; BoosterBase.SendBoosterRequest has already added boosterType.
	/// </summary>
	public void SendBoosterRequest(string cmd, SFSObject paramObj)
	{
		this.Send(cmd, paramObj);
	}

	public void SendPromoCode(string code)
	{
		SFSObject paramObj = new SFSObject();
		paramObj.PutUtfString("code", code);
		this.Send("promoCode", paramObj);
	}

	public void SendRating(int rating)
	{
		SFSObject paramObj = new SFSObject();
		paramObj.PutInt("rating", rating);
		this.Send("rating", paramObj);
	}

	public void SendSpinWheelOfFortuneRequest()
	{
		this.Send("spinWheel", new SFSObject());
	}

	public void SendLeaveGameRequest()
	{
		this.Send("leaveGame", new SFSObject());
	}

	private void Send(string cmd, SFSObject paramObj)
	{
		this.smartFox.Send(new ExtensionRequest(cmd, paramObj));
	}

	private void OnExtensionResponse(BaseEvent evt)
	{
		string cmd = (string)evt.Params["cmd"];
		SFSObject paramObj = (SFSObject)evt.Params["params"];

		// These two commands skip the queue and are handled at once, even while a game response is
		// still running.
		if (cmd == "spinWheel")
		{
			FindObjectOfType<WheelOfFortuneSceneScript>().GetPrizeWithId(paramObj.GetInt("prizeId"));
		}
		else if (cmd == "promoCode")
		{
			FindObjectOfType<PromoCodePopupScript>().ProcessPromoCodeResponse(paramObj.GetBool("success"));
		}
		else
		{
			// Every other command is queued, including ones that HandleGameResponse does not know;
			// its default case releases those.
			this.gameResponses.Enqueue(evt);
		}
	}

	private void HandleGameResponse(BaseEvent evt)
	{
		SFSObject paramObj = (SFSObject)evt.Params["params"];

		switch ((string)evt.Params["cmd"])
		{
			case "startGame":
				// The profile's server position is updated before ProcessStartGame is called.
				PlayerProfileScript.instance.CurrentServerPlayerPosition = paramObj.GetInt("playerPosition");
				FindObjectOfType<GameSceneScript>().ProcessStartGame(paramObj);
				break;
			case "rollDice":
				GameSceneScript.OnServerResponse(evt, GameSceneResponse.RollDice);
				break;
			case "nextPlayer":
				GameSceneScript.OnServerResponse(evt, GameSceneResponse.NextPlayer);
				break;
			case "movePawn":
				GameSceneScript.OnServerResponse(evt, GameSceneResponse.MovePawn);
				break;
			case "boardUpdate":
				GameSceneScript.OnServerResponse(evt, GameSceneResponse.BoardUpdate);
				break;
			case "useBooster":
				BoosterManagerScript.OnServerResponse(evt);
				break;
			// The shield and sticky cases notify the booster manager and then fall through to
			// default, which releases the queue at once. invisibleStart does not fall through, so
			// the queue stays held until ExtensionEventFinished is called.
			case "shieldStart":
				BoosterManagerScript.OnServerSpecialResponse(evt, BoosterSpecialResponse.ShieldStart);
				goto default;
			case "shieldEnd":
				BoosterManagerScript.OnServerSpecialResponse(evt, BoosterSpecialResponse.ShieldEnd);
				goto default;
			case "stickyStart":
				BoosterManagerScript.OnServerSpecialResponse(evt, BoosterSpecialResponse.StickyStart);
				goto default;
			case "stickyEnd":
				BoosterManagerScript.OnServerSpecialResponse(evt, BoosterSpecialResponse.StickyEnd);
				goto default;
			case "invisibleStart":
				BoosterManagerScript.OnServerSpecialResponse(evt, BoosterSpecialResponse.InvisibleStart);
				break;
			case "gameOver":
				// The queue stays held while the game over scene loads, and ShowGameOver releases
				// it.
				this.StartCoroutine(this.ShowGameOver(paramObj));
				break;
			default:
				// Nothing handles this response: go on with the next one.
				this.ExtensionEventFinished(0.0f);
				break;
		}
	}

	private IEnumerator ShowGameOver(SFSObject paramObj)
	{
		// Waiting for the load to finish lets FindObjectOfType see the new scene's
		// GameOverSceneScript.
		yield return SceneManager.LoadSceneAsync("GameOverScene");

		FindObjectOfType<GameOverSceneScript>().ProcessGameOver(paramObj);
		this.ExtensionEventFinished(0.0f);
	}
}
