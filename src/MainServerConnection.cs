using UnityEngine;
using Sfs2X.Entities.Data;

/// <summary>
/// The game's link to its server.
/// </summary>
public class MainServerConnection : MonoBehaviour
{
	public static MainServerConnection instance;

	public void SendRollDiceRequest(int value)
	{
	}

	public void SendBoosterRequest(string cmd, SFSObject paramObj)
	{
	}

	public void SendPromoCode(string code)
	{
	}

	public void SendRating(int rating)
	{
	}

	public void SendSpinWheelOfFortuneRequest()
	{
	}

	public void SendLeaveGameRequest()
	{
	}

	public void ExtensionEventFinished(float delay)
	{
	}
}
