/*
 * Checks the rules under the jobs by calling game classes directly: inventory stacking and
 * packing, story flags, dig checks, item generation, level save info, scene index mapping, volume
 * conversion, music queuing, footstep choice, JSON round trips and dialogue contexts. Make and
 * MakeSoil build bare objects away from the scene's content. Enter and Exit feed a HoleSensor the
 * trigger messages it would get from physics, so its choice of soil and its dig codes can be
 * driven step by step.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>The game rules that the jobs rest on, checked through the game's own classes.</summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// Builds a bare GameObject at (100, 100) unless told otherwise, so it stays apart from objects
	/// near the origin. It sets the tag before adding the component T and returns that component.
	/// </summary>
	static T Make<T>(string name, float x = 100, float y = 100, string tag = null) where T : Component
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		if (tag != null) go.tag = tag;
		return go.AddComponent<T>();
	}

	static Soil MakeSoil(string name, int priority)
	{
		// The "Soil" tag and the BoxCollider2D give the sensor a collider to receive. Without the
		// collider, Enter and Exit would pass null.
		var soil = Make<Soil>(name, tag: "Soil");
		soil.gameObject.AddComponent<BoxCollider2D>();
		soil.Priority = priority;
		return soil;
	}

	/// <summary>
	/// Calls the sensor's trigger handlers by message with the other object's collider, in place of
	/// a physics contact.
	/// </summary>
	static void Enter(HoleSensor sensor, Component other) { sensor.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>()); }
	static void Exit(HoleSensor sensor, Component other) { sensor.SendMessage("OnTriggerExit2D", other.GetComponent<Collider2D>()); }

	[Fact]
	public void Inventory_StacksRemovesAndKeepsSlotsPacked()
	{
		Start("PresentWorld_Backyard");
		var inv = new Inventory();
		inv.AddItem(ItemType.Bread, 2);
		inv.AddItem(ItemType.Cheese, 1);
		inv.AddItem(ItemType.Bread, 3);
		inv.AddItem(ItemType.Gold, 1);
		// Adding to an existing kind stacks in its slot, so Bread 2 + 3 = 5 stays in slot 0, and
		// new kinds fill the next slots.
		Assert.Equal(new[] { ItemType.Bread, ItemType.Cheese, ItemType.Gold }, inv.slots.Take(3).Select(s => s.item));
		Assert.Equal(5, inv.slots[0].quantity);
		inv.RemoveItem(ItemType.Bread, 2);
		Assert.Same(inv.slots[0], inv.itemToSlot[ItemType.Bread]);
		Assert.Equal(3, inv.slots[0].quantity);
		// Removing more than held (7 from 3) drops Bread altogether and shifts the later slots
		// left, leaving an Undefined slot at the end.
		inv.RemoveItem(ItemType.Bread, 7);
		Assert.False(inv.Has(ItemType.Bread));
		Assert.Equal(new[] { ItemType.Cheese, ItemType.Gold, ItemType.Undefined }, inv.slots.Take(3).Select(s => s.item));
		Assert.Same(inv.slots[1], inv.itemToSlot[ItemType.Gold]);
		inv.RemoveItem(ItemType.Cheese, 1);
		Assert.Equal(ItemType.Gold, inv.slots[0].item);
		Assert.Same(inv.slots[0], inv.itemToSlot[ItemType.Gold]);
		// Zero and negative amounts change nothing: Gold stays at 1, and Pen with 0 is never
		// added.
		inv.AddItem(ItemType.Gold, 0);
		inv.AddItem(ItemType.Gold, -2);
		inv.RemoveItem(ItemType.Gold, -1);
		inv.AddItem(ItemType.Pen, 0);
		Assert.Equal(1, inv.slots[0].quantity);
		Assert.False(inv.Has(ItemType.Pen));
		// A removed kind that is added again goes to the first free slot, here slot 1 after Gold.
		inv.AddItem(ItemType.Bread, 4);
		Assert.True(inv.Has(ItemType.Bread, 4) && !inv.Has(ItemType.Bread, 5));
		Assert.Same(inv.slots[1], inv.itemToSlot[ItemType.Bread]);

		var many = new Inventory();
		var types = new[] { ItemType.Artichoke, ItemType.Beetle, ItemType.Bread, ItemType.Carrot, ItemType.Celery,
			ItemType.Cheese, ItemType.Dead_Bird, ItemType.Dirt, ItemType.Gold, ItemType.Pen };
		foreach (var t in types) many.AddItem(t, 1);
		// Ten kinds fill ten slots, and each slot records its own index.
		Assert.Equal(10, many.slots.Count);
		Assert.Same(many.slots[9], many.itemToSlot[ItemType.Pen]);
		Assert.Equal(9, many.itemToSlot[ItemType.Pen].index);
		var changed = new List<InventorySlot>();
		many.OnSlotChanged += slot => changed.Add(slot);
		many.RemoveItem(ItemType.Pen, 1);
		// Emptying slot 9 raises OnSlotChanged with that slot.
		Assert.Contains(many.slots[9], changed);
	}

	[Fact]
	public void Load_AnEmptySlotLoadsNothingAndTheNextNewGameStartsItsLevel()
	{
		Start();
		Run("wait 150");
		// Both load calls on an empty slot 2 leave the game in the main menu.
		Game.LoadFromFile(2);
		Game.Load(2);
		Assert.Equal("MainMenu", Host.SceneName);
		THSLevel started = THSLevel.Undefined;
		Game.OnGameEvent += (e, data, type) => { if (e == GameEvent.OnStartLevel) started = (THSLevel)data; };
		Run("click NewGame", "wait 150");
		// The failed load does not stop the next new game from raising OnStartLevel for the
		// backyard.
		Assert.Equal(THSLevel.PresentWorld_Backyard, started);
	}

	[Fact]
	public void UseCustomStrings_TakesAStringArrayOrADialogueContextsStrings()
	{
		Start("PresentWorld_Backyard");
		Run("wait 1");
		// A string array becomes the dialogue's custom strings, so "a Pen" fills the found-item
		// line.
		Game.PlayDialogue(DialoguerDialogues.DugItem, new[] { "a Pen" });
		Run("wait 2");
		Assert.Contains("[text] DialogueText: You found a Pen!", Printed);
		Run("K", "wait 2");
		Game.PlayDialogue(DialoguerDialogues.DugItem, new DialogueContext());
		Run("wait 2");
		// A context without strings leaves global string 0 as the first call set it.
		Assert.Equal("a Pen", Dialoguer.GetGlobalString(0));
	}

	[Fact]
	public void PlayerBoundary_KeepsThePlayerOnAScaledBackgroundWithoutACollider()
	{
		Start("MainMenu");
		var background = new GameObject("Background");
		// The background is 10 by 6 at scale 2, and the walker is 1 by 2. Neither has a collider.
		background.AddComponent<SpriteRenderer>().sprite = new Sprite("Background", 10, 6);
		background.transform.localScale = new Vector3(2, 2, 1);
		var player = new GameObject("Walker");
		player.AddComponent<SpriteRenderer>().sprite = new Sprite("Walker", 1, 2);
		player.AddComponent<PlayerBoundary>();
		Run("wait 1");
		player.transform.position = new Vector3(30, -30, 0);
		Run("wait 1");
		// Expected clamp: x = 10 − 0.5 = 9.5 and y = −6 + 1 = −5, the scaled background's
		// half-size minus the walker's half-size.
		Assert.Equal(new Vector3(9.5f, -5, 0), player.transform.position);
	}

	[Fact]
	public void StoryFlags_SetByGainedItemsAndNeverClearedByRemoval()
	{
		Start("PresentWorld_Backyard");
		// Adding zero of an item sets no flag.
		Game.Inventory.AddItem(ItemType.Crab_Apple, 0);
		Assert.False(Game.CheckGameState(GameState.GottenAnApple));
		Assert.False(Game.CheckGameState(GameState.HasTimeMachineKey));
		Game.Inventory.AddItem(ItemType.Brass_key, 1);
		Game.Inventory.AddItem(ItemType.Crab_Apple, 2);
		Game.Inventory.RemoveItem(ItemType.Brass_key, 1);
		// Removing the items afterwards clears none of the flags they set.
		Game.Inventory.RemoveItem(ItemType.Crab_Apple, 2);
		foreach (var state in new[] { GameState.HasTimeMachineKey, GameState.GottenAnApple, GameState.GottenACrabApple })
		{
			// Each flag holds in the game and in Dialoguer's matching global boolean, while
			// unrelated flags stay false.
			Assert.True(Game.CheckGameState(state));
			Assert.True(Dialoguer.GetGlobalBoolean((int)state));
		}
		Assert.False(Game.CheckGameState(GameState.SpokeWithGrandma));
	}

	[Fact]
	public void Soil_CanDigNeedsAnItemOfTheClassAtTheLevel()
	{
		Start("PresentWorld_Backyard");
		var atlas = Game.InventoryItemAtlas.ItemAtlas;
		// Patches the atlas: Stick is a level-1 shovel, Pen is level 5 with no class, and
		// Selfie_Stick is a level-2 shovel.
		atlas[ItemType.Stick].Class = ItemClassType.Shovel;
		atlas[ItemType.Stick].ItemLevel = 1;
		atlas[ItemType.Pen].Class = ItemClassType.NoClass;
		atlas[ItemType.Pen].ItemLevel = 5;
		atlas[ItemType.Selfie_Stick].Class = ItemClassType.Shovel;
		atlas[ItemType.Selfie_Stick].ItemLevel = 2;
		var soil = MakeSoil("Clay", 0);
		// A soil with no requirement can always be dug, even with an empty inventory.
		Assert.True(soil.CanDig());
		soil.ClassRequirement = new ClassRequirement { classType = ItemClassType.Shovel, level = 2 };
		Assert.False(soil.CanDig());
		Game.Inventory.AddItem(ItemType.Stick, 1);
		Game.Inventory.AddItem(ItemType.Pen, 1);
		// Neither a lower-level shovel nor a higher-level item of another class meets a level-2
		// shovel requirement.
		Assert.False(soil.CanDig());
		Game.Inventory.AddItem(ItemType.Selfie_Stick, 1);
		// A level-2 shovel meets it, so an equal level is enough.
		Assert.True(soil.CanDig());
	}

	[Fact]
	public void HoleSensor_CanDigCodesAndSoilPriority()
	{
		Start("PresentWorld_Backyard");
		var sensor = Make<HoleSensor>("Sensor");
		// With no soil under it, the sensor reports NoSoil.
		Assert.Equal(CanDigCode.NoSoil, sensor.CanDig());
		var low = MakeSoil("Low", 1);
		var high = MakeSoil("High", 5);
		high.ClassRequirement = new ClassRequirement { classType = ItemClassType.Shovel, level = 9 };
		var ignored = MakeSoil("Ignored", 9);
		ignored.IgnoreForDig = true;
		// Soil marked IgnoreForDig is never chosen, even with priority 9.
		Enter(sensor, ignored);
		Assert.Equal(CanDigCode.NoSoil, sensor.CanDig());
		Enter(sensor, low);
		Assert.Equal(CanDigCode.Yes, sensor.CanDig());
		Assert.Same(low, sensor.CurrentSoil);
		// Among soils under the sensor, the one with the higher priority becomes current, and its
		// unmet shovel-9 requirement decides the code.
		Enter(sensor, high);
		Assert.Equal(CanDigCode.DontHaveRequiredItem, sensor.CanDig());
		Assert.Same(high, sensor.CurrentSoil);
		Exit(sensor, high);
		// When that soil leaves, the sensor falls back to the remaining soil.
		Assert.Equal(CanDigCode.Yes, sensor.CanDig());
		Assert.Same(low, sensor.CurrentSoil);
		low.Undiggable = true;
		Assert.Equal(CanDigCode.Undiggable, sensor.CanDig());
		low.Undiggable = false;

		var hole = Make<CircleCollider2D>("AHole", tag: "Hole");
		hole.gameObject.AddComponent<Hole>();
		Enter(sensor, hole);
		// An object tagged Hole blocks digging with HoleInWay. Any other collider gives
		// NonDiggableObjectInWay.
		Assert.Equal(CanDigCode.HoleInWay, sensor.CanDig());
		Exit(sensor, hole);
		var rock = Make<BoxCollider2D>("Rock");
		Enter(sensor, rock);
		Assert.Equal(CanDigCode.NonDiggableObjectInWay, sensor.CanDig());
		Exit(sensor, rock);
		Assert.Equal(CanDigCode.Yes, sensor.CanDig());
		Exit(sensor, low);
		Assert.Equal(CanDigCode.NoSoil, sensor.CanDig());
	}

	[Fact]
	public void LevelLoader_ItemGenPlacesEveryItemInsideALocation()
	{
		Start("PresentWorld_Backyard");
		Run("wait 1");
		var soil = MakeSoil("GenSoil", 0);
		var box = Make<BoxCollider2D>("BoxSpot", 50, 50);
		// A 1 by 1 box at (50, 50) and a thin diagonal band at (−50, 50) from (0, 0) to (10, 10)
		// are the two allowed spots.
		box.size = new Vector2(1, 1);
		var band = Make<PolygonCollider2D>("DiagonalSpot", -50, 50);
		band.SetPath(0, new[] { new Vector2(0, 0), new Vector2(0.2f, 0), new Vector2(10, 9.8f), new Vector2(10, 10), new Vector2(9.8f, 10), new Vector2(0, 0.2f) });
		var gens = new GameObject("Generators");
		gens.transform.parent = soil.transform;
		var req = new GameObject("ReqItems");
		req.transform.parent = gens.transform;
		// The quantity range (2, 4) yields 2 or 3, and the spawn range (5, 6) yields exactly 5, so
		// both upper bounds are exclusive.
		var param = new SoilGenParams.ReqItemGenParams { itemType = ItemType.Carrot, quantityRange = new IntRange(2, 4), numOfSpawnRange = new IntRange(5, 6) };
		param.locations.Add(box.gameObject);
		param.locations.Add(band.gameObject);
		req.AddComponent<SoilGenReqItemAdder>().genParams = new SoilGenParams { reqItems = new List<SoilGenParams.ReqItemGenParams> { param } };
		var loader = Game.CurrentLevel;
		loader.Soils = new List<Soil> { soil };
		loader.ItemGen();
		var info = soil.GetSaveInfo();
		Assert.Equal(5, info.DugItems.Count);
		Assert.All(info.DugItems, d => Assert.Equal(ItemType.Carrot, d.item));
		Assert.All(info.DugItems, d => Assert.InRange(d.Quantity, 2, 3));
		// Every buried position must fall inside one of the two colliders, even the narrow band.
		Assert.All(info.DugItemPositions, p => Assert.True(box.OverlapPoint(p) || band.OverlapPoint(p)));
	}

	[Fact]
	public void LevelLoader_SaveInfoKeepsHolesAndLoadingReplacesBuriedItems()
	{
		Start("PresentWorld_Backyard");
		Run("wait 2", "F", "wait 60", "K");
		var info = Game.CurrentLevel.GetSaveInfo();
		// After the key is dug, the level's save info records the hole's prefab path and position
		// and an empty soil.
		Assert.Equal(new[] { "Prefabs/Holes/DefaultHole" }, info.HolePaths);
		Assert.Equal(GameObject.Find("DefaultHole").transform.position, info.HolePositions.Single());
		Assert.Empty(info.Soils.Single().DugItems);

		Game.SwitchLevel(THSLevel.PresentWorld_Backyard);
		Run("wait 1");
		// Switching to the same level rebuilds it from its own data without the hole, with the key
		// buried again.
		Assert.Null(GameObject.Find("DefaultHole"));
		Assert.Equal(ItemType.Brass_key, Game.CurrentLevel.GetSaveInfo().Soils[0].DugItems.Single().item);
		info.Soils[0].DugItems.Add(new DugItemSaveInfo { item = ItemType.Carrot, Quantity = 3 });
		info.Soils[0].DugItemPositions.Add(new Vector3(2, 2, 0));
		// Loading the earlier info restores the hole and replaces the buried key with the saved
		// carrot and its position.
		Game.CurrentLevel.LoadSaveInfo(info);
		var loaded = Game.CurrentLevel.GetSaveInfo();
		Assert.Equal(info.HolePaths, loaded.HolePaths);
		Assert.Equal(info.HolePositions, loaded.HolePositions);
		Assert.NotNull(GameObject.Find("DefaultHole"));
		var buried = loaded.Soils[0].DugItems.Single();
		Assert.Equal(ItemType.Carrot, buried.item);
		Assert.Equal(3, buried.Quantity);
		Assert.Equal(new Vector3(2, 2, 0), loaded.Soils[0].DugItemPositions[0]);
	}

	[Fact]
	public void DialogueSwitchLevel_MapsIndicesToScenes()
	{
		Start("PresentWorld_Backyard");
		Run("wait 1");
		Game.OnSendMessage("SwitchLevel", "<index>5</index>");
		Run("wait 1");
		// Dialogue index 5 opens scene index 7, the market, while indices 0, 1 and 33 map to the
		// same scene index.
		Assert.Equal(7, Host.SceneIndex);
		Assert.Equal("MedievalCity_Market", Host.SceneName);
		foreach (var raw in new[] { (0, "Intro"), (1, "MainMenu"), (33, "EndGame") })
		{
			Game.OnSendMessage("SwitchLevel", "<index>" + raw.Item1 + "</index>");
			Run("wait 1");
			Assert.Equal(raw.Item1, Host.SceneIndex);
			Assert.Equal(raw.Item2, Host.SceneName);
		}
		Game.SwitchLevel(THSLevel.Wilderness_Cliff);
		Run("wait 1");
		// SwitchLevel by level uses scene index level + 3.
		Assert.Equal((int)THSLevel.Wilderness_Cliff + 3, Host.SceneIndex);
		Assert.Equal("Wilderness_Cliff", Host.SceneName);
	}

	[Fact]
	public void Volumes_MapToDecibelsAndTheMenuHalvesMusic()
	{
		Start("PresentWorld_Backyard");
		Game.UpdateMusicVol(0);
		// Volume 0 gives −80 dB rather than log10(0). Volume 1 gives 0 dB, and 0.5 gives
		// 20·log10(0.5) ≈ −6.0206 dB.
		Assert.Equal(-80f, Mixer("musicVol"));
		Game.UpdateMusicVol(1);
		Assert.Equal(0f, Mixer("musicVol"), 4);
		Game.UpdateMusicVol(0.5f);
		Assert.Equal(-6.0206f, Mixer("musicVol"), 3);
		Game.ToggleMusicVolume(true);
		// Toggling halves the mixer value (0.5 to 0.25) and toggling back restores it, while the
		// saved setting stays 0.5.
		Assert.Equal(DB(0.25f), Mixer("musicVol"), 3);
		Game.ToggleMusicVolume(false);
		Assert.Equal(DB(0.5f), Mixer("musicVol"), 3);
		Assert.Equal(0.5f, Game.Settings.MusicVolume);
	}

	[Fact]
	public void MusicManager_KeepsTheTrackWithinAWorldAndQueuesOnChange()
	{
		Start("PresentWorld_Backyard");
		Run("wait 2");
		Assert.Contains("[sound] PresentWorld", Printed);
		var source = Game.GetComponent<MusicManager>().musicSource;
		Game.HandleGameEvent(GameEvent.OnExitLevel, THSLevel.Wilderness_Lake, typeof(THSLevel));
		Game.HandleGameEvent(GameEvent.OnStartLevel, THSLevel.Wilderness_Lake, typeof(THSLevel));
		Run("wait 1");
		// The newline keeps "Wilderness" from matching longer names such as WildernessExit.
		Assert.DoesNotContain("[sound] Wilderness\n", Printed.Replace("\r", ""));
		Run("wait 210");
		Assert.Contains("[sound] Wilderness\n", Printed.Replace("\r", ""));
		var mark = Printed.Length;
		Game.HandleGameEvent(GameEvent.OnExitLevel, THSLevel.Wilderness_Cliff, typeof(THSLevel));
		Game.HandleGameEvent(GameEvent.OnStartLevel, THSLevel.Wilderness_Cliff, typeof(THSLevel));
		Run("wait 50");
		// Moving between levels of the same world starts no new sound and keeps the Wilderness
		// clip.
		Assert.DoesNotContain("[sound]", Printed.Substring(mark));
		Assert.Equal("Wilderness", source.clip.name);
		Run("wait 3000");
		Assert.True(source.loop);
		Game.HandleGameEvent(GameEvent.OnExitLevel, THSLevel.Wilderness_BanditOutpost, typeof(THSLevel));
		// Leaving for another world's level starts the looping exit clip at once. The new track
		// follows only after 150 to 210 frames.
		Assert.Equal("WildernessExit", source.clip.name);
		Assert.True(source.loop && source.isPlaying);
		Game.HandleGameEvent(GameEvent.OnStartLevel, THSLevel.Wilderness_BanditOutpost, typeof(THSLevel));
		Run("wait 150");
		Assert.DoesNotContain("[sound] BanditOutpost", Printed);
		Run("wait 60");
		Assert.Contains("[sound] BanditOutpost", Printed);
	}

	[Fact]
	public void FootSounds_NeverRepeatsAClipAndSharesTheIndoorClips()
	{
		Start("PresentWorld_Backyard");
		var feet = Player.FootSounds;
		var last = feet.GetRandomSound(SoilType.Grass);
		var seen = new HashSet<AudioClip> { last };
		for (int i = 0; i < 100; i++)
		{
			var next = feet.GetRandomSound(SoilType.Grass);
			// Consecutive picks never repeat, and over 101 picks all three grass clips turn up.
			Assert.NotSame(last, next);
			Assert.Contains(next, feet.Grass);
			seen.Add(next);
			last = next;
		}
		Assert.Equal(3, seen.Count);
		feet.Dirt = new[] { feet.Dirt[0] };
		// With a single clip, the no-repeat rule yields to returning that clip each time.
		Assert.Same(feet.Dirt[0], feet.GetRandomSound(SoilType.Dirt));
		Assert.Same(feet.Dirt[0], feet.GetRandomSound(SoilType.Dirt));
		Assert.Null(feet.GetRandomSound(SoilType.None));
		// Brick, stone, water and carpet all draw from the Indoor clips, and None gives null.
		foreach (var soil in new[] { SoilType.Brick, SoilType.Stone, SoilType.Water, SoilType.Carpet })
			Assert.Contains(feet.GetRandomSound(soil), feet.Indoor);
	}

	[Fact]
	public void SaveData_JsonRoundTripKeepsPositionsFlagsAndItems()
	{
		Start("PresentWorld_Backyard");
		var save = SaveData.NewSaveData();
		save.inventory.AddItem(ItemType.Bread, 4);
		save.gameStates[GameState.SpokeWithGrandma] = true;
		save.lastPlayerPosition = new Vector3(1, 2, 3);
		save.sceneInfos[THSLevel.Wilderness_Lake] = new LevelInfo {
			HolePaths = new List<string> { "Prefabs/Holes/DefaultHole" },
			HolePositions = new List<Vector3> { new Vector3(1.5f, -2, 0) },
			Soils = new List<SoilSaveInfo>()
		};
		var json = JsonConvert.SerializeObject(save);
		// Vectors are written as x, y, z objects with decimals, and they read back equal.
		Assert.Contains("{\"x\":1.5,\"y\":-2.0,\"z\":0.0}", json);
		var back = JsonConvert.DeserializeObject<SaveData>(json);
		Assert.Equal(new Vector3(1.5f, -2, 0), back.sceneInfos[THSLevel.Wilderness_Lake].HolePositions.Single());
		Assert.Equal("Prefabs/Holes/DefaultHole", back.sceneInfos[THSLevel.Wilderness_Lake].HolePaths.Single());
		Assert.Equal(new Vector3(1, 2, 3), back.lastPlayerPosition);
		Assert.True(back.gameStates[GameState.SpokeWithGrandma]);
		// A flag that was never set reads back false.
		Assert.False(back.gameStates[GameState.HasTimeMachineKey]);
		Assert.True(back.inventory.Has(ItemType.Bread, 4));
		Assert.False(back.inventory.Has(ItemType.Bread, 5));
	}

	[Fact]
	public void DialogueContext_NextGameObjectStopsAtTheLastAndResets()
	{
		var objects = new[] { new GameObject("a"), new GameObject("b"), new GameObject("c") };
		var context = new DialogueContext { gameObjects = objects };
		// NextGameObject steps through the list and then keeps returning the last object, c,
		// rather than running past the end.
		Assert.Equal(new[] { objects[0], objects[1], objects[2], objects[2] },
			Enumerable.Range(0, 4).Select(i => context.NextGameObject()));
		context.Reset();
		Assert.Same(objects[0], context.NextGameObject());
		// Reset starts again from the first object. An empty list gives null.
		Assert.Null(new DialogueContext { gameObjects = new GameObject[0] }.NextGameObject());
	}
}
