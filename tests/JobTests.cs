/*
 * Plays each game job from the intro or a chosen scene through scripted key, click, hold and wait
 * commands, as a player would. It then checks the printed sound, text, sprite and scene lines, the
 * PlayerPrefs saves, the mixer levels and object state. Fresh plus Start begins a second run with
 * the same save folder and PlayerPrefs, which lets the save tests see data written by the first
 * run.
 */
using System.Linq;
using JsonDotNet.Extras.CustomConverters;
using Newtonsoft.Json;
using RenleRa.Json.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the game, run from the start as a player would.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void Start_ReadsSettingsPlaysMenuMusicAndShowsTheMainMenu()
	{
		Start();
		Run("wait 150");
		Assert.Contains("[sound] MainMenu", Printed);
		Assert.Contains("[scene] 1 MainMenu", Printed);
		Assert.True(Menu<MainMenuGUI>().MenuActive);
		// Settings are written to PlayerPrefs under /THSSettings at startup.
		Assert.Contains("MusicVolume", PlayerPrefs.GetString("/THSSettings"));
		// Defaults are music at 0.8 (≈ −1.94 dB) and effects at 0 dB, that is, volume 1.
		Assert.Equal(DB(0.8f), Mixer("musicVol"), 3);
		Assert.Equal(0f, Mixer("sfxVol"), 3);
	}

	[Fact]
	public void NewGame_GeneratesEveryLevelThenStartsInTheBackyard()
	{
		Start();
		Run("wait 150", "click NewGame", "wait 60");
		Assert.True(GameObject.Find("LoadingScreen") != null);
		Run("wait 90");
		Assert.Equal("PresentWorld_Backyard", Host.SceneName);
		// A new game builds save info for 32 levels, and every soil in them holds exactly one
		// buried item.
		Assert.Equal(32, Game.SaveData.sceneInfos.Count);
		Assert.All(Game.SaveData.sceneInfos.Values.SelectMany(info => info.Soils), soil => Assert.Single(soil.DugItems));
		Assert.Equal(new Vector3(0, 0, 0), Player.transform.position);
		Assert.Null(GameObject.Find("LoadingScreen"));
	}

	[Fact]
	public void Walk_TurnsMovesStaysInsideAndPlaysFootsteps()
	{
		Start("PresentWorld_Backyard");
		Run("hold RightArrow 10");
		// Ten frames of holding right turn the player to face Right and move it past x = 0.4.
		Assert.True(Player.transform.position.x > 0.4f);
		Assert.Equal("Right", Field(Player, "playerDirection").ToString());
		Assert.Contains("[sound] Footstep Grass", Printed);
		Run("hold D 300");
		// The player stops between 9.4 and 9.6 however long the key is held.
		Assert.InRange(Player.transform.position.x, 9.4f, 9.6f);
		// Expected camera x is 10 − 5·1920/1080 ≈ 1.111, the limit 10 minus a half-width of about
		// 8.889.
		Assert.Equal(10f - 5f * 1920 / 1080, Camera.main.transform.position.x, 3);
		Run("hold W 10");
		Assert.Equal("Up", Field(Player, "playerDirection").ToString());
	}

	[Fact]
	public void Dig_MakesAHoleAndFindsTheBuriedItem()
	{
		Start("PresentWorld_Backyard");
		Run("wait 2", "F", "wait 10", "F", "wait 50");
		Assert.Contains("[text] DialogueText: You found a Brass key!", Printed);
		// When the dig ends, the animator is back in the idle-down state.
		Assert.True(Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Wendy-IdleDown"));
		Assert.True(Game.Inventory.Has(ItemType.Brass_key));
		Assert.NotNull(GameObject.Find("DefaultHole"));
		Run("K", "F", "wait 2");
		// After the found-item dialogue closes with K, the same spot cannot be dug again because
		// of the hole there.
		Assert.Contains("You can't dig here!", Printed);
	}

	[Fact]
	public void Interact_PlaysTheNPCsDialogueAndLocksThePlayerUntilItEnds()
	{
		Start("PresentWorld_Backyard");
		// Twenty frames right bring the player in reach of Grandma, and K talks to her.
		Run("hold RightArrow 20", "K", "wait 2");
		Assert.Contains("[text] DialogueText: Hello dear. Would you like an apple?", Printed);
		Assert.True(Player.DialogueLocked);
		Run("click Choice1", "K", "wait 2");
		Assert.Contains("Maybe later, then.", Printed);
		Assert.False(Player.DialogueLocked);
		// The broken shovel's object is gone after the interaction, but its description was
		// printed.
		Run("hold LeftArrow 70", "K", "wait 2");
		Assert.Null(GameObject.Find("BrokenShovel"));
		Assert.Contains("A broken shovel lies in the grass.", Printed);
	}

	[Fact]
	public void Dialogue_ChoosesAndRunsItsCommands()
	{
		Start("PresentWorld_Backyard");
		// Choice0 accepts the apple, which adds it to the sack and sets SpokeWithGrandma.
		Run("hold RightArrow 20", "K", "wait 2", "click Choice0", "wait 10");
		Assert.Contains("[sound] Add Item to Sack", Printed);
		Assert.True(Game.Inventory.Has(ItemType.Fuji_Apple));
		Assert.True(Game.CheckGameState(GameState.SpokeWithGrandma));
		// The follow-up hint appears only after further frames, not as the choice is made.
		Assert.DoesNotContain("Something shiny", Printed);
		Run("wait 50");
		Assert.Contains("[text] DialogueText: Something shiny is buried just below where you started.", Printed);
	}

	[Fact]
	public void DialogueTrigger_PlaysOnlyWhenItsFlagsHold()
	{
		Start("PresentWorld_Backyard");
		// Without the key, walking up to the time machine plays nothing.
		Run("hold UpArrow 120", "wait 2");
		Assert.DoesNotContain("The key fits", Printed);
		Player.transform.position = Vector3.zero;
		// Back at the origin: face down, dig up the key, close the dialogue, then walk up again so
		// the flag-gated trigger can play.
		Run("S", "F", "wait 60", "K", "hold UpArrow 120");
		Assert.Contains("[text] DialogueText: The key fits the time machine.", Printed);
		Run("K", "wait 40");
		// The fade that follows the key dialogue starts between 40 and 60 frames after it closes.
		Assert.False(Game.Fade);
		Run("wait 20");
		Assert.True(Game.Fade);
	}

	[Fact]
	public void LevelSwitch_FadesLoadsAndPlacesThePlayerAtTheEntry()
	{
		NewGame();
		THSLevel started = THSLevel.Undefined;
		Game.OnGameEvent += (e, data, type) => { if (e == GameEvent.OnStartLevel) started = (THSLevel)data; };
		Game.SwitchLevel(THSLevel.MedievalCity_WendyLanding, true);
		Run("wait 49");
		// At 49 frames the fade has not yet loaded the new scene. By 54 frames it has, with the
		// player at the level's entry (−6, 0).
		Assert.Equal("PresentWorld_Backyard", Host.SceneName);
		Run("wait 5");
		Assert.Equal("MedievalCity_WendyLanding", Host.SceneName);
		Assert.Equal(new Vector3(-6, 0, 0), Player.transform.position);
		Run("wait 60");
		Assert.NotNull(GameObject.Find("LoadingScreen"));
		Assert.Equal(THSLevel.MedievalCity_WendyLanding, started);
		Assert.False(Player.FadeLocked);
		// The level that was left is kept as the previous level.
		Assert.Equal(THSLevel.PresentWorld_Backyard, Game.GetPrevLevel());
	}

	[Fact]
	public void Inventory_ShowsTheSelectedItem()
	{
		Start("PresentWorld_Backyard");
		// Gets the key (slot 0) and the apple (slot 1), closes the last dialogue, then opens the
		// inventory with I.
		Run("wait 2", "F", "wait 60", "K", "hold RightArrow 20", "K", "wait 2", "click Choice0", "wait 60", "K", "I");
		Assert.True(Menu<InventoryGUI>().MenuActive);
		Assert.Contains("[text] ItemName: a Brass key", Printed);
		Assert.Contains("[text] TabNumber: 1", Printed);
		Run("click 1");
		// Only the last ItemName line is checked, because the key's name was printed earlier in
		// the same output.
		Assert.StartsWith("[text] ItemName: a Fuji Apple", Printed.Substring(Printed.LastIndexOf("[text] ItemName")));
		Run("I");
		Assert.False(Menu<InventoryGUI>().MenuActive);
	}

	[Fact]
	public void InGameMenu_HalvesMusicSetsVolumesAndSavesSettings()
	{
		Start("PresentWorld_Backyard");
		Run("Escape");
		Assert.True(Menu<InGameMenuGUI>().MenuActive);
		// The in-game menu halves music, 0.8 to 0.4.
		Assert.Equal(DB(0.4f), Mixer("musicVol"), 3);
		Run("click Sounds", "slide SfxSlider 0.5", "click HowToPlay");
		// The SFX slider at 0.5 sets the mixer to 20·log10(0.5) ≈ −6.02 dB.
		Assert.Equal(DB(0.5f), Mixer("sfxVol"), 3);
		Assert.Contains("[text] HowToPlayText:", Printed);
		Run("Escape");
		Assert.False(Menu<InGameMenuGUI>().MenuActive);
		Assert.Equal(DB(0.8f), Mixer("musicVol"), 3);
		// Closing the menu restores the music and saves the new SFX value into the settings
		// string.
		Assert.Contains("\"SfxVolume\":0.5", PlayerPrefs.GetString("/THSSettings"));
		Run("Escape", "click QuitToMainMenu", "wait 1");
		Assert.Equal("Intro", Host.SceneName);
	}

	[Fact]
	public void SaveAndLoad_RestoresTheGameInANewRun()
	{
		NewGame();
		// Digs the key, moves right and saves, giving the second run a hole, a flag, an item and a
		// position to restore.
		Run("F", "wait 60", "K", "hold RightArrow 10", "Escape", "click Save", "Escape");
		var position = Player.transform.position;
		Fresh();
		Start();
		Run("wait 150", "click LoadGame", "wait 3");
		Assert.Equal("PresentWorld_Backyard", Host.SceneName);
		Assert.Equal(position, Player.transform.position);
		Assert.True(Game.Inventory.Has(ItemType.Brass_key));
		Assert.True(Game.CheckGameState(GameState.HasTimeMachineKey));
		// The loaded flag is also pushed into Dialoguer's global boolean with the same index.
		Assert.True(Dialoguer.GetGlobalBoolean((int)GameState.HasTimeMachineKey));
		Assert.NotNull(GameObject.Find("DefaultHole"));
		// The backyard soil's buried key stays removed after loading.
		Assert.Empty(Game.CurrentLevel.GetSaveInfo().Soils[0].DugItems);
		Run("hold RightArrow 10", "K", "wait 2", "click Choice0", "wait 60", "K", "Escape", "click Save", "Escape");
		Fresh();
		Start();
		Run("wait 150", "click LoadGame", "wait 3");
		var slots = Game.Inventory.slots;
		// Nine slots with the key and apple first, and the item-to-slot map points at the same
		// slot objects as the list.
		Assert.Equal(9, slots.Count);
		Assert.Equal(new[] { ItemType.Brass_key, ItemType.Fuji_Apple }, slots.Take(2).Select(s => s.item));
		Assert.Same(slots[1], Game.Inventory.itemToSlot[ItemType.Fuji_Apple]);
		Run("hold LeftArrow 10", "Escape", "click SaveSlots", "click Slot1", "click LoadSaveBack");
		position = Player.transform.position;
		Run("click QuitToMainMenu", "wait 150");
		// Loading slot 1 straight through the menu method must restore the position saved into
		// that slot.
		Menu<MainMenuGUI>().OnLoadGame(1);
		Run("wait 3");
		Assert.Equal(position, Player.transform.position);
	}

	[Fact]
	public void Map_OpensWithTheArrowAtTheLevelAndBobs()
	{
		Start("MedievalCity_FortuneTeller");
		Run("M");
		var arrow = Menu<MapGUI>().arrow;
		var location = Menu<MapGUI>().locations[(int)THSLevel.MedievalCity_FortuneTeller].position;
		Assert.True(Menu<MapGUI>().MenuActive);
		// The arrow's x matches the current level's map location, and its y changes within five
		// frames.
		Assert.Equal(location.x, arrow.position.x, 3);
		var y = arrow.position.y;
		Run("wait 5");
		Assert.NotEqual(y, arrow.position.y);
		Run("M");
		Assert.False(Menu<MapGUI>().MenuActive);
	}

	[Fact]
	public void Notifications_ShowForTheirTimeThenGo()
	{
		Start("PresentWorld_Backyard");
		Game.DrawTextOnScreen("First", Color.white, 0.5f);
		Run("wait 1");
		Assert.Contains("[text] Message(Clone): First", Printed);
		Run("wait 30");
		Assert.Null(GameObject.Find("Message(Clone)"));
	}

	[Fact]
	public void Music_FollowsTheWorlds()
	{
		NewGame();
		Assert.Contains("[sound] PresentWorld", Printed);
		Game.SwitchLevel(THSLevel.MedievalCity_WendyLanding);
		Run("wait 2");
		// Leaving the present world plays its exit track at once. The medieval music starts only
		// after the level change completes.
		Assert.Contains("[sound] PresentWorldExit", Printed);
		Assert.DoesNotContain("[sound] MedievalCity", Printed);
		Run("wait 200");
		Assert.Contains("[sound] MedievalCity", Printed);
	}

	[Fact]
	public void Credits_FadePagesInTurnThenTheIntro()
	{
		Start("Credits");
		Run("wait 100");
		Assert.Contains("[sprite] CreditsPage1 shown", Printed);
		Assert.DoesNotContain("CreditsPage2", Printed);
		// Space followed by 500 frames reaches page 3, and the fade is shown after that page. The
		// credits then end in the Intro scene.
		Run("Space", "wait 500");
		Assert.Contains("[sprite] CreditsPage3 shown", Printed);
		Assert.True(Printed.IndexOf("CreditsFade shown") > Printed.IndexOf("CreditsPage3 shown"));
		Assert.Equal("Intro", Host.SceneName);
	}

	[Fact]
	public void Cutscene_SpeedsUpWithRumbleThenSwitchesLevel()
	{
		Start("AlternateDimension_TimeTravelZone");
		Run("wait 200");
		Assert.Contains("[sprite] FallingWendy shown", Printed);
		// The time swirl first runs at half speed. Later frames print rumbles of 0.3/0.2 and
		// 0.7/0.6 before the level switch.
		Assert.Equal(0.5f, GameObject.Find("TimeSwirl").GetComponent<Animator>().speed);
		Run("wait 500");
		Assert.Contains("[rumble] 0.3 0.2", Printed);
		Assert.Contains("[rumble] 0.7 0.6", Printed);
		Run("wait 100");
		Assert.Equal("MedievalCity_WendyLanding", Host.SceneName);
	}

	[Fact]
	public void TwoButtonPrompt_SetsItsTextsAndCallsBack()
	{
		Start("PresentWorld_Backyard");
		Run("Escape", "click Prompt", "Space", "click Button2");
		// The menu's Prompt button opens a two-button dialogue, and Button2 runs its second
		// callback.
		Assert.Contains("[text] GeneralDialogueText: Do you even lift?", Printed);
		Assert.Contains("Button_2 - Callback", Printed);
		int first = 0, second = 0;
		Menu<GeneralDialogueGUI>().PopDialogue("First?", "A", "B", button => first++);
		Menu<GeneralDialogueGUI>().PopDialogue("Second?", "A", "B", button => second++);
		// A second PopDialogue replaces the first, so Button1 runs only the second callback once.
		Run("Space", "click Button1");
		Assert.Equal((0, 1), (first, second));
		Assert.Equal("Second?", GameObject.Find("GeneralDialogueText").GetComponent<Text>().text);
	}

	[Fact]
	public void SaveSlotScreen_SavesShowsAndDeletesTheChosenSlot()
	{
		NewGame();
		// Delete on an empty slot shows no confirmation, and saving into Slot1 leaves
		// /THSSaveFile0 empty.
		Run("Escape", "click SaveSlots", "click Slot1Delete");
		Assert.Contains("[text] LoadSaveTitle: Save Game", Printed);
		Assert.Null(GameObject.Find("ConfirmDelete"));
		Run("click Slot1");
		Assert.Contains("[text] Slot1Location: PresentWorld_Backyard", Printed);
		Assert.Equal("", PlayerPrefs.GetString("/THSSaveFile0"));
		Fresh();
		NewGame();
		Run("Escape", "click LoadSlots");
		Assert.Equal("PresentWorld_Backyard", GameObject.Find("Slot1Location").GetComponent<Text>().text);
		Assert.True(GameObject.Find("Slot0Empty").GetComponent<Text>().enabled);
		// Choosing No keeps the slot's data. Choosing Yes empties it, and it stays empty in a new
		// run.
		Run("click Slot1Delete", "click ConfirmDeleteNo");
		Assert.NotEqual("", PlayerPrefs.GetString("/THSSaveFile1"));
		Run("click Slot1Delete", "click ConfirmDeleteYes", "click LoadSaveBack", "click LoadSlots");
		Assert.True(GameObject.Find("Slot1Empty").GetComponent<Text>().enabled);
		Fresh();
		Assert.Equal("", PlayerPrefs.GetString("/THSSaveFile1"));
	}

	[Fact]
	public void JsonExamples_RoundTripAndWriteVectorKeys()
	{
		new JNSimpleObjectSample().Sample();
		new JNBsonSample().Sample();
		// Output is split into trimmed lines so whole printed lines can be matched.
		var lines = Printed.Split('\n').Select(l => l.Trim()).ToList();
		Assert.Contains("4", lines);
		Assert.Contains("Simple Object", lines);
		// Vector2Converter writes a Keys list before the x and y values.
		Assert.StartsWith("{\"Keys\":[\"x\",\"y\"],\"x\":1.0,\"y\":2.0", JsonConvert.SerializeObject(new Vector2(1, 2), new Vector2Converter()));
	}

	[Fact]
	public void EditorActions_DoWhatTheirNamesSay()
	{
		Start("PresentWorld_Backyard");
		Run("wait 1");
		var loader = Game.CurrentLevel;
		loader.Soils = null;
		// GetSoilsInLevel refills the cleared list with the one soil in the backyard.
		loader.GetSoilsInLevel();
		Assert.Single(loader.Soils);
		var buried = loader.GetSaveInfo().Soils[0].DugItems.Count;
		Game.SetCurrentDialoguerState();
		Assert.Contains("booleans", Game.InitDialoguerString);
		Game.nextDesiredLevel = THSLevel.Wilderness_Lake;
		// SwitchLevelDebug goes to whatever nextDesiredLevel holds.
		Game.SwitchLevelDebug();
		Run("wait 1");
		Assert.Equal("Wilderness_Lake", Host.SceneName);
		Assert.Equal(1, buried);
		var item = new GameObject("Pen").AddComponent<InventoryItem>();
		item.info = new InventoryItemInfo();
		// GenInfo builds the singular and plural labels from the object's name, "Pen".
		item.GenInfo();
		Assert.Equal("a Pen", item.info.ItemLabel);
		Assert.Equal("Pens", item.info.PluralLabel);
	}

	[Fact]
	public void Quit_EndsTheProgram()
	{
		Start();
		Run("wait 150", "click Quit");
		Assert.True(Host.QuitRequested);
	}
}
