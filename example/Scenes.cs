using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds each scene's objects and sets the fields that the Unity inspector would set.
/// </summary>
public static partial class Scenes
{
	public const string ChooseBoosters = "ChooseBoostersScene";
	public const string Game = "GameScene";

	public static void Register()
	{
		Engine.RegisterScene(ChooseBoosters, BuildChooseBoostersScene);
		Engine.RegisterScene(Game, BuildGameScene);
		Engine.RegisterScene(GameOver, BuildGameOverScene);
		Engine.RegisterScene(WheelOfFortune, BuildWheelOfFortuneScene);
	}

	/// <summary>
	/// The objects that live across scenes: the server connection and the player's profile.
	/// </summary>
	private static void AddPersistentObjects()
	{
		if (MainServerConnection.instance == null)
		{
			Add<MainServerConnection>("Server Connection");
		}
		if (PlayerProfileScript.instance == null)
		{
			PlayerProfileScript profile = Add<PlayerProfileScript>("Player Profile");
			profile.Money = 6000;
			profile.Boosters[BoosterType.Bomb] = 2;
			profile.Boosters[BoosterType.Shield] = 1;
			profile.Boosters[BoosterType.LongShot] = 3;
			profile.Boosters[BoosterType.LuckyShot] = 1;
			profile.Boosters[BoosterType.Ghost] = 2;
			profile.Boosters[BoosterType.ExtraMinute] = 0;
		}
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

	private static Button AddButton(string name, GameObject parent, Action onClick)
	{
		Button button = Add<Button>(name, parent);
		button.gameObject.AddComponent<Image>();
		Add<Text>("Text", button.gameObject);
		button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>
	/// An AudioSource and a SoundScript whose clips are blank placeholders named after their fields.
	/// </summary>
	private static SoundScript AddSounds(GameObject gameObj)
	{
		gameObj.AddComponent<AudioSource>();
		SoundScript sounds = gameObj.AddComponent<SoundScript>();
		foreach (FieldInfo field in typeof(SoundScript).GetFields())
		{
			AudioClip clip = new AudioClip();
			clip.name = field.Name;
			field.SetValue(sounds, clip);
		}
		return sounds;
	}

	/// <summary>
	/// The screen cover that the scene scripts find by its "Loading" tag.
	/// </summary>
	private static void AddLoadingCover()
	{
		ScreenFadeInOut cover = Add<ScreenFadeInOut>("Loading");
		cover.gameObject.tag = "Loading";
		cover.gameObject.AddComponent<Image>().enabled = false;
		cover.LoadingText = Add<Text>("Loading Text", cover.gameObject).gameObject;
		cover.LoadingText.SetActive(false);
	}

	/// <summary>
	/// A blank placeholder sprite named after its art.
	/// </summary>
	private static Sprite BlankSprite(string name)
	{
		Sprite sprite = new Sprite();
		sprite.name = name;
		return sprite;
	}

	private static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name).SetValue(target, value);
	}
}
