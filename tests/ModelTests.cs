/*
 * These tests check the builders that turn server SFS data into client models, and the sound
 * toggle of the boosters scene. Each model test builds its input with the Message helpers and
 * calls a static factory or constructor directly, with no server exchange. The sound test loads
 * its scene itself and presses the button twice.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModelTests : EngineTest
{
	[Fact]
	public void TeleportDirectionsSkipOtherSpecialCells()
	{
		// Only entries with boosterType 7 count as teleports. The type 1 entry is skipped, so
		// three cells give two directions: forward, then backward.
		SFSArray cells = Message.Array(
			Message.Object("boosterType", 7, "forward", true),
			Message.Object("boosterType", 1, "forward", false),
			Message.Object("boosterType", 7, "forward", false));

		List<PositionAttribute> directions = TeleportScript.GetTeleportDirections(cells);

		Assert.Equal(new[] { PositionAttribute.TeleportForward, PositionAttribute.TeleportBackward }, directions);
	}

	[Fact]
	public void PlayerModelsAreSortedWithTheirBoostersAndWithoutPlayersLackingThem()
	{
		SFSArray players = Message.Array(
			Message.Object("id", 7, "name", "Bea", "position", 2, "selectedBoosters", Message.Array(6, 1)),
			Message.Object("id", 8, "name", "Cid", "position", 3),
			Message.Object("id", 5, "name", "Ann", "position", 0, "selectedBoosters", Message.Array(2, 3, 4, 5)));

		List<ServerPlayerModel> models = ServerPlayerModel.ConstructPlayerModelObjects(players);

		// Cid has no selectedBoosters and is dropped. The others are sorted by position, Ann at 0
		// before Bea at 2.
		Assert.Equal(new[] { "Ann", "Bea" }, models.ConvertAll(m => m.Nickname));
		Assert.Equal(new[] { 0, 2 }, models.ConvertAll(m => m.PlayerPosition));
		// Ids 2 to 5 map to Shield, LongShot, LuckyShot and Ghost. Bea's ids 6 and 1 keep their
		// given order, as ExtraMinute then Bomb.
		Assert.Equal(new[] { BoosterType.Shield, BoosterType.LongShot, BoosterType.LuckyShot, BoosterType.Ghost }, models[0].Boosters);
		Assert.Equal(new[] { BoosterType.ExtraMinute, BoosterType.Bomb }, models[1].Boosters);
	}

	[Fact]
	public void GameOverModelReadsPlayersAndFindsThemByPosition()
	{
		SFSObject gameOver = Message.Object("players", Message.Array(
			Message.Object("position", 1, "pawnsKilled", 2, "points", 40, "pointsLost", 5, "name", "Bea", "id", 8, "usedBoosters", Message.Array(3, 5)),
			Message.Object("position", 0, "pawnsKilled", 0, "points", 12, "pointsLost", 0, "name", "Ann", "id", 5, "usedBoosters", Message.Array(), "socialNetworkId", "fb5")));

		GameOverResponseModel model = new GameOverResponseModel(gameOver);

		GameOverPlayerModel bea = GameOverResponseModel.GetPlayerModelForNumber(1, model);
		// Bea's data has no socialNetworkId, so it reads as an empty string.
		Assert.Equal(new object[] { "Bea", 40, 5, 2, 8, string.Empty }, new object[] { bea.Name, bea.Points, bea.PointsLost, bea.PawnsKilled, bea.Id, bea.SocialNetworkId });
		Assert.Equal(new[] { BoosterType.LongShot, BoosterType.Ghost }, bea.UsedBoosters);
		Assert.Equal("fb5", GameOverResponseModel.GetPlayerModelForNumber(0, model).SocialNetworkId);
		// Players are found by their position field, not by array order. No player has position 3,
		// so the result is null.
		Assert.Null(GameOverResponseModel.GetPlayerModelForNumber(3, model));
	}

	[Fact]
	public void SoundButtonTogglesTheSavedSoundStatusAndItsSprite()
	{
		Engine.LoadScene(Scenes.ChooseBoosters);
		Engine.Frame();
		Image image = GameObject.Find("Sound").GetComponent<Image>();
		Assert.Equal("sound_on", image.sprite.name);

		Press("Sound");

		// The saved status turns false together with the sprite change.
		Assert.False(SoundScript.GetSoundStatus());
		Assert.Equal("sound_off", image.sprite.name);
		Press("Sound");
		Assert.True(SoundScript.GetSoundStatus());
		Assert.Equal("sound_on", image.sprite.name);
	}
}
