using UnityEngine;

/// <summary>
/// Fired with an untyped payload plus its System.Type, so each handler must check the type before
/// casting the data.
/// </summary>
public enum GameEvent
{
	/// <summary>
	/// Undefined is value 0, so a default or unset GameEvent reads as Undefined rather than as a
	/// real event.
	/// </summary>
	Undefined,

	DialogueRequest,		//NPCs fire off this event; data is a THS.DialoguerIntegration package (NPCDialoguer + integration data)
	OnDialogueStart,		//DialoguerIntegration fires off this event after relaying messages to the NPC and player
	OnDialogueEnd,    		//DialoguerIntegration fires off this event after it gets the Dialoguer.EndedGlobalEvent message

	/// <summary>
	/// The payload for this event is the Vector3 where the hole was dug.
	/// </summary>
	PlayerDugHole,			// player dug a hole, data is Vector3 position
	PlayerFoundItem,		//Player interactor finds item; data is THS.PickupIntegration data package (ItemData + integration data)

	OnNPCInteractStart,
	OnNPCInteractExit,

	OnNewGame,
	OnSaveGame,
	OnLoadGame,
	OnStartLevel,
	ExitSceneRequest,
	OnExitLevel,
    OnGameStateChange,
	OnExitGame,

	OnPause,
	OnResume,

    ResetGUI
}

/// <summary>
/// The data argument may be any object; the type argument tells the handler how to cast it.
/// </summary>
public delegate void GameEventHandler(GameEvent gameEvent, System.Object data, System.Type type);


/// <summary>
/// Story flags. Members 0 through 36 are numbered by position, so inserting or reordering one above
/// SolvedAlonnasRiddle shifts every later value.
/// </summary>
public enum GameState
{
	HasTimeMachineKey,
	SpokeWithGrandma,
	UsedTimeMachine,
	HasEnteredWendyLanding,
	SpokeWithFortuneTeller,
	GottenAnApple,
	GottenACrabApple,
	GivenFortTellerCrabApple,
	KickedOutOfFortTent,
	HasEnteredMarket,
	StolenBread,
	StolenFruit,
	StolenCheese,
	HasEnteredThroneRoom,
	HasEnteredAlonnasRoom,
	ReadAlonnasDiary,
	SpokeWithGardenGuard,
	SpokeWithMarketGuard,
	ExitedAlonnasRoom,
	SpokeWithUnicorn1,
	SolvedUnicorn1sRiddle,
	HasUnicornsStick,
	SeenCharlieTheUnicorn,
	SpokeWithUnicorn2,
	SolvedUnicorn2sRiddle,
	HasUnicornsTowel,
	ReceivedMap,
	SpokeWithDryad,
	SolvedDryadsRiddle,
	HasDryadCabbage,
	SpokeWithTroll,
	SolvedTrollsGoldRiddle,
	HasTrollGold,
	SolvedTrollsSnailRiddle,
	HasTrollSnail,
	SpokeWithAlonna,
	SolvedAlonnasRiddle,
	/// <summary>
	/// FellInHole is pinned at 52, one past MetEndGameDragon (51), so a new member added after
	/// MetEndGameDragon would also get 52.
	/// </summary>
	FellInHole = 52,
	/// <summary>
	/// Numbering restarts at 37 here, one past SolvedAlonnasRiddle (36), so the members from here
	/// to MetEndGameDragon run 37 to 51.
	/// </summary>
	BanditsCaptureAlonnaAndWendy = 37,
	AlonnaAndWendyBurnBanditCamp,
	AlonnaAndWendySpeakWithKingAndQueen,
	SpokeWithCliffGuy,
	FinishedCliffGuyQuestGold,
	FinishedCliffGuyQuestShoes,
	FinishedCliffGuyQuestSecretIsland,
	HasFairyDust,
	HasMarcosLeftArm,
	HasMarcosRightArm,
	HasMarcosLeftLeg,
	HasMarcosRightLeg,
	HasMarcosTorso,
	HasMarcosSkull,
	MetEndGameDragon
}

/// <summary>
/// Numbering starts at 1, so Button_2 is 2 and the value 0 matches no button.
/// </summary>
public enum GeneralDialogueButton
{
	Button_1 = 1,
	Button_2
}


public enum ItemCollectBehavior 
{
	Normal,			//normally do a collect animation,
	None		//The object just pops away, play explosion
}

public enum ItemClassType
{
	NoClass,
	Shovel

}

/// <summary>
/// Items are spaced 100 apart. Dirt at 1150 shows how a new item can fit between two others without
/// renumbering the rest.
/// </summary>
public enum ItemType
{
	
	/// <summary>
	/// -1 marks "no item" and sits below every real item value.
	/// </summary>
	Undefined = -1,

	Artichoke = 100,
	Beetle = 200,
	Braeburn_Apple = 300,			//HTTP, alone
	Brass_key = 400,
	Bread = 500,
	Cabbage = 600,
	Carrot = 700,
	Celery = 800,
	Cheese = 900,
	Crab_Apple = 1000,
	Dead_Bird = 1100,
	Dirt = 1150,
	Fairy_Dust = 1200,
	Fuji_Apple = 1300,
	Gold = 1400,
	Marcos_Left_Arm = 1500,			//HTTP, with women in cave
	Marcos_Left_Leg = 1600,			//HP, with troll
	Marcos_Right_Arm = 1700,		// middle levels, atop one of the trees with an ice block
	Marcos_Right_Leg = 1800,		//HP, over stone path maze
	Marcos_Skull = 1900,			//HTTP, below snow cliff
	Marcos_Torso = 2000,			//HP, escape the spiders in the cave
	McIntosh_Apple = 2100,			//HTTP, with bandits, give to bandit
	Old_Shoe = 2200,				//HP, on a hill near a piggy bank
	Pen = 2300,
	Pink_Lady_Apple = 2400,			//HTTP, in the mouth of a dragon
	Pumpkin = 2500,
	Selfie_Stick = 2600,			
	Snail = 2700,
	Stick = 2800,
	Towel = 2900,
}

public enum PhaseState { 
	Inactive,
	Start, 
	Action, 
	Complete 
}
public delegate void FadeEndHandler();

/// <summary>
/// PresentWorld_Backyard is 0 and each later level takes the next integer, so reordering or
/// inserting a level changes the value of every level after it.
/// </summary>
public enum THSLevel {
	Undefined = -1,
	PresentWorld_Backyard = 0,
	MedievalCity_WendyLanding,
	MedievalCity_FortuneTeller,
	MedievalCity_MarketTransition,
	MedievalCity_Market,		//scenes are defined above in order to specify which blender file to grab (i.e. from terrainPresentWorldScene) to drop objects into; these are structured in the blender files the same way they are structured in each scene in Unity, with one of the ID'd objects specifying the subsection in the Blender file

	MedievalCity_CastleThroneRoom,
	MedievalCity_Hallway,
	MedievalCity_AlonnasBedroom,
	MedievalCity_CastleGarden,

	Wilderness_MeadowForest,
	Wilderness_Lake,
	Wilderness_Cliff,
	Wilderness_SecretIsland,
	Wilderness_Forest,
	Wilderness_Mountain,
	Wilderness_AlonnasCave,
	Wilderness_MountainClearingTransition,
	Wilderness_TrollClearing,
	Wilderness_TrollClearningBanditTransition,
	Wilderness_BanditOutpost,
	Wilderness_AbandonedStoreroom,
	Wilderness_Escape,

	AlternateDimension_TimeTravelZone,
	AlternateDimension_UnicornHouse1,
	AlternateDimension_UnicornHouse2,
    AlternateDimension_DryadHouse,

    /// <summary>
    /// These levels come after the alternate-dimension ones, so they are numbered by their place
    /// here, not by region.
    /// </summary>
    MedievalCity_Town,
    MedievalCity_MainHallway,
    MedievalCity_GardenTransition,
    Wilderness_WildernessTransition,
    EndGame,

    Credits

}

/// <summary>
/// Carries the item, its quantity and a flag for each inventory change.
/// </summary>
public delegate void ItemChangeListener(ItemType item, int quantity, bool flag);
public delegate void SlotChangedListener(InventorySlot slot);


/// <summary>
/// Every value is explicit, so reordering the members never changes a soil's number. None (0) is
/// also the default value.
/// </summary>
public enum SoilType
{
	None = 0,
	Dirt = 1,
	Grass = 2,
	Brick = 3,
	Stone = 4,
	Gravel = 5,
	Water = 6,
	Wood = 7,
	Indoor = 8,
	Sand = 9,
	Snow = 10,
	Carpet = 11

}
public delegate void SoilUnderFeetChangeHandler(SoilType soilType);
public delegate void InteractableChangeHandler(THSInteractable interactable);


//GUI
public interface IGUIInventory
{
    /// <summary>
    /// The index arguments in this interface select an inventory slot in the GUI.
    /// </summary>
    void ClearAll();
    void ChangeQuantityText(int index, int quantity);

    void ChangeImage(int index, Sprite image);

    void UpdateItem(int index, string name, int quantity, string description, Sprite image);
}

public interface IGUINotification
{ 

    void Reset();


    /// <summary>
    /// Both message methods default displayTime to 1.5, in seconds going by the parameter name.
    /// </summary>
    void PassMessageOverride(string message, Color color, float displayTime = 1.5f);


    void PassMessage(string message, Color color, float displayTime = 1.5f);
}

public interface IGUIDialogue
{
    /// <summary>
    /// Settable from outside; callers use it to mark that the dialogue is waiting before
    /// ContinueToNextNode moves on.
    /// </summary>
    bool isWaiting { get; set; }

    void ContinueToNextNode();
    void PlayDialogue(DialoguerDialogues dialogue);
}


public interface IInterfaceFacade
{
    /// <summary>
    /// Each method is generic over the menu type. Set and toggle only accept ToggleableGUIMenu
    /// subtypes.
    /// </summary>
    GUIMenu GetGUIMenu<T>() where T : GUIMenu;
    void SetActiveGUIMenu<T>(bool isActive) where T : ToggleableGUIMenu;
    bool ToggleGUIMenu<T>() where T : ToggleableGUIMenu;


}


/// <summary>
/// Dialogue ids are positional, with jumps like "+ 3" leaving unused numbers between groups.
/// Inserting a member inside a group shifts every id after it up to the next anchored member.
/// </summary>
public enum DialoguerDialogues
{
    DefaultEmptyDialogue = 0,

    // from movetoscene
    MoveToScene = DefaultEmptyDialogue + 3,
    MoveToSceneDialogue,
    DugItem,

    MoveToSceneDialogueY,
    MoveToSceneDialogueX,
    MoveToSceneDialogueFade,
    MoveToSceneDialogueXFade,
    MoveToSceneDialogueYFade,

    // from back_backyard
    MC_Backxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx = MoveToSceneDialogueYFade + 5, // backyard (level 0)
    PW_Back_Grandma,
    PW_Back_BigTree,
    PW_Back_Birdbath,
    PW_Back_Birdfeeder,
    PW_Back_BrokenShovel,
    PW_Back_Bushes,
    PW_Back_Fence,
    PW_Back_Fountain,
    PW_Back_TimeMachine,
    PW_Back_Holes,
    PW_Back_PilesOfDirt,
    PW_Back_PottedPlant1,
    PW_Back_PottedPlant2,
    PW_Back_PottedPlant3,
    PW_Back_Rock,
    PW_Back_Sandpit,
    PW_Back_SmallTree1,
    PW_Back_SmallTree2,
    PW_Back_SmallTree3,
    PW_Back_SmallTree4,
    PW_Back_SmallTree5,
    PW_Back_TableChairs,
    PW_Back_Windchimes,
    
    // from land_Wendy
    MC_Landxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx,       // wendy's landing
    /// <summary>
    /// MC_Landxxx falls at 39, so this is 41; MC_Land_OnEnter is 42 + 2 = 44.
    /// </summary>
    MC_Land_EnterLanding = MC_Landxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx + 2,
    MC_Land_ExitLanding,
    MC_Land_OnEnter = MC_Land_ExitLanding + 2,
    MC_Land_Boulder1,
    MC_Land_Boulder2,
    MC_Land_Clearing,
    MC_Land_GravelPath,
    MC_Land_PineTrees,
    MC_Land_Tent,
    
    // from fort_fortune
    MC_Fortxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx,       // Fortuneteller think
    MC_Fort_FortuneTeller = MC_Fortxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx + 3,
    MC_Fort_Apples,
    MC_Fort_Barrels,
    MC_Fort_Baskets,
    MC_Fort_Books,
    MC_Fort_Candles,
    MC_Fort_Chest,
    MC_Fort_Crates,
    MC_Fort_CrystalBall,
    MC_Fort_Tablecloth,
    
    // Mark_market
    MC_Markxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx,       // Marketplace
    MC_Mark_Baker,
    MC_Mark_CheeseMaker,
    MC_Mark_FruitVendor,
    /// <summary>
    /// The + 3 leaves two unused ids after MC_Mark_FruitVendor.
    /// </summary>
    MC_Mark_Guard1 = MC_Mark_FruitVendor + 3,
    MC_Town_EnterMainHallway,
    MC_Mark_EnterMarket,
    MC_MarkEnterMarketSquare,
    
    // from fortran_market_transition
    MC_FortTransxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx,  // Fortuneteller to market Transition
    MC_FortTrans_MarketShopper3,
    MC_FortTrans_Trees,
    
    // from throne_room
    MC_Thronexxxxxxxxxxxxxxxxxxxxxxxxxxxxxx,     // throne room
    MC_Throne_LCurtain = MC_Thronexxxxxxxxxxxxxxxxxxxxxxxxxxxxxx + 3,
    MC_Throne_Painting,
    MC_Throne_Plant1,
    MC_Throne_Plant2,
    MC_Throne_Plant3,
    MC_Throne_Plant4,
    MC_Throne_Plant5,
    MC_Throne_Plant6,
    MC_Throne_RCurtain,
    MC_Throne_Thrones,
    MC_Throne_Enter,

    
    // from alonna_room
    MC_Alonna_Hallway,
    MC_Alonna_Door,
    MC_Alonna_Diary,
    MC_Alonnaxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx,     // alonna's room
    
    MC_Alonna_Bed,
    MC_Alonna_Desk,
    MC_Alonna_Diary_Prop,
    MC_Alonna_Dresser,
    MC_Alonna_Essay,
    MC_Alonna_FlowerPot,
    MC_Alonna_Map,
    MC_Alonna_Necklace,
    MC_Alonna_NoteOnFloor,
    MC_Alonna_Rug,
    MC_Alonna_PortraitAlonnaWall,
    MC_Alonna_TableChair,
    MC_Alonna_Dresses,
    MC_Alonna_AppleRug,
    MC_Alonna_Chests,
    MC_Alonna_Crates,

    // from Hall_Queen
    MC_Hallxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx,       // Hallway
    MC_Hall_LeftVase,
    MC_Hall_PaintingForest,
    MC_Hall_PaintingWoman,
    MC_Hall_RightVase,
    MC_Hall_Wendy,
    MC_Hall_EnterAlonnasRoom,

    // from Garden_Home
    MC_Gardxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx = MC_Hall_EnterAlonnasRoom + 2,       // garden
    MC_Gard_AppleTrees,
    MC_Gard_Bench,
    MC_Gard_ChristmasTreeOrnament,
    MC_Gard_Fountain,
    MC_Gard_GardenerGloves,
    MC_Gard_GoldCoins,
    MC_Gard_LavenderBushes,
    MC_Gard_Pumpkin,
    MC_Gard_Roses,
    MC_Gard_Wendy,
    MC_Gard_Guard,
    MC_Gard_Alonna,
    
    // from Meadow_Forest
    WL_Mead_ExitToLake = MC_Gard_Alonna + 2, // meadow (2)
    WL_Mead_Enter,
    WL_Mead_Bird,
    WL_Mead_BirdInTree,
    WL_Mead_Deer,
    WL_Mead_DeerPoop,
    WL_Mead_Fox,
    WL_Mead_Foxhole,
    WL_Mead_Pinecone,
    WL_Mead_Plushie,
    WL_Mead_Rocks,
    WL_Mead_Smartphone,
    WL_Mead_SpiderInBush,
    WL_Mead_Stick,
    WL_Mead_Stream,
    WL_Mead_Trees,
    
    // from Land_Land
    WL_Lake_Exit = WL_Mead_Trees + 5,                // the lake(3)
    WL_Lake_Bridge = WL_Lake_Exit + 2,
    WL_Lake_Crab,
    WL_Lake_Dam,
    WL_Lake_EdgeOfIsland,
    WL_Lake_Flowers,
    WL_Lake_Headphones,
    WL_Lake_iPod,
    WL_Lake_Pencil,
    WL_Lake_PileFish,
    WL_Lake_PinkHouse,
    WL_Lake_Rocks,
    WL_Lake_Trees,
    
    // from Cliff_Yard
    WL_Cliff_CliffGuy = WL_Lake_Trees + 3,       // cliffside (4)
    WL_Cliff_Bird,
    WL_Cliff_BirdEgg,
    WL_Cliff_BirdNest,
    WL_Cliff_BrokenShovel,
    WL_Cliff_EdgeCliff,
    WL_Cliff_Hut,
    WL_Cliff_PilesDirt,
    WL_Cliff_Rocks,
    WL_Cliff_SelfieStick,
    WL_Cliff_Statue,
    WL_Cliff_TreeAtEdge,
    WL_Cliff_Trees,
    
    // from Forest_Wilderness
    WL_Forest_Exit = WL_Cliff_Trees + 3,         // the forest (5)
    WL_Forest_CreepyTree,
    WL_Forest_Crow,
    WL_Forest_DanglyDropEarrings,
    WL_Forest_HugeSpiderweb,
    WL_Forest_Owl,
    WL_Forest_Racoon,
    WL_Forest_Squirrel,
    WL_Forest_Trees,
    WL_Forest_Twig,
    
    // from MountainTop_Wilderness
    WL_Mount_Exit = WL_Forest_Twig + 4,          // the mountain (6)
    WL_Mount_Bandits,
    WL_Mount_Hole,
    WL_Mount_Anthill,
    WL_Mount_DeerSkeletons,
    WL_Mount_HawkOnTree,
    WL_Mount_Pincones,
    WL_Mount_PileRocks,
    WL_Mount_Rat,
    WL_Mount_Snow,
    WL_Mount_Tree,
    WL_Mount_Vase,
    
    // from Clearing_Transition
    WL_MountTrans_Rocks = WL_Mount_Vase + 2,     // move to clearing(7)
    WL_MountTrans_Trees,


    // from Clear_Trolls
    WL_Troll_Troll =  WL_MountTrans_Trees + 3,    // the troll bridge (8)
    WL_Troll_Acorn,
    WL_Troll_Bridge,
    WL_Troll_DeadBird,
    WL_Troll_DoNotEnterSign,
    WL_Troll_HeadOnStick,
    WL_Troll_Leaf,
    WL_Troll_OvergrownGrass,
    WL_Troll_Shoe,
    WL_Troll_Snail,
    WL_Troll_Twig,
    WL_Troll_ExitToTransition,
    
    //from Troll_Bridge_Transition
    WL_TrollTrans_EndBridge = WL_Troll_ExitToTransition + 5,     // move to bandit tranisiton
    WL_TrollTrans_Rocks,
    WL_TrollTrans_DirtGround,

    //from Alonna_Cave
    WL_Cave_Alonna = WL_TrollTrans_DirtGround + 2,
    WL_Cave_AppleCores,
    WL_Cave_Backpack,
    WL_Cave_Bat,
    WL_Cave_Blanket,
    WL_Cave_DiscardedCloak,
    WL_Cave_Firepit,
    WL_Cave_RoastedMushooms,
    WL_Cave_RockChair,
    WL_Cave_Rocks,
    
    //from BanditD_CampTransition
    WL_Band_Caught = WL_Cave_Rocks + 6,            // bandit's outpost(9)
    WL_Band_BrokenWindow,
    WL_Band_Crate,
    WL_Band_Daggar,
    WL_Band_DirtPath,
    WL_Band_Firepit,
    WL_Band_Huts,           //BanditD_Yard_Hallway
    WL_Band_PineNeedles,
    WL_Band_Rock,
    WL_Band_Wheel,
    WL_Band_WoodCarving,    // store room exit
    WL_Band_Escape,
    
    // from StoreRoom
    WL_Store_Enter = WL_Band_Escape + 4,   // abandoned stockroom(10)
    WL_Store_Box,
    WL_Store_Candle,
    WL_Store_Chest,
	WL_Store_Barrel,
	WL_Store_Blanket,
	WL_Store_OldMap,
    
    // from SecretIsland
    WL_SecIsl_Avery = WL_Store_OldMap + 5,
    WL_SecIsl_Cassia,
    WL_SecIsl_Ivy,
    WL_SecIsl_Karen,
    WL_SecIsl_SamHo,
    WL_SecIsl_SamLee,
    WL_SecIsl_Serena,
    WL_SecIsl_Wendy,
    WL_SecIsl_Andrew,
    WL_SecIsl_Anita,
    WL_SecIsl_Catherine,
    WL_SecIsl_Elise,
    WL_SecIsl_Greg,
    WL_SecIsl_Ish,
    WL_SecIsl_Laila,
    WL_SecIsl_Louise,
    WL_SecIsl_Christina,
    WL_SecIsl_Cheryl,
    
    // from unicorn_house1 - unicorn hates your smelly shoe
    AD_Uni1_Unicorn = WL_SecIsl_Cheryl + 2,      // unicorn 1 house (level 3)
    AD_Uni1_BlackLeatherJacket,
    AD_Uni1_BottleManeGrease,
    AD_Uni1_CologneBottle,
    AD_Uni1_Couch,
    AD_Uni1_OpenedBook,
    AD_Uni1_Poster1,
    AD_Uni1_Poster2,
    AD_Uni1_SpikedBracelet,
    AD_Uni1_SpikedMirror,
    AD_Uni1_Sunglasses,
    
    // from unicorn_house2 - library unicorn
    AD_Uni2_Unicorn2 = AD_Uni1_Sunglasses + 5,   // unicorn 2 bedroom (level 4)
    AD_Uni2_Bed,
    AD_Uni2_Makeup,
    AD_Uni2_Mirror,
    AD_Uni2_MotivationalPoster,
    AD_Uni2_Sparkles,
    AD_Uni2_WallsFloor,
    
    // from wilderness_dryad_wick - dryad
    AD_Dryad_Dryad = AD_Uni2_WallsFloor + 4,         // dryad house
    AD_Dryad_Book1,
    AD_Dryad_Book2,
    AD_Dryad_Book3,
    AD_Dryad_Book4,
    AD_Dryad_Fertilizer,
    AD_Dryad_Gloves,
    AD_Dryad_GoodSoil,
    AD_Dryad_Hammock,
    AD_Dryad_PottedPlant1,
    AD_Dryad_PottedPlant2,
    AD_Dryad_RecyclePoster,
    AD_Dryad_Shovel,
    AD_Dryad_Soil,
    AD_Dryad_SoilOnFloor,
    AD_Dryad_SoilOnShelf,
    AD_Dryad_UsedCandle,
    AD_Dryad_WateringCan,

    // from final_exit_animation
    SP_Swirl = AD_Dryad_WateringCan + 1,
    SP_Charlie = SP_Swirl + 2,
    SP_EndGame = SP_Charlie + 1,
    SP_EndGame_Alonna = SP_EndGame + 1,
    SP_InjuredCharlie = SP_EndGame_Alonna + 1,

    
    // from market_area
    MC_MainHallway_EnterThrone = SP_InjuredCharlie + 2,
    MC_Mark_Breadshopper1 = MC_MainHallway_EnterThrone + 3,
    MC_Mark_Breadshopper2,
    
    MC_Mark_CheeseShopper2,
    MC_Mark_CheeseShopper1,
    
    MC_Mark_FishVendor,
    MC_Mark_FishShopper1,
    MC_Mark_FishShopper2,
    
    MC_Mark_FruitShopper1,
    MC_Mark_FruitShopper2,
    
    MC_Mark_CabbageHelper,
    MC_Mark_SpiceVendor,
    MC_Mark_SpiceShopper,
    
    MC_Mark_MarketShopper1,
    MC_Mark_MarketShopper2,
    MC_Mark_MarketShopper3,
    MC_Mark_MarketShopper4,
    
    MC_Mark_Trees,
    MC_Mark_Lurker,
    MC_Mark_ExitToTown,
    
    
    //Keywords
    KS_MaryRose = MC_Mark_ExitToTown + 3,
    KS_Marcos
};
