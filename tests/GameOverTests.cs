/*
 * Answers a started game with a gameOver response for two players, Ann at position 0 (red) and Bea
 * at 1 (yellow), then reads the GameOverSceneScript of the scene shown after four seconds. The two
 * point totals passed in decide whether Ann wins or loses.
 */
using Sfs2X;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : GameTest
{
	private static GameOverSceneScript ShowGameOver(int annPoints, int beaPoints)
	{
		// Ann's usedBoosters 1 and 3 show as the bomb and sniper sprites.
		GameServer.Respond("gameOver", Message.Object("players", Message.Array(
			Message.Object("position", 0, "pawnsKilled", 1, "points", annPoints, "pointsLost", 2, "name", "Ann", "id", 5, "usedBoosters", Message.Array(1, 3)),
			Message.Object("position", 1, "pawnsKilled", 0, "points", beaPoints, "pointsLost", 0, "name", "Bea", "id", 6, "usedBoosters", Message.Array()))));
		Engine.Run(4.0f);
		return Object.FindObjectOfType<GameOverSceneScript>();
	}

	private static float HolderHeight(string color)
	{
		return GameObject.Find(color + " Holder").transform.localPosition.y;
	}

	[Fact]
	public void AWinShowsTheScoresRanksAndBoostersThenTheWheelFollows()
	{
		StartGame();

		GameOverSceneScript gameOver = ShowGameOver(30, 12);

		Assert.Equal(Scenes.GameOver, Engine.SceneName);
		Assert.True(gameOver.YouWonImage.activeSelf);
		Assert.False(gameOver.IsTheWinnerImage.gameObject.activeSelf);
		Assert.Equal(new[] { "30", "1" }, new[] { gameOver.FinalScore.text, gameOver.EnemyPawnsHit.text });
		Assert.Equal(new[] { "Ann", "30", "Bea", "12" }, new[] { gameOver.redPlayerName.text, gameOver.redPlayerScore.text, gameOver.yellowPlayerName.text, gameOver.yellowPlayerScore.text });
		// 32 equals Ann's 30 points plus her 2 pointsLost, above Bea's 12 plus 0.
		Assert.Equal(new[] { "Ann", "32" }, new[] { gameOver.TopPointsGainedPlayerName.text, gameOver.TopPointsGainedPlayerValue.text });
		Assert.Equal(new[] { "bomb", "sniper" }, new[] { gameOver.usedBoosters[0].sprite.name, gameOver.usedBoosters[1].sprite.name });
		// The winner's holder stands at about 100 and the other at about 60; there is no Blue
		// holder for two players.
		Assert.InRange(HolderHeight("Red"), 99, 101);
		Assert.InRange(HolderHeight("Yellow"), 59, 61);
		Assert.Null(GameObject.Find("Blue Holder"));

		// Next enables the Loading cover at once; 1.2 seconds later the WheelOfFortune scene is
		// loaded.
		Engine.Press(gameOver.NextButtonHolder.GetComponentInChildren<Button>());
		Assert.True(GameObject.Find("Loading").GetComponent<Image>().enabled);
		Engine.Run(1.2f);
		Assert.Equal(Scenes.WheelOfFortune, Engine.SceneName);
	}

	[Fact]
	public void ALossNamesTheWinner()
	{
		StartGame();

		GameOverSceneScript gameOver = ShowGameOver(5, 20);

		Assert.False(gameOver.YouWonImage.activeSelf);
		Assert.True(gameOver.IsTheWinnerImage.gameObject.activeSelf);
		Assert.Equal("Bea", gameOver.winnerName.text);
		Assert.InRange(HolderHeight("Yellow"), 99, 101);
		Assert.InRange(HolderHeight("Red"), 59, 61);
	}
}
