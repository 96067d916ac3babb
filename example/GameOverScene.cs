/*
 * Builds the Game Over scene and fills GameOverSceneScript's fields. Fields whose names follow a
 * pattern are set by SetField through reflection, and the rest are set directly. Each colour gets
 * a hidden holder (avatar, name, score) and a fixed rank place for the holder to move to. The
 * scene also adds the three "top player" rows, four used-booster slots, a sound source and the
 * Next button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Game Over scene: the player's score and title, each player's holder moving to its rank, the top
/// players, the boosters used, and the Next button.
/// </summary>
public static partial class Scenes
{
	public const string GameOver = "GameOverScene";

	private static void BuildGameOverScene()
	{
		AddPersistentObjects();
		AddLoadingCover();
		Add<MusicScript>("Music").gameObject.AddComponent<AudioSource>();

		GameObject canvas = Add<Canvas>("Canvas").gameObject;
		GameOverSceneScript gameOver = Add<GameOverSceneScript>("Game Over", canvas);
		AddSounds(gameOver.gameObject);
		// Movement speed used by GameOverSceneScript.
		gameOver.speed = 5;

		gameOver.PlayerScoreTitle = Add<Image>("Score Title", canvas);
		AddSounds(gameOver.PlayerScoreTitle.gameObject);
		gameOver.FinalScore = Add<Text>("Final Score", canvas);
		AddSounds(gameOver.FinalScore.gameObject);
		gameOver.EnemyPawnsHit = Add<Text>("Enemy Pawns Hit", canvas);
		// Each stat yields two fields, for example "TopPointsGained" sets
		// TopPointsGainedPlayerName and TopPointsGainedPlayerValue. GetField returns null for a
		// name the script lacks, so a mismatch throws a NullReferenceException here.
		foreach (string top in new[] { "TopEnemyPawnsHit", "TopPointsGained", "TopPointsLost" })
		{
			SetField(gameOver, top + "PlayerName", Add<Text>(top + " Name", canvas));
			Text value = Add<Text>(top + " Value", canvas);
			value.text = "0";
			SetField(gameOver, top + "PlayerValue", value);
		}
		gameOver.YouWonImage = Add<Image>("You Won", canvas).gameObject;
		gameOver.IsTheWinnerImage = Add<Image>("Is The Winner", canvas);
		gameOver.winnerName = Add<Text>("Winner Name", gameOver.IsTheWinnerImage.gameObject);

		// Indexed by each colour's int value, so the array holds one entry for each PawnColor
		// value from 0 to 3.
		gameOver.rankPlacePosition = new RectTransform[4];
		foreach (PawnColor color in Enum.GetValues(typeof(PawnColor)))
		{
			// Red becomes "redPlayer", giving the fields redPlayerHolder, redPlayerAvatar,
			// redPlayerName and redPlayerScore.
			string field = color.ToString().ToLower() + "Player";
			Image holder = Add<Image>(color + " Holder", canvas);
			// Every holder starts at y = -200, below all rank places, and inactive until the
			// script shows it.
			holder.transform.localPosition = new Vector3(0, -200, 0);
			AddSounds(holder.gameObject);
			SetField(gameOver, field + "Holder", holder);
			SetField(gameOver, field + "Avatar", Add<Image>("Avatar", holder.gameObject));
			SetField(gameOver, field + "Name", Add<Text>("Name", holder.gameObject));
			SetField(gameOver, field + "Score", Add<Text>("Score", holder.gameObject));
			holder.gameObject.SetActive(false);

			gameOver.rankPlacePosition[(int)color] = (RectTransform)Add("Rank Place " + (int)color, canvas).transform;
			// The rank places stack 40 apart: colour 0 at y 100, 1 at 60, 2 at 20 and 3 at -20.
			gameOver.rankPlacePosition[(int)color].localPosition = new Vector3(0, 100 - 40 * (int)color, 0);
		}

		gameOver.boostersUsedTitle = Add<Image>("Boosters Used", canvas);
		AddSounds(gameOver.boostersUsedTitle.gameObject);
		// Four slots for used boosters, disabled until the script fills them.
		gameOver.usedBoosters = new Image[4];
		for (int i = 0; i < gameOver.usedBoosters.Length; i++)
		{
			gameOver.usedBoosters[i] = Add<Image>("Used Booster " + i, gameOver.boostersUsedTitle.gameObject);
			gameOver.usedBoosters[i].enabled = false;
		}
		gameOver.GenericSoundSourceObject = Add<Image>("Sound Source", canvas);
		AddSounds(gameOver.GenericSoundSourceObject.gameObject);

		gameOver.NextButtonHolder = Add("Next Button Holder", canvas);
		AddButton("Next", gameOver.NextButtonHolder, gameOver.OnNextButtonPressed);
	}
}
