using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds each scene's objects and sets the fields that the Unity inspector would set.
/// </summary>
public static partial class Scenes
{
	public const string ChooseBoosters = "ChooseBoostersScene";

	public static void Register()
	{
		Engine.RegisterScene(ChooseBoosters, BuildChooseBoostersScene);
	}

	/// <summary>
	/// The objects that live across scenes: the server connection and the player's profile.
	/// </summary>
	private static void AddPersistentObjects()
	{
		if (PlayerProfileScript.instance == null)
		{
			Add<PlayerProfileScript>("Player Profile");
		}
	}

	private static void BuildChooseBoostersScene()
	{
		AddPersistentObjects();
	}

	private static GameObject Add(string name, GameObject parent = null)
	{
		GameObject gameObj = new GameObject(name);
		if (parent != null)
		{
			gameObj.transform.SetParent(parent.transform, false);
		}
		return gameObj;
	}

	private static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		return Add(name, parent).AddComponent<T>();
	}
}
