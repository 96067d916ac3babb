using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The local player's profile, kept across scenes.
/// </summary>
public class PlayerProfileScript : MonoBehaviour
{
	public static PlayerProfileScript instance;

	public static int AvatarSideSize = 128;
	public static int AvatarSpriteSize = 128;

	public PawnColor DefaultColor = PawnColor.Red;
	public int CurrentServerPlayerPosition;
	public int CurrentGameBet;
	public int Money;
	public Dictionary<BoosterType, int> Boosters = new Dictionary<BoosterType, int>();

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}

	public void ChooseBoosterForNextGame(BoosterType type, out ChooseBoosterError error)
	{
		error = ChooseBoosterError.UnknownBooster;
	}

	public void ResetBoosterForNextGame(BoosterType type, bool isAdditionalSlot)
	{
	}
}
