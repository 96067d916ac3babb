/*
 * Builds the Choose Boosters scene in code and wires every component reference and button
 * listener; Register hands this method to Engine.RegisterScene as the scene's builder. It first
 * makes sure the profile and server connection exist, then puts the slot manager and the scene
 * script on one manager object under the canvas. The booster slots, one node per listed booster,
 * the yes/no popup, the language popup template and the sound toggle follow. The popups start
 * inactive and are shown later by their scripts or the Language button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Choose Boosters scene: a node per booster with its count, 3 slots and the extra slot, and the popup.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Node order and membership: each listed type gets a node named type + " Node", such as "Bomb
	/// Node", which Program finds by that name. Sticky is not listed, so it gets no node.
	/// </summary>
	private static readonly BoosterType[] BoosterNodes = { BoosterType.Bomb, BoosterType.Shield, BoosterType.LongShot, BoosterType.LuckyShot, BoosterType.Ghost, BoosterType.ExtraMinute };

	private static void BuildChooseBoostersScene()
	{
		AddPersistentObjects();

		GameObject canvas = Add<Canvas>("Canvas").gameObject;
		GameObject manager = Add("Choose Boosters Scene Manager", canvas);
		BoosterSlotManagerScript slotManager = manager.AddComponent<BoosterSlotManagerScript>();
		ChooseBoostersSceneScript scene = manager.AddComponent<ChooseBoostersSceneScript>();
		AddSounds(manager);

		// The three regular slots are filled by the loop, and the extra slot is held apart in its
		// own field.
		slotManager.BoosterSlots = new BoosterSlotScript[3];
		for (int i = 0; i < 3; i++)
		{
			slotManager.BoosterSlots[i] = BuildBoosterSlot("Booster Slot " + (i + 1), canvas);
		}
		slotManager.ExtraBoosterSlot = BuildBoosterSlot("Extra Booster Slot", canvas);
		// The extra slot is flagged and gets a Buy button wired to its own handler, which the
		// regular slots never have.
		slotManager.ExtraBoosterSlot.IsAdditionalSlot = true;
		slotManager.ExtraBoosterSlot.ButtonAddAdditionalBoosterSlot = AddButton("Buy", slotManager.ExtraBoosterSlot.gameObject, slotManager.ExtraBoosterSlot.OnAddAdditionalBoosterSlotButtonClicked);

		foreach (BoosterType type in BoosterNodes)
		{
			BoosterNodeScript node = Add<BoosterNodeScript>(type + " Node", canvas);
			node.type = type;
			// The node's picture comes from BoosterScript for its type, so the node needs no art
			// of its own.
			node.gameObject.AddComponent<Image>().sprite = BoosterScript.GetSpriteForType(type);
			node.gameObject.AddComponent<Button>().onClick.AddListener(node.OnBoosterButtonClicked);
			// The count label the node writes its remaining stock into; Program prints it after
			// choosing.
			node.NumberLabel = Add<Text>("Count", node.gameObject);
		}

		PopupScript popup = Add<PopupScript>("Popup", canvas);
		AddSounds(popup.gameObject);
		popup.MainMessage = Add<Text>("Main Message", popup.gameObject);
		popup.AdditionalMessage = Add<Text>("Additional Message", popup.gameObject);
		popup.YesButton = AddButton("Yes", popup.gameObject, popup.DidTapYesButton);
		popup.NoButton = AddButton("No", popup.gameObject, popup.DidTapNoButton);
		popup.CloseButton = AddButton("Close", popup.gameObject, popup.DidTapCloseButton);
		// AddButton gives each button one Text child, so this finds the Close button's label.
		popup.CloseButtonText = popup.CloseButton.GetComponentInChildren<Text>();
		popup.gameObject.SetActive(false);
		scene.Popup = popup;

		GameObject languageBackground = Add<Image>("Language Popup", canvas).gameObject;
		// Created without a parent, registered with Engine.Prefab and never shown itself; each
		// Language press instantiates a copy under the background instead.
		TranslationPopup languagePopup = Add<TranslationPopup>("Translation Popup");
		languagePopup.ButtonEn = AddLanguageButton(languagePopup, "enUS");
		languagePopup.ButtonFr = AddLanguageButton(languagePopup, "frFR");
		languagePopup.ButtonDe = AddLanguageButton(languagePopup, "deDE");
		languagePopup.ButtonIt = AddLanguageButton(languagePopup, "itIT");
		languagePopup.ButtonEs = AddLanguageButton(languagePopup, "esES");
		languagePopup.ButtonRu = AddLanguageButton(languagePopup, "ruRU");
		AddButton("Close", languagePopup.gameObject, languagePopup.DidPressCloseButton);
		Engine.Prefab(languagePopup.gameObject);
		languageBackground.SetActive(false);
		AddButton("Language", canvas, () =>
		{
			// The popup destroys itself when it closes: each opening shows a fresh one.
			languageBackground.SetActive(true);
			GameObject.Instantiate(languagePopup.gameObject).transform.SetParent(languageBackground.transform, false);
		});

		SoundButtonScript soundButton = Add<SoundButtonScript>("Sound", canvas);
		soundButton.gameObject.AddComponent<Image>();
		soundButton.gameObject.AddComponent<Button>().onClick.AddListener(soundButton.DidToggleButton);
		soundButton.SoundOnSprite = BlankSprite("sound_on");
		soundButton.SoundOffSprite = BlankSprite("sound_off");
	}

	private static Button AddLanguageButton(TranslationPopup popup, string languageCode)
	{
		Button button = Add<Button>(languageCode, popup.gameObject);
		button.gameObject.AddComponent<Image>();
		// This AddListener overload passes languageCode to the handler, so every language button
		// shares one method.
		button.onClick.AddListener<string>(popup.DidPressLanguageButton, languageCode);
		return button;
	}

	private static BoosterSlotScript BuildBoosterSlot(string name, GameObject canvas)
	{
		BoosterSlotScript slot = Add<BoosterSlotScript>(name, canvas);
		// The slot's Image starts disabled, so an empty slot shows nothing until a booster fills
		// it.
		slot.gameObject.AddComponent<Image>().enabled = false;
		slot.ButtonX = AddButton("X", slot.gameObject, slot.OnBoosterSlotXButtonPressed);
		// The X button stays hidden while the slot is empty.
		slot.ButtonX.gameObject.SetActive(false);
		return slot;
	}
}
