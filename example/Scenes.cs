using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The scenes that the editor would hold: 0 Intro, 1 MainMenu, and (int)level + 3 for each level,
/// named after it.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Levels start at 3 although only 0 and 1 are taken, so no scene is registered at 2. A level
	/// with value 4 gets index 7.
	/// </summary>
	public const int LevelOffset = 3;

	static readonly ItemType[] Buried = {
		ItemType.Brass_key, ItemType.Fuji_Apple, ItemType.Crab_Apple, ItemType.Bread, ItemType.Cheese, ItemType.Gold,
		ItemType.Stick, ItemType.Towel, ItemType.Cabbage, ItemType.Snail, ItemType.Old_Shoe, ItemType.Carrot
	};

	public static void Register()
	{
		Host.RegisterScene(0, "Intro", Intro);
		Host.RegisterScene(1, "MainMenu", () => {
			Camera();
			Add<MainMenuRequest>(Obj("MainMenuRequest"));
		});
		foreach (THSLevel level in Enum.GetValues(typeof(THSLevel)))
		{
			if (level == THSLevel.Undefined) continue;
			var l = level;
			Host.RegisterScene((int)level + LevelOffset, level.ToString(), () => Level(l));
		}
	}

	/// <summary>
	/// Enum.Parse throws for a name that is not a THSLevel. "Undefined" parses and gets its value +
	/// 3, but no scene is registered for it.
	/// </summary>
	public static int Index(string name)
	{
		if (name == "Intro") return 0;
		if (name == "MainMenu") return 1;
		return (int)(THSLevel)Enum.Parse(typeof(THSLevel), name) + LevelOffset;
	}

	static void Camera()
	{
		Add<Camera>(Obj("Main Camera", null, 0, 0, "MainCamera"));
	}

	static void Intro()
	{
		Camera();
		Add<IntroController>(Obj("IntroController"));
		var logo = Obj("Logo");
		Sprite(logo, 4, 2);
		var anim = Add<Animator>(logo, "defaultState", "Logo");
		anim.AddClip("Logo", 2.5f);
		anim.behaviours.Add(new LogoBehaviour());
	}

	static void Level(THSLevel level)
	{
		// Credits builds its own scene and returns before the background, soil and loader are
		// made.
		if (level == THSLevel.Credits)
		{
			Credits();
			return;
		}
		var background = Obj("Background", null, 0, 0, "IgnoreDig");
		Sprite(background, 20, 12);
		Add<BoxCollider2D>(background, "size", new Vector2(20, 12));
		Camera();

		var loader = Obj("LevelLoader");
		var soil = Obj("Soil", loader, 0, 0, "Soil");
		Add<BoxCollider2D>(soil, "size", new Vector2(18, 10), "isTrigger", true);
		// Only the backyard has grass soil; every other level has dirt.
		var soilComp = Add<Soil>(soil, "soilType", level == THSLevel.PresentWorld_Backyard ? SoilType.Grass : SoilType.Dirt);
		var location = Obj("ItemLocation", soil, 0, -1, "IgnoreDig");
		Add<BoxCollider2D>(location, "size", new Vector2(0.2f, 0.2f), "isTrigger", true);
		// The buried item cycles by level value: value 13 takes Buried[13 % 12 = 1], Fuji_Apple.
		var reqItem = new SoilGenParams.ReqItemGenParams { itemType = Buried[(int)level % Buried.Length] };
		reqItem.locations.Add(location);
		var generator = Obj("ReqItems", Obj("Generators", soil));
		Add<SoilGenReqItemAdder>(generator, "genParams", new SoilGenParams { reqItems = new List<SoilGenParams.ReqItemGenParams> { reqItem } });

		var starts = new LevelDictionary();
		// Neighbours go by enum value: level - 1 starts at x = -6 and level + 1 at x = 6. The
		// backyard gets no left entry, and no entry goes past Credits.
		if (level > THSLevel.PresentWorld_Backyard) starts[level - 1] = Obj("StartFrom_" + (level - 1), loader, -6, 0).transform;
		if (level < THSLevel.Credits) starts[level + 1] = Obj("StartFrom_" + (level + 1), loader, 6, 0).transform;
		Add<LevelLoader>(loader, "levelEnum", level, "Soils", new List<Soil> { soilComp }, "levelToStartPos", starts);

		if (level == THSLevel.PresentWorld_Backyard) Backyard();
		if (level == THSLevel.AlternateDimension_TimeTravelZone) TimeTravelZone();
	}

	static void Backyard()
	{
		var grandma = Obj("Grandma", null, 3, 0);
		Sprite(grandma, 1, 2);
		Add<BoxCollider2D>(grandma);
		var waypoint = Obj("GrandmaSpot", null, 3, 3);
		var npc = Add<THSNPC>(grandma, "dialogueToTrigger", DialoguerDialogues.PW_Back_Grandma);

		var shovel = Obj("BrokenShovel", null, -3, 0);
		Sprite(shovel);
		Add<BoxCollider2D>(shovel, "isTrigger", true);
		Add<THSPickupObject>(shovel, "dialogueToTrigger", DialoguerDialogues.PW_Back_BrokenShovel,
			"context", new DialogueContext { gameObjects = new[] { waypoint }, actors = new[] { npc }, animators = new Animator[0], motionAnimators = new GameObject[0] });

		var machine = Obj("TimeMachine", null, 0, 5);
		var door = Obj("TimeMachineDoor", null, 0, 3.5f);
		Add<Text>(door, "text", "The time machine's door stands open");
		Add<EnableIfGameState>(machine, "gameState", GameState.HasTimeMachineKey, "gameObjectToEnable", door);
		Sprite(machine, 2, 1);
		Add<BoxCollider2D>(machine, "size", new Vector2(2, 1), "isTrigger", true);
		Add<DialogueTrigger>(machine, "OnEnterCollision", true, "dialogueToTrigger", DialoguerDialogues.PW_Back_TimeMachine,
			"CheckForGameStateRequirement", true, "gameStateRequirements", new[] { GameState.HasTimeMachineKey },
			"CheckForNegGameStateRequirement", true, "negGameStateRequirements", new[] { GameState.UsedTimeMachine },
			"context", new DialogueContext { gameObjects = new[] { door }, actors = new THSNPC[0],
				animators = new Animator[0], motionAnimators = new GameObject[0], sceneName = THSLevel.AlternateDimension_TimeTravelZone });
	}

	static void TimeTravelZone()
	{
		var swirl = Obj("TimeSwirl");
		Sprite(swirl, 20, 12);
		var anim = Add<Animator>(swirl, "defaultState", "Swirl");
		// One SetFPS event at each whole second from 0 to 15, then OnEndCutscene at 16, the clip's
		// end.
		var events = Enumerable.Range(0, 16).Select(t => new AnimationEvent(t, "SetFPS")).ToList();
		events.Add(new AnimationEvent(16, "OnEndCutscene"));
		anim.AddClip("Swirl", 16f, false, null, null, events.ToArray());
		Add<TimeSwirlCutscene>(swirl, "nextlevel", THSLevel.MedievalCity_WendyLanding, "nextlevel2", THSLevel.MedievalCity_Town);
		Add<TimeSwirlCutsceneWendy>(swirl, "anim", anim);
		var wendy = Obj("FallingWendy");
		Sprite(wendy, 1, 2, false);
		Add<EnableSpriteAfterTime>(wendy, "timeToShow", 3f);
	}

	static void Credits()
	{
		Camera();
		Sprite(Obj("Background", null, 0, 0, "IgnoreDig"), 20, 12);
		Add<LevelLoader>(Obj("LevelLoader"), "levelEnum", THSLevel.Credits, "Soils", new List<Soil>());
		var pages = Enumerable.Range(1, 3).Select(i => {
			var page = Obj("CreditsPage" + i);
			Sprite(page, 10, 6);
			return Add<CreditsPage>(page);
		}).ToArray();
		var fade = Obj("CreditsFade");
		// FindWithTag depends on Camera() having run above. Without it there is no object to find,
		// and GetComponent would be called on null.
		Add<CreditsScreen>(Obj("CreditsScreen"), "totalTime", 2.5f, "credPages", pages, "cam", GameObject.FindWithTag("MainCamera").GetComponent<Camera>(),
			"fadeRenderer", Sprite(fade), "creditsAudioSource", Add<AudioSource>(fade), "clip", Clip("Credits", 60f));
		Add<CreditsGUI>(Obj("CreditsGUI"), "creditPanel", Obj("CreditsPanel").transform);
	}
}
