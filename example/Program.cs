/*
 * Registers the scenes, then plays a scripted session. It loads each scene, presses buttons and
 * taps objects by name, and feeds the server's replies through Server and GameServer.Respond.
 * Engine.Frame and Engine.Run advance time between steps, and each stage ends by printing what the
 * labels show. Each reply comes right after the client action that awaits it, and the runs give
 * the scene scripts time to animate before anything is read.
 */
using System;
using Sfs2X;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the engine stand-in with the game's scenes and plays the server's side of a short game: the
/// Choose Boosters scene, a game between Ann (this client) and Bea, the Game Over scene and the Wheel of
/// Fortune. It prints what each screen shows.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();

		Engine.LoadScene(Scenes.ChooseBoosters);
		Engine.Frame();
		// Two presses fill Booster Slot 1 and Booster Slot 2 in order, which the next print reads
		// back.
		Press("Bomb Node");
		Press("LongShot Node");
		PlayerProfileScript profile = PlayerProfileScript.instance;
		Console.WriteLine("Choose Boosters: chosen {0}, {1}; bombs left {2}, long shots left {3}, coins {4}",
			Find<Image>("Booster Slot 1").sprite.name, Find<Image>("Booster Slot 2").sprite.name,
			Find<BoosterNodeScript>("Bomb Node").NumberLabel.text, Find<BoosterNodeScript>("LongShot Node").NumberLabel.text, profile.Money);

		Engine.LoadScene(Scenes.Game);
		Engine.Frame();
		// Ann sits at server position 0 with the two boosters chosen above, and Bea at 1 with a
		// Ghost, with 120 left on the timer and three teleports.
		Server.StartGame(0, 120, Server.Teleports(true, true, false),
			Server.Player(5, "Ann", 0, (int)profile.BoostersForNextGame[0], (int)profile.BoostersForNextGame[1]),
			Server.Player(6, "Bea", 1, (int)BoosterType.Ghost));
		Engine.Run(0.5f);
		Console.WriteLine("Game: {0} plays Red, {1} plays Yellow, time left {2}",
			Find<PlayerPanelScript>("Red Player Panel").LabelName.text, Find<PlayerPanelScript>("Yellow Player Panel").LabelName.text,
			Find<TimerScript>("Timer").TimerText.text);

		// A roll of 6 moves pawn "01" to position 0 with 11 points.
		PlayAnnsTurn(6, Server.Pawn(0, 1, 0, 11), 11);
		PrintPawn("Red Green Pawn");

		Server.NextPlayer(1);
		Server.RollDice(4);
		Engine.Run(0.5f);
		Console.WriteLine("Bea rolls 4: no pawn of hers can leave home");

		// A roll of 3 moves the same pawn to position 3 with 14 points.
		PlayAnnsTurn(3, Server.Pawn(0, 1, 3, 14), 14);
		PrintPawn("Red Green Pawn");

		// Press the Bomb, tap cell 10 of Red's path, then echo the use with cellIndex 10.
		// BoosterBomb maps that index back to the same position by its owner colour.
		Engine.Press(BoosterManagerScript.BoostersPerPlayer[PawnColor.Red].Find(b => b.Type == BoosterType.Bomb).GetComponent<Button>());
		Engine.Tap(PositionsManagerScript.instance.GetPositionForIndex(10, PawnColor.Red).gameObject);
		Server.UseBooster(BoosterType.Bomb, 0, "cellIndex", 10);
		Engine.Run(0.5f);
		Console.WriteLine("Ann places a bomb on {0}", PositionsManagerScript.instance.GetAttributedPositions()[0].name);

		GameServer.Respond("gameOver", Message.Object("players", Message.Array(
			Message.Object("position", 0, "pawnsKilled", 0, "points", 14, "pointsLost", 0, "name", "Ann", "id", 5, "usedBoosters", Message.Array((int)BoosterType.Bomb)),
			Message.Object("position", 1, "pawnsKilled", 0, "points", 0, "pointsLost", 0, "name", "Bea", "id", 6, "usedBoosters", Message.Array()))));
		// 3.5 seconds gives the holders time to move to their rank places before the labels are
		// read.
		Engine.Run(3.5f);
		Console.WriteLine("Game Over: {0}; your score {1}; Red {2} {3}, Yellow {4} {5}; most points gained by {6}",
			Find<GameOverSceneScript>("Game Over").YouWonImage.activeSelf ? "you won" : Find<Text>("Winner Name").text + " won",
			Find<Text>("Final Score").text, Find<Text>("Red Holder/Name").text, Find<Text>("Red Holder/Score").text,
			Find<Text>("Yellow Holder/Name").text, Find<Text>("Yellow Holder/Score").text, Find<Text>("TopPointsGained Name").text);

		Press("Next");
		Engine.Run(1.5f);
		Press("Spin It");
		GameServer.Respond("spinWheel", Message.Object("prizeId", 12));
		Engine.Run(6.0f);
		Console.WriteLine("Wheel of Fortune: {0} {1} coins", Find<Text>("You Won").gameObject.activeSelf ? "you won" : "no prize yet,", Find<Text>("Gold Text").text);

		Press("Exit");
		Engine.Run(0.5f);
		// The last message in the inbox is the one sent by Exit.
		Console.WriteLine("Left the game: the server got {0}", GameServer.Inbox[GameServer.Inbox.Count - 1].Command);
	}

	/// <summary>
	/// One turn for Ann: the server names position 0 current, Ann presses her dice, and the server
	/// sends the value. Ann then taps her pawn, and the server confirms the move with Ann's points
	/// and Bea's 0.
	/// </summary>
	private static void PlayAnnsTurn(int diceValue, Sfs2X.Entities.Data.SFSObject pawn, int points)
	{
		Server.NextPlayer(0);
		Engine.Run(0.2f);
		Press("Red Dice Button");
		Server.RollDice(diceValue);
		Engine.Run(0.2f);
		Console.WriteLine("Ann rolls {0}", Find<Button>("Red Dice Button").GetComponentInChildren<Text>().text);
		Engine.Tap(GameObject.Find("Red Green Pawn"));
		Server.MovePawn(new[] { pawn }, Server.Points(0, points), Server.Points(1, 0));
		Engine.Run(1.5f);
	}

	private static void PrintPawn(string name)
	{
		PawnScript pawn = Find<PawnScript>(name);
		Console.WriteLine("{0} stands on {1} (index {2}); Ann's points {3}", name, pawn.PreviousPosition.name, pawn.PositionIndex,
			Find<PlayerPanelScript>("Red Player Panel").LabelScore.text);
	}

	private static void Press(string name)
	{
		Engine.Press(Find<Button>(name));
		Engine.Frame();
	}

	/// <summary>
	/// The path's first name is found with GameObject.Find and each later segment under it with
	/// FindChild, so "Red Holder/Name" reaches the holder's Name child. A missing name throws a
	/// NullReferenceException.
	/// </summary>
	private static T Find<T>(string path)
	{
		string[] names = path.Split('/');
		Transform found = GameObject.Find(names[0]).transform;
		for (int i = 1; i < names.Length; i++)
		{
			found = found.FindChild(names[i]);
		}
		return found.GetComponent<T>();
	}
}
