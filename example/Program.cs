using System;
using UnityEngine;

/// <summary>
/// Starts the engine stand-in with the game's scenes and plays the server's side of a short game.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.LoadScene(Scenes.ChooseBoosters);
		Engine.Frame();
		Console.WriteLine("Scene: " + Engine.SceneName);
	}
}
