using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The prefabs and sounds that the editor would hold, built from the game's own components.
/// </summary>
public static class Prefabs
{
	/// <summary>
	/// The clips are built in this order, so a name's index here is its clip's index in musicClips;
	/// inserting a name shifts every later clip.
	/// </summary>
	static readonly string[] MusicNames = {
		"PresentWorld", "PresentWorldExit", "MedievalCity", "MedievalCityExit", "Wilderness", "WildernessExit",
		"TimeTravelZone", "UnicornHouse1", "UnicornHouse2", "DryadHouse", "BanditOutpost", "MainMenu",
		"ThroneRoom", "ThroneRoomExit", "FortuneTeller", "FortuneTellerExit", "AlonnasBedroom", "AlonnasBedroomExit", "AlonnasCave"
	};

	/// <summary>Sounds that the game's code and the dialogues load by path.</summary>
	public static readonly string[] Sounds = { "SFX/General/Add Item to Sack", "SFX/General/Chime" };

	public static void Register()
	{
		// Each sound is stored under its full path, with a clip named after the last path part:
		// "SFX/General/Chime" gives "Chime". A path with no '/' gives -1 + 1 = 0 and keeps the
		// whole path.
		foreach (var path in Sounds) Host.RegisterResource(path, Clip(path.Substring(path.LastIndexOf('/') + 1), 1f));
		Host.RegisterPrefab("Prefabs/GameManager", GameManagerPrefab);
		Host.RegisterPrefab("Prefabs/Player", Player);
		Host.RegisterPrefab("Prefabs/Holes/DefaultHole", go => {
			go.tag = "Hole";
			// prefabPath repeats the path this prefab is registered under, so renaming one means
			// renaming both.
			Add<Hole>(go, "prefabPath", "Prefabs/Holes/DefaultHole");
			Sprite(go);
			Add<CircleCollider2D>(go, "radius", 0.4f, "isTrigger", true);
		});
		Host.RegisterPrefab("Prefabs/Message", go => Add<Text>(go));
		Host.RegisterPrefab("MotionAnimations/Hop", go => {
			var anim = Add<Animator>(go, "defaultState", "Hop");
			// The states chain Hop, then Land, then Exit, each given 0.5.
			anim.AddClip("Hop", 0.5f).next = "Land";
			anim.AddClip("Land", 0.5f).next = "Exit";
		});
	}

	static void GameManagerPrefab(GameObject root)
	{
		root.tag = "GameManager";
		var gm = Add<GameManager>(root, "MasterMixer", new AudioMixer(), "sfxAudioSource", Add<AudioSource>(root));
		Add<MusicManager>(root, "musicSource", Add<AudioSource>(root),
			"musicClips", MusicNames.Select((n, i) => Clip(n, n.EndsWith("Exit") ? 4f : 60f)).ToArray());
		Set(gm, "InventoryItemAtlas", ItemAtlas(root));

		var ui = Obj("Interface", root);
		Add<EventSystem>(Obj("EventSystem", root));
		var overlay = Obj("Overlay", ui, active: false);
		Add<Overlay>(overlay, "CameraOverlay", Obj("CameraOverlay", overlay));
		// Every menu here but Notifications starts inactive.
		var menus = new List<GUIMenu> {
			Inventory(ui), Dialogue(ui), Notifications(ui), InGameMenu(ui), Map(ui),
			MainMenu(ui), GeneralDialogue(ui), LoadSave(ui)
		};
		// The facade is added only after every menu above exists, so it gets the full list.
		Set(gm, "THSInterface", Add<InterfaceFacade>(ui, "menus", menus, "overlayPanel", overlay));

		var loading = Obj("LoadingScreen", ui, active: false);
		Label(loading, "LoadingText", "Loading...");
		Set(gm, "LoadingScreenGUI", loading);
		var fade = Obj("FadeCamera", root);
		Set(gm, "FadeCamera", Add<FadeCamera>(fade, "sprite", Sprite(Obj("FadeSprite", fade), enabled: false)));
	}

	/// <summary>An entry for every item, filled as InventoryItem.GenInfo does.</summary>
	static InventoryItemAtlas ItemAtlas(GameObject root)
	{
		var atlas = Add<InventoryItemAtlas>(root);
		var items = Obj("Items", root);
		foreach (ItemType type in Enum.GetValues(typeof(ItemType)))
		{
			// Undefined gets no entry. Every other value gets a child named with underscores
			// turned into spaces: Old_Shoe gives "Old Shoe".
			if (type == ItemType.Undefined) continue;
			var go = Obj(type.ToString().Replace('_', ' '), items);
			Sprite(go);
			var item = Add<InventoryItem>(go, "info", new InventoryItemInfo { description = "Found while digging." });
			item.GenInfo();
			// info is read after GenInfo has run, so the atlas stores whatever info GenInfo leaves
			// on the item.
			atlas.ItemAtlas[type] = item.info;
		}
		return atlas;
	}

	static GUIMenu Inventory(GameObject ui)
	{
		var go = Obj("Inventory", ui, active: false);
		var gui = Add<InventoryGUI>(go);
		// Eight slots named "0" to "7", each with an icon "Slot{i}Icon" and a quantity label
		// "Slot{i}Quantity"; slot 0 is the one first selected.
		var slots = new GameObject[8];
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i] = Obj(i.ToString(), go);
			Add<Button>(slots[i]);
			Add<Image>(Obj("Slot" + i + "Icon", slots[i]));
			Label(slots[i], "Slot" + i + "Quantity", "");
		}
		var left = Button(go, "TabLeft", gui.OnTabLeft);
		var right = Button(go, "TabRight", gui.OnTabRight);
		var mobile = Obj("InventoryMobilePanel", go);
		Button(mobile, "InventoryBack", gui.OnMobileBack);
		Set(gui, "selectorObject", Obj("Selector", go));
		Set(gui, "inventorySlots", slots);
		Set(gui, "tabNumText", Label(go, "TabNumber", ""));
		Set(gui, "leftTab", left.gameObject);
		Set(gui, "rightTab", right.gameObject);
		Set(gui, "descriptionImage", Add<Image>(Obj("DescriptionImage", go)));
		Set(gui, "descriptionName", Label(go, "ItemName", ""));
		Set(gui, "descriptionText", Label(go, "ItemDescription", ""));
		Set(gui, "MobilePanel", mobile);
		Set(gui, "_initiallySelectedUIObject", slots[0]);
		return gui;
	}

	static GUIMenu Dialogue(GameObject ui)
	{
		var go = Obj("Dialogue", ui, active: false);
		var gui = Add<DialogueGUI>(go, "dialogueText", Label(go, "DialogueText", ""));
		var cont = Add<Button>(Obj("Continue", go));
		// Three choice buttons, Choice0 to Choice2, each with its own text label.
		var choices = Enumerable.Range(0, 3).Select(i => {
			var b = Add<Button>(Obj("Choice" + i, go));
			Label(b.gameObject, "Choice" + i + "Text", "");
			return b;
		}).ToArray();
		Set(gui, "continueButton", cont);
		Set(gui, "choiceButtons", choices);
		Set(gui, "_initiallySelectedUIObject", cont.gameObject);
		return gui;
	}

	static GUIMenu Notifications(GameObject ui)
	{
		var go = Obj("Notifications", ui);
		var box = new GameObject("MessageBox", typeof(RectTransform));
		box.transform.SetParent(go.transform, false);
		// Resources.Load runs each time this builder runs, so "Prefabs/Message" has to be
		// registered by then.
		return Add<NotificationGUI>(go, "messagePrefab", Resources.Load("Prefabs/Message"), "messageBox", box.transform);
	}

	static GUIMenu InGameMenu(GameObject ui)
	{
		var go = Obj("InGameMenu", ui, active: false);
		var gui = Add<InGameMenuGUI>(go, "_overlayRequired", true, "_AudioCapRequired", true);
		var main = Obj("MainPanel", go);
		var resume = Button(main, "Resume", gui.OnMobileExitMenu, "Resume");
		Button(main, "Sounds", gui.OnSounds, "Sounds");
		Button(main, "HowToPlay", gui.OnHowToPlay, "How to play");
		Button(main, "Save", () => gui.OnSaveGame(0), "Save");
		Button(main, "Load", () => gui.OnLoadGame(0), "Load");
		// global:: is needed because the method LoadSave in this class hides the LoadSave type.
		Button(main, "SaveSlots", () => ShowLoadSave(global::LoadSave.Action.SAVE), "Save slots");
		Button(main, "LoadSlots", () => ShowLoadSave(global::LoadSave.Action.LOAD), "Load slots");
		Button(main, "Prompt", () => GameManager.Inst().Interface.SetActiveGUIMenu<GeneralDialogueGUI>(true), "Prompt");
		Button(main, "QuitToMainMenu", gui.OnQuitToMainMenu, "Quit to main menu");
		var sound = Obj("SoundPanel", go, active: false);
		var sfx = Add<Slider>(Obj("SfxSlider", sound));
		var music = Add<Slider>(Obj("MusicSlider", sound));
		var ivy = Add<Toggle>(Obj("IvyToggle", sound));
		sfx.onValueChanged.AddListener(gui.SetSFX);
		music.onValueChanged.AddListener(gui.SetMusic);
		ivy.onValueChanged.AddListener(gui.OnIvyToggle);
		var howTo = Obj("HowToPlayPanel", go, active: false);
		Label(howTo, "HowToPlayText", "Arrows or WASD walk, F digs, K or Space talks, I opens the inventory, M the map, Escape this menu.");
		Set(gui, "mainPanel", main);
		Set(gui, "soundPanel", sound);
		Set(gui, "howToPlayPanel", howTo);
		Set(gui, "controllerPanel", Obj("ControllerPanel", go, active: false));
		// mobilePanel starts inactive and keyboardPanel starts active, both as children of the
		// how-to panel.
		Set(gui, "mobilePanel", Obj("MobileControlsPanel", howTo, active: false));
		Set(gui, "mobileBackButton", Button(go, "MenuBack", gui.OnMobileReturn).gameObject);
		Set(gui, "keyboardPanel", Obj("KeyboardPanel", howTo));
		Set(gui, "sfxSlider", sfx);
		Set(gui, "musicSlider", music);
		Set(gui, "IvyToggle", ivy);
		Set(gui, "_initiallySelectedUIObject", resume.gameObject);
		return gui;
	}

	static void ShowLoadSave(global::LoadSave.Action action)
	{
		var gui = (LoadSaveGUI)GameManager.Inst().Interface.GetGUIMenu<LoadSaveGUI>();
		// The action is set before the menu is activated, so anything that runs on activation
		// reads the new action.
		gui.currentAction = action;
		GameManager.Inst().Interface.SetActiveGUIMenu<LoadSaveGUI>(true);
	}

	static GUIMenu Map(GameObject ui)
	{
		var go = Obj("Map", ui, active: false);
		var gui = Add<MapGUI>(go);
		var arrow = new GameObject("MapArrow", typeof(RectTransform));
		arrow.transform.SetParent(go.transform, false);
		var levels = Enum.GetValues(typeof(THSLevel)).Cast<THSLevel>().Where(l => l != THSLevel.Undefined);
		Set(gui, "arrow", arrow.transform);
		// Locations lie on a grid six columns wide, 100 apart: x = 100 * (value % 6), y = 100 *
		// (value / 6), so value 7 gives (100, 100). Undefined is left out, so entry k is the k-th
		// remaining level in enum order.
		Set(gui, "locations", levels.Select(l => Obj("MapLocation_" + l, go, 100 * ((int)l % 6), 100 * ((int)l / 6)).transform).ToArray());
		Set(gui, "mobileBackButton", Button(go, "MapBack", gui.OnMobileBackButton).gameObject);
		return gui;
	}

	static GUIMenu MainMenu(GameObject ui)
	{
		var go = Obj("MainMenu", ui, active: false);
		var fade = Add<Animator>(go, "defaultState", "Shown");
		fade.AddClip("Fade In", 1f);
		var gui = Add<MainMenuGUI>(go, "fadeIn", fade);
		var newGame = Button(go, "NewGame", gui.OnNewGame, "New Game");
		Button(go, "LoadGame", () => gui.OnLoadGame(0), "Load Game");
		Button(go, "Quit", gui.OnQuitGame, "Quit");
		Set(gui, "_initiallySelectedUIObject", newGame.gameObject);
		return gui;
	}

	static GUIMenu GeneralDialogue(GameObject ui)
	{
		var go = Obj("GeneralDialogue", ui, active: false);
		var gui = Add<GeneralDialogueGUI>(go, "notificationtext", Label(go, "GeneralDialogueText", ""));
		// The Text goes on the button's own object, not on a child.
		Set(gui, "button1Text", Button(go, "Button1", () => gui.OnButtonClick(1)).gameObject.AddComponent<Text>());
		Set(gui, "button2Text", Button(go, "Button2", () => gui.OnButtonClick(2)).gameObject.AddComponent<Text>());
		return gui;
	}

	static GUIMenu LoadSave(GameObject ui)
	{
		var go = Obj("LoadSave", ui, active: false);
		var gui = Add<LoadSaveGUI>(go, "titleText", Label(go, "LoadSaveTitle", ""));
		var empty = new Text[3];
		var location = new Text[3];
		var hours = new Text[3];
		var pictures = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			// A for loop's variable is shared by every iteration, so without this copy every
			// lambda would see i after the loop, 3.
			int slot = i;
			var b = Button(go, "Slot" + i, () => gui.OnSaveSelect(slot)).gameObject;
			Button(go, "Slot" + i + "Delete", () => gui.OnClickDelete(slot));
			empty[i] = Label(b, "Slot" + i + "Empty", "Empty");
			location[i] = Label(b, "Slot" + i + "Location", "");
			hours[i] = Label(b, "Slot" + i + "Hours", "");
			pictures[i] = Add<Image>(Obj("Slot" + i + "Picture", Obj("Slot" + i + "Frame", b)));
		}
		var confirm = Obj("ConfirmDelete", go, active: false);
		Button(confirm, "ConfirmDeleteYes", gui.ConfirmDelete, "Delete");
		Button(confirm, "ConfirmDeleteNo", gui.CancelDelete, "Cancel");
		Button(go, "LoadSaveBack", () => GameManager.Inst().Interface.SetActiveGUIMenu<LoadSaveGUI>(false), "Back");
		Set(gui, "emptyText", empty);
		Set(gui, "curLocText", location);
		Set(gui, "hoursPlayedText", hours);
		Set(gui, "levelPicture", pictures);
		Set(gui, "confirmDialogue", confirm);
		Set(gui, "popUpMessage", Label(confirm, "ConfirmDeleteText", "Delete this save?"));
		return gui;
	}

	/// <summary>
	/// The order must match the offsets in Player: Left (-1, 0), Right (1, 0), Up (0, 1), Down (0,
	/// -1). Each name must also be a PlayerDirection value, or Enum.Parse throws.
	/// </summary>
	static readonly string[] Directions = { "Left", "Right", "Up", "Down" };

	static void Player(GameObject root)
	{
		root.tag = "Player";
		Add<Rigidbody2D>(root, "gravityScale", 0f);
		Add<BoxCollider2D>(root, "size", new Vector2(0.8f, 0.8f));
		Sprite(root, 1, 2);
		var anim = Add<Animator>(root, "defaultState", "Wendy-IdleDown");
		foreach (var dir in Directions)
		{
			var d = Enum.Parse(typeof(PlayerControl.PlayerDirection), dir);
			// Each one-second dig clip fires its events at 0.3 and 0.6, and at 1, its very end.
			anim.AddClip("Wendy-Dig" + dir, 1f, false, "Dig", "IsFacing" + dir,
				new AnimationEvent(0.3f, "OnShovelHitGround", d), new AnimationEvent(0.6f, "OnShovelLifted", d), new AnimationEvent(1f, "OnEndOfDig", d));
		}
		anim.AddClip("Wendy-Wave", 1f);
		Add<PlayerBoundary>(root);
		// Three clips per soil: "Footstep Dirt 1" to "Footstep Dirt 3", and likewise for Grass and
		// Indoor.
		var clips = new Func<string, AudioClip[]>(soil => Enumerable.Range(1, 3).Select(i => Clip("Footstep " + soil + " " + i, 0.4f)).ToArray());
		var feet = Add<FootSounds>(root, "Dirt", clips("Dirt"), "Grass", clips("Grass"), "Indoor", clips("Indoor"));
		var control = Add<PlayerControl>(root, "horizSpeed", 1.5f, "vertiSpeed", 1.5f, "FootSounds", feet,
			"foostepsAudioSource", Add<AudioSource>(root), "ShovelSFXSource", Add<AudioSource>(root),
			"shovelHitSound", Clip("Shovel Hit", 0.3f), "shovelLiftSound", Clip("Shovel Lift", 0.3f));
		var offsets = new[] { new Vector2(-1, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(0, -1) };
		for (int i = 0; i < 4; i++)
		{
			var hole = Obj(Directions[i] + "HoleSensor", root, offsets[i].x, offsets[i].y, tags.HoleSensor);
			Add<BoxCollider2D>(hole, "size", new Vector2(0.3f, 0.3f), "isTrigger", true);
			Set(control, Directions[i] + "HoleSensor", Add<HoleSensor>(hole));
			// Interact sensors sit at 0.9 of the offset, so Left lands at (-0.9, 0), just inside
			// the hole sensor at (-1, 0).
			var interact = Obj(Directions[i] + "InteractSensor", root, offsets[i].x * 0.9f, offsets[i].y * 0.9f);
			Add<BoxCollider2D>(interact, "size", new Vector2(0.8f, 0.8f), "isTrigger", true);
			Set(control, Directions[i] + "InteractSensor", Add<InteractSensor>(interact));
		}
		// Half a unit below the player's centre.
		var feetSensor = Obj("FeetSensor", root, 0, -0.5f);
		Add<BoxCollider2D>(feetSensor, "size", new Vector2(0.3f, 0.3f), "isTrigger", true);
		Set(control, "FeetSensor", Add<FeetSensor>(feetSensor));
	}
}
