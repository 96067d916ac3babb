/*
 * Drives the ChooseBoosters scene through its buttons. Pressing a booster node puts one of that
 * booster into the next empty slot, lowers the node's count and adds it to BoostersForNextGame; a
 * refused press shows a PopupScript of a given PopupType. The scene starts with 2 Bombs, 3
 * LongShots and enough coins that buying the 5000-coin fourth slot leaves 1000.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChooseBoostersTests : EngineTest
{
	public ChooseBoostersTests() : base(Scenes.ChooseBoosters)
	{
	}

	private static string Count(string node)
	{
		return GameObject.Find(node + " Node").GetComponent<BoosterNodeScript>().NumberLabel.text;
	}

	private static Image Slot(string name)
	{
		return GameObject.Find(name).GetComponent<Image>();
	}

	/// <summary>
	/// Null when no popup is shown; Close removes it.
	/// </summary>
	private static PopupType? ShownPopup()
	{
		PopupScript popup = Object.FindObjectOfType<PopupScript>();
		return popup == null ? (PopupType?)null : popup.CurrentType;
	}

	[Fact]
	public void ChosenBoostersFillTheSlotsAndLowerTheCounts()
	{
		Assert.Equal("2", Count("Bomb"));

		Press("Bomb Node");
		Press("Ghost Node");

		Assert.Equal("bomb", Slot("Booster Slot 1").sprite.name);
		Assert.True(Slot("Booster Slot 1").enabled);
		Assert.Equal("ghost", Slot("Booster Slot 2").sprite.name);
		Assert.Equal(new[] { "1", "1" }, new[] { Count("Bomb"), Count("Ghost") });
		Assert.Equal(new[] { BoosterType.Bomb, BoosterType.Ghost }, PlayerProfileScript.instance.BoostersForNextGame);
	}

	[Fact]
	public void EachRefusedChoiceShowsItsPopup()
	{
		// With no ExtraMinute to pick, the press is refused with NotEnoughBoosters.
		Press("ExtraMinute Node");
		Assert.Equal(PopupType.NotEnoughBoosters, ShownPopup());
		Press("Close");
		Assert.Null(ShownPopup());

		// A second Bomb is refused while only three slots exist; once the fourth slot is bought, a
		// second Bomb is accepted.
		Press("Bomb Node");
		Press("Bomb Node");
		Assert.Equal(PopupType.CanNotUse2Boosters, ShownPopup());
		Press("Close");

		// After Bomb, Shield and Ghost, the three slots are full: LongShot is refused and its
		// count stays 3.
		Press("Shield Node");
		Press("Ghost Node");
		Press("LongShot Node");
		Assert.Equal(PopupType.AllBoosterSlotsFull, ShownPopup());
		Assert.Equal("3", Count("LongShot"));
		Press("Close");

		// With the bought slot, LongShot goes into it, and LuckyShot then meets the popup for all
		// four slots full.
		Press("Buy");
		Press("Yes");
		Press("LongShot Node");
		Press("LuckyShot Node");
		Assert.Equal(PopupType.AllBoosterSlotsAndAdditionalSlotFull, ShownPopup());
	}

	[Fact]
	public void TheXButtonEmptiesItsSlotAndGivesTheBoosterBack()
	{
		Press("Bomb Node");
		// The slot's X button empties it, goes away itself and returns the Bomb, so the count is
		// back to 2.
		Engine.Press(GameObject.Find("Booster Slot 1").transform.FindChild("X").GetComponent<Button>());

		Assert.False(Slot("Booster Slot 1").enabled);
		Assert.Null(GameObject.Find("X"));
		Assert.Equal("2", Count("Bomb"));
		Assert.Empty(PlayerProfileScript.instance.BoostersForNextGame);
	}

	[Fact]
	public void TheFourthSlotCostsFiveThousandCoins()
	{
		Press("Buy");
		Assert.Equal(PopupType.BuyAdditionalSlot, ShownPopup());
		Press("Yes");

		Assert.Equal(1000, PlayerProfileScript.instance.Money);
		Assert.Null(GameObject.Find("Buy"));
		Press("Bomb Node");
		Press("Bomb Node");
		Assert.Equal("bomb", Slot("Booster Slot 2").sprite.name);
	}

	[Fact]
	public void TheFourthSlotIsRefusedWithFewerCoins()
	{
		// One coin short of the 5000 price: nothing is charged and Buy stays.
		PlayerProfileScript.instance.Money = 4999;

		Press("Buy");

		Assert.Equal(PopupType.NotEnoughCoinsClose, ShownPopup());
		Press("Close");
		Assert.Equal(4999, PlayerProfileScript.instance.Money);
		Assert.NotNull(GameObject.Find("Buy"));
	}
}
