/*
 * Drives the interface classes directly and through scripted input, then checks what they leave
 * behind: overlay sibling order, music level in decibels, tab numbers, message children, player
 * locks and the scene name after a dialogue command finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules of the menus, the dialogue window and the commands that dialogues send.</summary>
public class InterfaceTests : GameTest
{
	[Fact]
	public void Facade_TogglesMenusWithOverlayAndAudioCap()
	{
		Start("PresentWorld_Backyard");
		var facade = Game.Interface;
		var overlay = GameObject.Find("Overlay");
		Assert.Null(overlay);
		facade.SetActiveGUIMenu<InGameMenuGUI>(true);
		overlay = Menu<InGameMenuGUI>().transform.parent.Find("Overlay").gameObject;
		Assert.True(overlay.activeSelf);
		// The overlay sits directly below the open menu in sibling order, so it draws under that
		// menu and over everything before it.
		Assert.Equal(Menu<InGameMenuGUI>().transform.GetSiblingIndex() - 1, overlay.transform.GetSiblingIndex());
		// Opening the menu halves the default music volume from 0.8 to 0.4, and DB(0.4) =
		// 20·log10(0.4) ≈ −7.96 dB.
		Assert.Equal(DB(0.4f), Mixer("musicVol"), 3);
		// ToggleGUIMenu returns the map's new state: true because it opens here, and false below
		// when the same call closes it.
		Assert.True(facade.ToggleGUIMenu<MapGUI>());
		facade.SetActiveGUIMenu<InGameMenuGUI>(false);
		Assert.False(overlay.activeSelf);
		Assert.Equal(DB(0.8f), Mixer("musicVol"), 3);
		Assert.False(facade.ToggleGUIMenu<MapGUI>());
		Assert.False(Menu<MapGUI>().gameObject.activeSelf);
		facade.SetActiveGUIMenu<InGameMenuGUI>(true);
		// Game.Reset must close the open menu and undo the halving, leaving the music at DB(0.8) ≈
		// −1.94 dB.
		Game.Reset();
		Assert.False(Menu<InGameMenuGUI>().MenuActive);
		Assert.Equal(DB(0.8f), Mixer("musicVol"), 3);
	}

	[Fact]
	public void InventoryGUI_PagesByTabAndStopsAtTheEnds()
	{
		Start("PresentWorld_Backyard");
		// Nine kinds, two of each. The ninth, Snail, shows in slot 0 of tab 2, so a tab holds
		// eight items.
		var items = new[] { ItemType.Artichoke, ItemType.Beetle, ItemType.Bread, ItemType.Cabbage, ItemType.Carrot, ItemType.Celery, ItemType.Cheese, ItemType.Pen, ItemType.Snail };
		foreach (var item in items) Game.Inventory.AddItem(item, 2);
		// Clicking TabLeft on the first tab leaves the page at 1 and keeps the button grey.
		Run("I", "click TabLeft");
		var tab = GameObject.Find("TabNumber").GetComponent<Text>();
		Assert.Equal("1", tab.text);
		Assert.Equal(Color.grey, GameObject.Find("TabLeft").GetComponent<Image>().color);
		Run("click TabRight", "click 0");
		Assert.Equal("2", tab.text);
		Assert.Equal("a Snail", GameObject.Find("ItemName").GetComponent<Text>().text);
		Assert.Equal("2", GameObject.Find("Slot0Quantity").GetComponent<Text>().text);
		// Five right clicks from tab 2 stop at tab 5, with TabRight greyed out.
		for (int i = 0; i < 5; i++) Run("click TabRight");
		Assert.Equal("5", tab.text);
		Assert.Equal(Color.grey, GameObject.Find("TabRight").GetComponent<Image>().color);
	}

	[Fact]
	public void Notifications_LastTheirTimeAndAnOverrideClearsTheRest()
	{
		Start("PresentWorld_Backyard");
		Game.DrawTextOnScreen("One", Color.white, 0.5f);
		Game.DrawTextOnScreen("Two", Color.white, 5f);
		// At 20 frames both messages show. By 30 frames the 0.5-second one is gone and the
		// 5-second one stays.
		Run("wait 20");
		Assert.Equal(2, GameObject.Find("MessageBox").transform.childCount);
		Run("wait 10");
		Assert.Equal(1, GameObject.Find("MessageBox").transform.childCount);
		// An override removes every message still on screen, so one frame later Three is the only
		// child.
		Game.DrawTextOnScreenOverride("Three", Color.white, 5f);
		Run("wait 1");
		var box = GameObject.Find("MessageBox").transform;
		Assert.Equal(1, box.childCount);
		Assert.Equal("Three", box.GetChild(0).GetComponent<Text>().text);
	}

	[Fact]
	public void DialogueGUI_ShowsTextWaitsForCommandsAndUnlocksAtTheEnd()
	{
		Start("PresentWorld_Backyard");
		var target = new GameObject("Target");
		target.transform.position = new Vector3(4, 3, 0);
		// The dialogue locks the player and waits on its move command until the player reaches the
		// target at x = 4. It then switches to the scene named in the context.
		Game.PlayDialogue(DialoguerDialogues.MoveToSceneDialogueX, new DialogueContext { gameObjects = new[] { target }, sceneName = THSLevel.Wilderness_Lake });
		Assert.True(Player.DialogueLocked);
		Assert.True(Menu<DialogueGUI>().isWaiting);
		Run("wait 60");
		Assert.Equal("PresentWorld_Backyard", Host.SceneName);
		// Partway through, the player is between x = 3 and 4 with y still 0, and the scene has not
		// changed yet.
		Assert.InRange(Player.transform.position.x, 3f, 4f);
		Assert.Equal(0f, Player.transform.position.y, 3);
		Run("wait 20");
		Assert.False(Menu<DialogueGUI>().isWaiting);
		Assert.False(Player.DialogueLocked);
		Assert.Equal("Wilderness_Lake", Host.SceneName);
	}

	[Fact]
	public void MoveCommand_WalksAnNPCAlongOneAxisAndEnds()
	{
		Start("PresentWorld_Backyard");
		var grandma = GameObject.Find("Grandma").GetComponent<THSNPC>();
		var target = new GameObject("Target");
		target.transform.position = new Vector3(6, 3, 0);
		Game.PlayDialogue(DialoguerDialogues.PW_Back_Grandma, new DialogueContext { gameObjects = new[] { target }, actors = new[] { grandma } });
		// Moves actor 0, Grandma, to the target's x of 6 while her y stays 0.
		Game.OnSendMessage("Move", "<actor>0</actor><x/>");
		Run("wait 30");
		Assert.Equal(new Vector3(6, 0, 0), grandma.transform.position);
		// The MoveCommand component is gone once the actor arrives.
		Assert.Null(grandma.GetComponent<MoveCommand>());
		Run("click Choice1", "K", "hold LeftArrow 40", "K", "K", "wait 5");
		// The shovel line appears only after Grandma's next move, to (6, 3), completes.
		Assert.DoesNotContain("Oh, my old shovel", Printed);
		Run("wait 20");
		Assert.Equal(new Vector3(6, 3, 0), grandma.transform.position);
		Assert.Contains("[text] DialogueText: Grandma: Oh, my old shovel! Keep it.", Printed);
	}

	[Fact]
	public void SaveSlotScreen_LoadsTheSavedSlot()
	{
		NewGame();
		var saved = Player.transform.position = new Vector3(2, 1, 0);
		Run("Escape", "click SaveSlots", "click Slot2", "click LoadSaveBack", "Escape");
		Player.transform.position = Vector3.zero;
		Run("Escape", "click LoadSlots", "click Slot2", "wait 2");
		Assert.Equal(saved, Player.transform.position);
	}

	[Fact]
	public void Triggers_PlayOnLevelStartAndWatchedFlagsUnlessForbidden()
	{
		Start("PresentWorld_Backyard");
		var go = new GameObject("Trigger");
		var trigger = go.AddComponent<DialogueTrigger>();
		trigger.OnStartLevel = trigger.OnGameStateChange = true;
		trigger.gameStatesMonitored = new[] { GameState.ReceivedMap };
		trigger.CheckForNegGameStateRequirement = true;
		trigger.negGameStateRequirements = new[] { GameState.KickedOutOfFortTent };
		trigger.dialogueToTrigger = DialoguerDialogues.PW_Back_Grandma;
		trigger.context = new DialogueContext();
		Run("wait 1");
		Game.ChangeGameState(GameState.KickedOutOfFortTent);
		// While the forbidden flag is set, a level start must not play the dialogue.
		Game.HandleGameEvent(GameEvent.OnStartLevel, THSLevel.PresentWorld_Backyard, typeof(THSLevel));
		Assert.False(Player.DialogueLocked);
		Game.ChangeGameState(GameState.KickedOutOfFortTent, false);
		// Clearing the forbidden flag and then setting a watched flag plays the dialogue.
		Game.ChangeGameState(GameState.ReceivedMap);
		Assert.True(Player.DialogueLocked);
		Run("click Choice1", "K");
		Game.HandleGameEvent(GameEvent.OnExitLevel, THSLevel.PresentWorld_Backyard, typeof(THSLevel));
		// Once the dialogue has run, leaving and restarting the level does not lock the player
		// again.
		Game.HandleGameEvent(GameEvent.OnStartLevel, THSLevel.PresentWorld_Backyard, typeof(THSLevel));
		Assert.False(Player.DialogueLocked);
	}

	[Fact]
	public void EnableIfGameState_ShowsTheBackyardsDoorOnceTheKeyIsDug()
	{
		Start("PresentWorld_Backyard");
		Run("wait 1");
		Assert.Null(GameObject.Find("TimeMachineDoor"));
		// Digging at the start spot finds the key, and only then does the door exist.
		Run("F", "wait 60");
		Assert.NotNull(GameObject.Find("TimeMachineDoor"));
		Assert.Contains("[text] TimeMachineDoor: The time machine's door stands open", Printed);
	}
}
