using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The local player's profile, kept across scenes: coins, boosters, and the boosters chosen for the next game.
/// </summary>
public class PlayerProfileScript : MonoBehaviour
{
	public static PlayerProfileScript instance;

	public static int AvatarSideSize = 128;
	public static int AvatarSpriteSize = 128;

	private const int BoosterSlotCount = 3;

	public PawnColor DefaultColor = PawnColor.Red;
	public int CurrentServerPlayerPosition;
	public int CurrentGameBet;
	public int Money;

	/// <summary>
	/// How many boosters of each kind the player has.
	/// </summary>
	public Dictionary<BoosterType, int> Boosters = new Dictionary<BoosterType, int>();

	public List<BoosterType> BoostersForNextGame = new List<BoosterType>();
	public bool HasExtraBoosterSlot;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// Takes one booster of the kind for the next game, unless the error says why it can't.
	/// </summary>
	public void ChooseBoosterForNextGame(BoosterType type, out ChooseBoosterError error)
	{
		error = ChooseBoosterError.None;

		if (!this.Boosters.ContainsKey(type))
		{
			error = ChooseBoosterError.UnknownBooster;
		}
		else if (this.Boosters[type] <= 0)
		{
			error = ChooseBoosterError.NoBoosters;
		}
		else if (this.HasExtraBoosterSlot && this.BoostersForNextGame.Count >= BoosterSlotCount + 1)
		{
			error = ChooseBoosterError.AllBoosterSlotsAndExtraSlotFull;
		}
		else if (!this.HasExtraBoosterSlot && this.BoostersForNextGame.Count >= BoosterSlotCount)
		{
			error = ChooseBoosterError.AllBoosterSlotsFull;
		}
		else if (!this.HasExtraBoosterSlot && this.BoostersForNextGame.Contains(type))
		{
			error = ChooseBoosterError.CanNotChooseTwo;
		}
		else
		{
			this.BoostersForNextGame.Add(type);
			this.Boosters[type] -= 1;
		}
	}

	/// <summary>
	/// Gives back a booster chosen for the next game.
	/// </summary>
	public void ResetBoosterForNextGame(BoosterType type, bool isAdditionalSlot)
	{
		if (this.BoostersForNextGame.Remove(type))
		{
			this.Boosters[type] += 1;
		}
	}
}
