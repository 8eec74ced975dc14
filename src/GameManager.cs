/*
 * Keeps one persistent game manager that runs level switching, save data, settings, audio levels
 * and dialogue commands. Inst finds or creates it, and Awake removes any duplicate and keeps it
 * alive across scenes. SwitchLevel loads a scene at the level's enum value plus levelOffset, with
 * an optional fade. Each new level reports back through OnLevelLoaderStartCalled, which restores
 * or generates that level's LevelInfo in SaveData. NewGame visits every level once in generation
 * mode to build SaveData before play, and Save and Load round-trip SaveData as JSON in
 * PlayerPrefs. Dialogue messages arrive as command names with XML metadata and become moves,
 * animations, inventory, game-state and level changes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using AdvancedInspector;
using UnityEngine.Audio;
using System.Text;
using System.Xml;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// When this is unset at a normal level start, the player is found by tag or created from
    /// Prefabs/Player, then subscribed to OnGameEvent once.
    /// </summary>
    public PlayerControl Player;
    public InventoryItemAtlas InventoryItemAtlas;
    public AudioMixer MasterMixer;

    /// <summary>
    /// NewGame and Load replace this whole object, and the Inventory property and CheckGameState
    /// read whichever instance is current.
    /// </summary>
    [Inspect]
    public SaveData SaveData;
    /// <summary>
    /// Set each time a level's loader starts. Save, HandleGameEvent and SetActiveMobileGUI read it.
    /// </summary>
    public LevelLoader CurrentLevel;

    /// <summary>
    /// Fetched from THSInterface in Start, so inventory, dialogue and notification calls made
    /// before Start would find null.
    /// </summary>
    private IGUIInventory inventory;
    private IGUIDialogue dialogue;
    private IGUINotification notifications;
    private GameObject MainCamera;
    private GameObject MobileControls;
    /// <summary>
    /// Set to true in Start and passed to THSInterface.Initialize.
    /// </summary>
    private bool isMobile;

    [SerializeField]
    private InterfaceFacade THSInterface;

    [SerializeField]
    private GameObject LoadingScreenGUI;

    [SerializeField]
    private FadeCamera FadeCamera;

    /// <summary>
    /// Cached by Inst. A second GameManager that finds another instance already cached destroys
    /// itself in Awake.
    /// </summary>
    private static GameManager Instance;
    
    /// <summary>
    /// Seconds the loading screen stays up after a level start, counted by loadingCounter in
    /// Update.
    /// </summary>
    private float loadingScreenTime = 2f;
    private float loadingCounter;
    /// <summary>
    /// Set by Load so the next level start restores the saved player position instead of calling
    /// StartLevel. That level start then clears it.
    /// </summary>
    private bool isLoading;
    /// <summary>
    /// True from a fading SwitchLevel until the new level starts; while true, further SwitchLevel
    /// calls are ignored.
    /// </summary>
    public bool Fade;
    public THSLevel nextDesiredLevel = THSLevel.Undefined;
    /// <summary>
    /// Level that OnEndFadeOut loads once the fade-out finishes.
    /// </summary>
    public THSLevel nextFadeLevel = THSLevel.Undefined;

    /// <summary>
    /// The build index is the enum value plus 3, so a THSLevel with value 2 loads scene 5.
    /// </summary>
    private int levelOffset = 3; //index of first level in game

    /// <summary>
    /// Set by OnLevelLoaderStartCalled to start the loading-screen countdown in Update.
    /// </summary>
    private bool onLevelLoaded;

    public AudioSource sfxAudioSource;

    //Used for hiding JIT dialogue wait
    public bool prevNotEnded;
    /// <summary>
    /// Set on every dialogue begin and cleared on end. A begin that arrives while it is still set
    /// marks prevNotEnded.
    /// </summary>
    public bool startedGUI;

    //Initial dialoguer variables state for generation on new game
    public string InitDialoguerString = string.Empty;

    /// <summary>
    /// Inspector action that switches to nextDesiredLevel without a fade.
    /// </summary>
    [Inspect]
    public void SwitchLevelDebug() {
        SwitchLevel(nextDesiredLevel);
    }

    //Shortcut to save data
    public Inventory Inventory {
        // Forwards to the current SaveData, so after NewGame or Load it refers to the new
        // inventory.
        get { return SaveData.inventory; }
        set { SaveData.inventory = value; }
    }
    

    /// <summary>
    /// Read from PlayerPrefs in Awake. Volume updates change it in memory, and SaveSettings writes
    /// it back.
    /// </summary>
    public GameSettings Settings { get; private set; }


    public IInterfaceFacade Interface { get { return THSInterface; } }

    /// <summary>
    /// Returns the cached instance, or else the object tagged GameManager, or else a new copy of
    /// the Resources prefab Prefabs/GameManager. The new copy is renamed to the prefab's name so it
    /// loses Unity's (Clone) suffix.
    /// </summary>
    public static GameManager Inst() {
        if (Instance == null) {
            var singletonGO = GameObject.FindWithTag("GameManager");
            if (singletonGO == null) {
                singletonGO = Instantiate(Resources.Load("Prefabs/GameManager")) as GameObject;
                singletonGO.name = Resources.Load("Prefabs/GameManager").name;
            }
            Instance = singletonGO.GetComponent<GameManager>();
        }

        return Instance;
    }

    /// <summary>
    /// Calls Inst first, so the first GameManager to wake becomes the instance. Any other copy
    /// disables and destroys itself before touching settings or save data.
    /// </summary>
    private void Awake() {
        if (Inst() != this) {
            enabled = false;
            Destroy(gameObject);
            return;
        }

        // Debug mode skips NewGame, so a fresh SaveData is made here and its inventory is wired to
        // the GUI directly.
        if (GameSettings.IsDebugMode) {
            SaveData = SaveData.NewSaveData();
            SaveData.inventory.OnSlotChanged += OnInventorySlotChange;
        }

        Settings = GetSettings();
        // Seeds Unity's random generator from the current time so each session differs.
        UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
        // The object must survive scene loads because every level's loader calls back into this
        // instance.
        DontDestroyOnLoad(gameObject);
    }

    void Start() {
        isMobile = true;

        // Applies the stored volumes to the mixer. ObtainGUIReferences must follow Initialize
        // because it asks the interface for its menus.
        UpdateMusicVol(Settings.MusicVolume);
        UpdateSfxVol(Settings.SfxVolume);

        THSInterface.Initialize(Settings, isMobile);
        ObtainGUIReferences();
    }

    void Update() {

        // After a level starts, touch controls stay off and the loading screen stays up until
        // loadingCounter reaches loadingScreenTime. At 60 frames per second that is about 120
        // frames for the default 2 seconds.
        if (onLevelLoaded) {
            if (loadingCounter >= loadingScreenTime) {
                SetActiveMobileGUI(true);
                LoadingScreenGUI.SetActive(false);
                onLevelLoaded = false;
            }
            else {
                SetActiveMobileGUI(false);
            }

            loadingCounter += Time.deltaTime;
        }
    }
    
    #region level methods

    public THSLevel GetPrevLevel() {
        return SaveData.previousLevel;
    }

    /// <summary>
    /// Outside generation mode it raises OnExitLevel and records the current level as previous. It
    /// then either starts a fade, whose end loads the scene, or loads the scene at once. The Fade
    /// parameter shadows the field, and this.Fade is the in-progress flag. In generation mode no
    /// exit event or fade is set up, and the scene loads directly only when Fade is false.
    /// </summary>
    public void SwitchLevel(THSLevel nextLevel, bool Fade = false) {
        SetActiveMobileGUI(false);

        // Ignores requests while a fade is running, so nextFadeLevel is not overwritten
        // mid-transition.
        if (this.Fade)
            return;

        if (nextLevel == THSLevel.Undefined)
            return;
        
        //Save data if we are not in generate mode
        if (!Settings.GenerationMode) {
            //Send msg to save off state
            if (OnGameEvent != null)
                OnGameEvent(GameEvent.OnExitLevel, nextLevel, typeof(THSLevel));

            if (CurrentLevel != null) SaveData.previousLevel = CurrentLevel.levelEnum;

            if (Fade) {
                this.Fade = Fade;
                nextFadeLevel = nextLevel;
                StartFadeOut();
            }
            

        }

        if (!Fade)
            SceneManager.LoadScene((int)nextLevel + levelOffset);
    }

    //No prev/next references on this side as we receive messages
    public void OnLevelLoaderStartCalled(LevelLoader levelLoader) {
        
        // In generation mode the level is used only to generate its LevelInfo, with no player,
        // camera or GUI setup.
        if (Settings.GenerationMode) {
            NewGameStep(levelLoader);
            return;
        }

        // The time travel zone runs without the player: PlayerControl is disabled and touch
        // controls stay off.
        if (levelLoader.levelEnum != THSLevel.AlternateDimension_TimeTravelZone) {

            // The player is created once and kept, so it is subscribed to OnGameEvent only once.
            if (Player == null) {
                var playerGo = GameObject.FindWithTag("Player");
                if (playerGo == null) {
                    playerGo = Instantiate(Resources.Load("Prefabs/Player")) as GameObject;
                }

                Player = playerGo.GetComponent<PlayerControl>();
                OnGameEvent += Player.HandleGameEvent;
            }

            // Every level on this path needs a camera tagged MainCamera, and a
            // CameraBoundaryHelper is added to it on each start.
            MainCamera = GameObject.FindWithTag("MainCamera");
            MainCamera.AddComponent<CameraBoundaryHelper>();

            if (levelLoader.levelEnum != THSLevel.Credits && levelLoader.levelEnum != THSLevel.AlternateDimension_TimeTravelZone && levelLoader.levelEnum != THSLevel.Undefined) {
                SetActiveMobileGUI(true);
            }
            else {
                SetActiveMobileGUI(false);
            }
        }
        else {
            if (Player != null && Player.enabled) {
                Player.enabled = false;
            }
            SetActiveMobileGUI(false);
        }

        CurrentLevel = levelLoader;
        
        // Debug mode generates items and starts the level from its own save info, bypassing
        // SaveData.sceneInfos.
        if (GameSettings.IsDebugMode) {
            levelLoader.ItemGen();
            levelLoader.StartLevel(levelLoader.GetSaveInfo());
        }
        else {
            // sceneInfos must already hold this level, from NewGame's generation pass or a loaded
            // save, or the Dictionary indexer throws.
            SaveData.previousLevel = SaveData.currentLevel;
            SaveData.currentLevel = CurrentLevel.levelEnum;

            //load current state of the level
            CurrentLevel.LoadSaveInfo(SaveData.sceneInfos[CurrentLevel.levelEnum]);

            //Start level generation mechanics
            if (!isLoading) {
                // A normal entry starts the level's mechanics from its stored info.
                CurrentLevel.StartLevel(SaveData.sceneInfos[CurrentLevel.levelEnum]);
            }
            //Or set player position so he isnt at (0,0)
            else {
                // After Load, the first level start consumes the flag and puts the player back at
                // the saved position instead of starting the level.
                isLoading = false;
                if (Player != null) Player.transform.position = SaveData.lastPlayerPosition;
            }
        }

        // Here Fade is the field set by a fading SwitchLevel. Clearing it lets new switches
        // through while the fade-in runs.
        if (Fade) {
            Fade = false;
            StartFadeIn();
        }
        
        // Restarts the loading-screen countdown that Update watches.
        loadingCounter = 0;
        onLevelLoaded = true;
    }

    /// <summary>
    /// Locks and idles the player, shows the fade sprite and fades it over 1 second from the first
    /// Vector4 to the second. OnEndFadeOut then loads the level.
    /// </summary>
    void StartFadeOut() {
        if (Player != null) {
            Player.IsIdle = true;
            Player.FadeLocked = true;
        }
            FadeCamera.sprite.enabled = true;
            FadeCamera.Fade(1f, new Vector4(0, 0, 0, 0), new Vector4(1, 1, 0, 1), OnEndFadeOut);

        SetActiveMobileGUI(true);
    }
        
    /// <summary>
    /// Shows the loading screen before loading so it covers the scene change. The new level's start
    /// then triggers the fade-in.
    /// </summary>
    public void OnEndFadeOut() {
        LoadingScreenGUI.SetActive(true);
        SceneManager.LoadScene((int)nextFadeLevel + levelOffset);
    }

    /// <summary>
    /// Runs the same 1-second fade with the two Vector4 values swapped.
    /// </summary>
    void StartFadeIn() {
        FadeCamera.Fade(1f, new Vector4(1, 1, 0, 1), new Vector4(0, 0, 0, 0), OnEndFadeIn);
    }

    /// <summary>
    /// Unlocks the player and hides the fade sprite. It then announces OnStartLevel through
    /// HandleGameEvent, so subscribers see the level start only after the fade.
    /// </summary>
    public void OnEndFadeIn() {
        Fade = false;
        Player.FadeLocked = false;
        FadeCamera.sprite.enabled = false;
        Inst().HandleGameEvent(GameEvent.OnStartLevel, CurrentLevel.levelEnum, typeof(THSLevel));
    }

    #endregion

    /// <summary>
    /// Loads the clip from Resources by path and plays it on the single sfxAudioSource, replacing
    /// any clip already playing. An unknown path plays nothing.
    /// </summary>
    public void PlaySound(string soundPath) {
        AudioClip clip = Resources.Load(soundPath) as AudioClip;
        Debug.Log(clip);
        if (clip != null) {
            sfxAudioSource.clip = clip;
            sfxAudioSource.Play();
        }
    }

    /// <summary>
    /// Stores the linear volume in Settings and sends its decibel form to the mixer parameter
    /// sfxVol; a value of 1 gives 0 dB.
    /// </summary>
    public void UpdateSfxVol(float val) {
        Settings.SfxVolume = val;
        MasterMixer.SetFloat("sfxVol", FloatToDB(val));
    }
    /// <summary>
    /// Inverse of FloatToDB for positive values: -6.02 dB gives 0.5.
    /// </summary>
    private float DBToFloat(float db) {
        return Mathf.Pow(10, db / 20);
    }
    /// <summary>
    /// Converts linear gain to decibels: 1 gives 0 dB, 0.5 about -6.02 dB and 0.1 gives -20 dB.
    /// Zero or negative maps to -80 dB, because Log10 of zero is negative infinity.
    /// </summary>
    private float FloatToDB(float val) {
        //val > 0
        return (val > 0) ? 20f * Mathf.Log10(val) : -80f;
    }

    /// <summary>
    /// True plays music at half the stored volume, about 6 dB below it, and false restores the
    /// stored volume. Settings.MusicVolume itself never changes here.
    /// </summary>
    public void ToggleMusicVolume(bool val) {
        //reduce vol
        if (val) {
            MasterMixer.SetFloat("musicVol", FloatToDB(Settings.MusicVolume * 0.5f));
        }
        //max vol
        else {
            MasterMixer.SetFloat("musicVol", FloatToDB(Settings.MusicVolume));
        }
    }

    public void UpdateMusicVol(float val) {
        Settings.MusicVolume = val;
        MasterMixer.SetFloat("musicVol", FloatToDB(val));
    }

    /// <summary>
    /// Casts the menus fetched from THSInterface to the interfaces that the inventory, dialogue and
    /// notification calls use.
    /// </summary>
    private void ObtainGUIReferences() {
        inventory = (IGUIInventory)THSInterface.GetGUIMenu<InventoryGUI>();
        dialogue = (IGUIDialogue)THSInterface.GetGUIMenu<DialogueGUI>();
        notifications = (IGUINotification)THSInterface.GetGUIMenu<NotificationGUI>();
    }

    /// <summary>
    /// The time travel zone always forces touch controls off, whatever the caller asked.
    /// </summary>
    private void SetActiveMobileGUI(bool isActive) {
        if (CurrentLevel != null && CurrentLevel.levelEnum == THSLevel.AlternateDimension_TimeTravelZone)
            isActive = false;

        InControl.TouchManager.Instance.controlsEnabled = isActive;
    }

    #region screen states

    public void ToggleInventoryScreen() {
        THSInterface.ToggleGUIMenu<InventoryGUI>();
    }

    /// <summary>
    /// An Undefined item means an empty slot, so the GUI gets an empty label and description and a
    /// null sprite. Otherwise all three come from InventoryItemAtlas.
    /// </summary>
    public void OnInventorySlotChange(InventorySlot slot) {
        string itemLabel = (slot.item != ItemType.Undefined) ? InventoryItemAtlas.GetItemInfo(slot.item).ItemLabel : string.Empty;
        inventory.UpdateItem(slot.index, itemLabel, slot.quantity, (slot.item != ItemType.Undefined) ? InventoryItemAtlas.GetItemInfo(slot.item).description : string.Empty, (slot.item != ItemType.Undefined) ? InventoryItemAtlas.GetItemInfo(slot.item).sprite : null);
    }

    /// <summary>
    /// When the toggle returns true, music drops to half volume; otherwise it is restored.
    /// </summary>
    public bool ToggleMenuScreen() {
        bool result = THSInterface.ToggleGUIMenu<InGameMenuGUI>();
        ToggleMusicVolume(result);
        return result;
    }


    public bool ToggleMapScreen() {
        return THSInterface.ToggleGUIMenu<MapGUI>();
    }
    #endregion

    #region drawing text

    public void DrawTextOnScreen(string text, Color color, float displayTime = 1.5f) {
        notifications.PassMessage(text, color, displayTime);
    }
    /// <summary>
    /// Same as DrawTextOnScreen but goes through the notification GUI's override path.
    /// </summary>
    public void DrawTextOnScreenOverride(string text, Color color, float displayTime = 1.5f) {
        notifications.PassMessageOverride(text, color, displayTime);
    }

    #endregion

    #region UI helper methods

    /// <summary>
    /// Returns the object tagged Player, creating it from Prefabs/Player with the clone suffix
    /// stripped if none exists. It does not assign Player.
    /// </summary>
    public GameObject FindPlayer() {
        GameObject playerGO = GameObject.FindWithTag("Player");
        if (playerGO == null) {
            var playerPrefab = Resources.Load("Prefabs/Player");
            playerGO = Instantiate(playerPrefab) as GameObject;
            playerGO.name = playerPrefab.name;
        }

        return playerGO;
    }

    #endregion

    #region inventory events 


    /// <summary>
    /// Maps a picked-up item to the game state it unlocks. A Crab_Apple sets both GottenAnApple and
    /// GottenACrabApple, unlisted items change no state, and quantity is not read.
    /// </summary>
    public void OnAddInventoryItem(ItemType item, int quantity) {
        //update game states here:
        switch (item) {
            case ItemType.Brass_key:
                ChangeGameState(GameState.HasTimeMachineKey);
                break;
            case ItemType.Fuji_Apple:
            case ItemType.Braeburn_Apple:
            case ItemType.McIntosh_Apple:
            case ItemType.Pink_Lady_Apple:
                ChangeGameState(GameState.GottenAnApple);
                break;
            case ItemType.Crab_Apple:
                ChangeGameState(GameState.GottenAnApple);
                ChangeGameState(GameState.GottenACrabApple);
                break;
            case ItemType.Stick:
                ChangeGameState(GameState.HasUnicornsStick);
                break;
            case ItemType.Cabbage:
                ChangeGameState(GameState.HasDryadCabbage);
                break;
            case ItemType.Snail:
                ChangeGameState(GameState.HasTrollSnail);
                break;
            case ItemType.Gold:
                ChangeGameState(GameState.HasTrollGold);
                break;
            case ItemType.Fairy_Dust:
                ChangeGameState(GameState.HasFairyDust);
                break;
            case ItemType.Towel:
                ChangeGameState(GameState.HasUnicornsTowel);
                break;
            case ItemType.Marcos_Left_Arm:
                ChangeGameState(GameState.HasMarcosLeftArm);
                break;
            case ItemType.Marcos_Left_Leg:
                ChangeGameState(GameState.HasMarcosLeftLeg);
                break;
            case ItemType.Marcos_Right_Arm:
                ChangeGameState(GameState.HasMarcosRightArm);
                break;
            case ItemType.Marcos_Right_Leg:
                ChangeGameState(GameState.HasMarcosRightLeg);
                break;
            case ItemType.Marcos_Skull:
                ChangeGameState(GameState.HasMarcosSkull);
                break;
            case ItemType.Marcos_Torso:
                ChangeGameState(GameState.HasMarcosTorso);
                break;
        }
    }

    /// <summary>
    /// Has no effect, so removing an item does not clear game states set on pickup.
    /// </summary>
    public void OnRemoveInventoryItem(ItemType item, int quantity) {

    }


    #endregion

    #region dialoguer
    //Dialoguer dependancies
   public enum GameManagerCommand {
        /// <summary>
        /// Member names must match dialogue message names exactly, because EvaluateDialoguerMessage
        /// parses them with Enum.Parse. A failed parse leaves Undefined.
        /// </summary>
        Undefined,
        Move,
        AnimateSprite,
        AnimateMotion,
        SwitchLevel,
        HideGUI,
        GiveInventory,
        RemoveInventory,
        ChangeGameState,
        PlaySound,
        UseCustomStrings
    }

    /// <summary>
    /// Inspector action that captures Dialoguer's freshly initialized global variables into
    /// InitDialoguerString, which NewGame restores.
    /// </summary>
    [Inspect]
    public void SetCurrentDialoguerState() {
        Dialoguer.Initialize();
        InitDialoguerString = Dialoguer.GetGlobalVariablesState();
        Debug.Log(InitDialoguerString);
    }
    /// <summary>
    /// Set by PlayDialogue and read by the begin and end events and by commands that need the
    /// dialogue's context objects.
    /// </summary>
    DialoguerDialogues currDialoguerDialogue;
    object currDialogueContext;

    public void PlayDialogue(DialoguerDialogues dialogue) {
        PlayDialogue(dialogue, null);
    }

    /// <summary>
    /// The context must suit the commands the dialogue sends. Move, AnimateSprite, AnimateMotion
    /// and SwitchLevel cast it to DialogueContext, and UseCustomStrings also accepts a string
    /// array.
    /// </summary>
    public void PlayDialogue(DialoguerDialogues dialogue, object dialogueContext) {
        currDialogueContext = dialogueContext;
        currDialoguerDialogue = dialogue;
        this.dialogue.PlayDialogue(dialogue);
    }

    public void OnSendMessage(string message, string metadata) {
        //Evaluates the metadata
        EvaluateDialoguerMessage(message, metadata);
    }

    /// <summary>
    /// Locks and idles the player. If a dialogue begins while another is still open, prevNotEnded
    /// keeps the lock through the next end. Example: begin A, then begin B; the first end keeps the
    /// lock and clears both flags, and the following end unlocks.
    /// </summary>
    public void OnBeginDialogue() {

        if (startedGUI) {
            prevNotEnded = true;
        }

        Player.DialogueLocked = true;
        Player.IsIdle = true;
        SendGameEvent(GameEvent.OnDialogueStart, currDialoguerDialogue, typeof(DialoguerDialogues));

        startedGUI = true;
    }
    public void OnEndDialogue() {
        if (!prevNotEnded)
            Player.DialogueLocked = false;

        SendGameEvent(GameEvent.OnDialogueEnd, currDialoguerDialogue, typeof(DialoguerDialogues));

        startedGUI = prevNotEnded = false;
    }

    /// <summary>
    /// The message name picks the GameManagerCommand, and the metadata is an XML fragment of child
    /// elements such as &lt;actor&gt;1&lt;/actor&gt;&lt;wait/&gt;. Some elements act by presence
    /// alone, while index elements hold integers into the DialogueContext arrays.
    /// </summary>
    void EvaluateDialoguerMessage(string messageName, string metadata) {

        GameManagerCommand command = GameManagerCommand.Undefined;
        // An unknown name is logged and leaves Undefined, which matches no case, so the metadata
        // is parsed and nothing else happens.
        try {
            command = (GameManagerCommand)Enum.Parse(typeof(GameManagerCommand), messageName);
        } catch {
            Debug.LogError("Error in Dialogue: " + currDialoguerDialogue + " SendMessage: msgName-" + messageName + " metadata-" + metadata);
        }

        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external entities and DTDs referenced by the metadata are not fetched.
        xmlDoc.XmlResolver = null;
        // Wrapping the fragment in a THS root lets several sibling elements parse as one document.
        // Malformed metadata makes LoadXml throw.
        xmlDoc.LoadXml("<THS>" + metadata + "</THS>");

        //Check for wait parameter
        XmlNode waitNode = xmlDoc.SelectSingleNode("THS/wait");
        // A wait element tells the command to hold the dialogue until it finishes, and
        // OnGameCommandEnd then resumes it.
        bool isWait = (waitNode != null);

        switch (command) {
            case GameManagerCommand.HideGUI:
                break;
            case GameManagerCommand.Move:
                DialogueContext moveContext = (DialogueContext)currDialogueContext;

                XmlNode actorNode = xmlDoc.SelectSingleNode("THS/actor");
                XmlNode posNode = xmlDoc.SelectSingleNode("THS/position");

                XmlNode posXNode = xmlDoc.SelectSingleNode("THS/x");
                XmlNode posYNode = xmlDoc.SelectSingleNode("THS/y");

                Vector2 targetPos;

                // Without a position element the target is the context's next game object. With
                // one, its index selects from gameObjects.
                if (posNode == null) {
                    targetPos = moveContext.NextGameObject().transform.position;
                }
                else {
                    targetPos = moveContext.gameObjects[Convert.ToInt32(posNode.InnerText)].transform.position;
                }

                MoveCommand moveCommand;

                // Without an actor element the player moves; otherwise its index picks an NPC from
                // the context's actors.
                if (actorNode == null) {
                    moveCommand = Player.gameObject.AddComponent<MoveCommand>();
                    moveCommand.isPlayer = true;
                }
                else {
                    THSNPC npc = moveContext.actors[Convert.ToInt32(actorNode.InnerText)];
                    moveCommand = npc.gameObject.AddComponent<MoveCommand>();
                    moveCommand.npc = npc;
                }

                moveCommand.waitTillEnd = isWait;

                // An x or y element restricts the move to that axis. Only presence matters, and x
                // wins when both appear.
                if (posXNode != null) {
                    moveCommand.MoveToX(targetPos);
                }
                else if (posYNode != null) {
                    moveCommand.MoveToY(targetPos);
                }
                else {
                    moveCommand.MoveTo(targetPos);
                }
                break;
            case GameManagerCommand.AnimateSprite:

                DialogueContext animSpriteContext = (DialogueContext)currDialogueContext;

                XmlNode animationNode = xmlDoc.SelectSingleNode("THS/anim");

                // The name element is required and gives the animator state to play.
                string playStateName = xmlDoc.SelectSingleNode("THS/name").InnerText;

                AnimateSpriteCommand animateSpriteCommand;
                // Without an anim element the player's own Animator is used; with one, its index
                // picks an animator from the context. In both cases the command component is added
                // to the player.
                if (animationNode == null) {
                    animateSpriteCommand = Player.gameObject.AddComponent<AnimateSpriteCommand>();
                    animateSpriteCommand.animator = Player.gameObject.GetComponent<Animator>();
                    animateSpriteCommand.isPlayer = true;
                }
                else {
                    Animator animator = animSpriteContext.animators[Convert.ToInt32(animationNode.InnerText)];
                    animateSpriteCommand = Player.gameObject.AddComponent<AnimateSpriteCommand>();
                    animateSpriteCommand.animator = animator;
                }
                animateSpriteCommand.waitTillEnd = isWait;
                animateSpriteCommand.Animate(playStateName);
                break;
            case GameManagerCommand.AnimateMotion:
                DialogueContext animMotionContext = (DialogueContext)currDialogueContext;

                XmlNode motionNode = xmlDoc.SelectSingleNode("THS/anim");
                XmlNode animActNode = xmlDoc.SelectSingleNode("THS/actor");

                // Instantiates the prefab under Resources/MotionAnimations named by the anim
                // element. An AnimationCommand on that instance drives the actor, which is the
                // player unless an actor element gives an index.
                var animTrailer = Instantiate(Resources.Load("MotionAnimations/" + motionNode.InnerXml)) as GameObject;

                GameObject actorGO;
                if (animActNode == null) {
                    actorGO = Player.gameObject;
                }
                else {
                    actorGO = animMotionContext.gameObjects[Convert.ToInt32(animActNode.InnerText)];
                }

                AnimationCommand animationCommand = animTrailer.AddComponent<AnimationCommand>();
                animationCommand.waitTillEnd = isWait;
                animationCommand.Animate(actorGO);

                break;
            case GameManagerCommand.SwitchLevel:
                DialogueContext levelIndexContext = (DialogueContext)currDialogueContext;
                
                XmlNode transitionLevelIndex = xmlDoc.SelectSingleNode("THS/index");
                // Without an index element the level comes from the DialogueContext's sceneName. A
                // fade element requests a faded switch.
                XmlNode transitionFade = xmlDoc.SelectSingleNode("THS/fade");
                
                if (transitionLevelIndex != null) {
                    int levelIndex = Convert.ToInt32(transitionLevelIndex.InnerText);
                    // An index of 1 or less, or 33, is loaded as a raw build index. Any other
                    // index minus one becomes a THSLevel, e.g. 5 becomes THSLevel 4, which
                    // SwitchLevel loads as build index 7.
                    if (levelIndex <= 1 || levelIndex == 33) {
                        SceneManager.LoadScene(levelIndex);
                    }
                    else {
                        SwitchLevel((THSLevel)(levelIndex - 1), transitionFade != null);
                    }
                    

                }
                else
                    SwitchLevel(levelIndexContext.sceneName, transitionFade != null);
                break;
            case GameManagerCommand.GiveInventory:
                // The item element must name an ItemType exactly, and quantity defaults to 1.
                ItemType item = (ItemType)Enum.Parse(typeof(ItemType), xmlDoc.SelectSingleNode("THS/item").InnerText);
                XmlNode quanNode = xmlDoc.SelectSingleNode("THS/quantity");

                int quantity = 1;
                if (quanNode != null) {
                    quantity = Convert.ToInt32(quanNode.InnerText);
                }

                PlaySound("SFX/General/Add Item to Sack");
                Inventory.AddItem(item, quantity);
                break;
            case GameManagerCommand.RemoveInventory:
                // Same format as GiveInventory: an item name plus an optional quantity, default 1.
                ItemType remitem = (ItemType)Enum.Parse(typeof(ItemType), xmlDoc.SelectSingleNode("THS/item").InnerText);
                XmlNode remquanNode = xmlDoc.SelectSingleNode("THS/quantity");

                int remquantity = 1;
                if (remquanNode != null) {
                    remquantity = Convert.ToInt32(remquanNode.InnerText);
                }

                Debug.Log("Command:remInv " + remitem + " " + remquantity );
                Inventory.RemoveItem(remitem, remquantity);
                break;
            case GameManagerCommand.ChangeGameState:
                XmlNode gamestateNode = xmlDoc.SelectSingleNode("THS/gamestate");
                Debug.Log("gamestateNode: " + gamestateNode);
                XmlNode falseNode = xmlDoc.SelectSingleNode("THS/false");
                Debug.Log("falsenode==null " + (falseNode == null));

                // The gamestate element names a GameState. A false element clears the flag;
                // otherwise the flag is set.
                GameState state = (GameState)System.Enum.Parse(typeof(GameState), gamestateNode.InnerXml);
                Debug.Log(gamestateNode.InnerXml);
                ChangeGameState(state, falseNode == null);
                break;
            //No NPC support (as NPCS added we have to add a custom strings interface)
            case GameManagerCommand.UseCustomStrings:
                // A DialogueContext gives its strings (none when it has none); any other context is
                // the string array itself.
                String[] custStrings = (currDialogueContext is DialogueContext) ? (((DialogueContext)currDialogueContext).strings ?? new String[0]) : (string[])currDialogueContext;
                // Each string goes to the Dialoguer global string with the same index, starting at
                // 0.
                for (int i = 0; i < custStrings.Length; i++)
                    Dialoguer.SetGlobalString(i, custStrings[i]);
                break;
            case GameManagerCommand.PlaySound:
                // The path element is the Resources path passed to PlaySound.
                XmlNode pathNode = xmlDoc.SelectSingleNode("THS/path");

                PlaySound(pathNode.InnerXml);
                break;
        }
    }

    /// <summary>
    /// Called when a command finishes. It advances the dialogue only if the dialogue GUI is
    /// waiting.
    /// </summary>
    public void OnGameCommandEnd(GameManagerCommand command) {
        //Get out of wait state
        if (dialogue.isWaiting) {
            dialogue.ContinueToNextNode();
        }
    }
    #endregion

    #region game events

    /// <summary>
    /// The player subscribes on its first level start. Exit, start, dialogue, game-state, load and
    /// save events all go out through this event.
    /// </summary>
    public event GameEventHandler OnGameEvent;
    void SendGameEvent(GameEvent gameEvent, object data, Type type) {
        if (OnGameEvent != null)
            OnGameEvent(gameEvent, data, type);
    }

    public void HandleGameEvent(GameEvent gameEvent) {
        HandleGameEvent(gameEvent, null, null);
    }

    //Notifies and responds to certain events
    public void HandleGameEvent(GameEvent gameEvent, object data, Type type) {
        // OnExitLevel first stores the current level's save info in SaveData.sceneInfos. Every
        // event, handled or not, is then forwarded to subscribers.
        switch (gameEvent) {
            case GameEvent.OnExitLevel:
                SaveData.sceneInfos[CurrentLevel.levelEnum] = CurrentLevel.GetSaveInfo();
                break;
        }

        SendGameEvent(gameEvent, data, type);
    }

    #endregion

    #region game state
    public bool CheckGameState(GameState gameState) {
        return SaveData.gameStates[gameState];
    }

    //Only needed to update conditional icon boxes/flags/portrait (only important to send a message for source events)
    public void ChangeGameState(GameState gameState, bool newVal = true) {
        // The GameState numeric value is also the Dialoguer global boolean index, so reordering
        // GameState changes which Dialoguer variable is written.
        SaveData.gameStates[gameState] = newVal;
        Dialoguer.SetGlobalBoolean((int)gameState, newVal);
        SendGameEvent(GameEvent.OnGameStateChange, gameState, typeof(GameState));
    }

    #endregion

    #region saving and loading


    /// <summary>
    /// Restores Dialoguer's initial globals and creates a fresh SaveData, then turns on generation
    /// mode and loads every defined level in enum order. Each level start runs NewGameStep, which
    /// generates that level's LevelInfo and loads the next level. An empty level list is only
    /// logged.
    /// </summary>
    public void NewGame(int slot) {
        Dialoguer.Initialize();
        Dialoguer.SetGlobalVariablesState(InitDialoguerString);
        SaveData = SaveData.NewSaveData();

        Settings.GenerationMode = true;

        SaveData.sceneInfos = new Dictionary<THSLevel, LevelInfo>();

        thsLevels = new List<THSLevel>();
        foreach (THSLevel thsLevel in Enum.GetValues(typeof(THSLevel))) {
            if (thsLevel == THSLevel.Undefined)
                continue;

            thsLevels.Add(thsLevel);
        }

        if (thsLevels.Count == 0) {
            Debug.LogError("Warning! No levels in game");
        }

        thsLevelIndex = 0;

        LoadingScreenGUI.SetActive(true);

        SwitchLevel(thsLevels[thsLevelIndex]);

    }
    /// <summary>
    /// Levels to visit during generation; thsLevelIndex points at the one being loaded.
    /// </summary>
    List<THSLevel> thsLevels;
    int thsLevelIndex = 0;

    void NewGameStep(LevelLoader levelLoader) {
        // A level already in sceneInfos is logged but regenerated, and its entry is replaced.
        if (SaveData.sceneInfos.ContainsKey(levelLoader.levelEnum)) {
            Debug.LogError("Warning duplicate thslevels: " + levelLoader.levelEnum + " thsLevelIndex: " + thsLevelIndex);
        }
        SaveData.sceneInfos[levelLoader.levelEnum] = levelLoader.GenerateNewLevelInfo();

        // Example: with three levels, the third step raises the index to 3, which equals Count,
        // and play starts in PresentWorld_Backyard.
        thsLevelIndex++;
        // Generation stops once the last level in the list has its sceneInfos entry.
        if (thsLevelIndex == thsLevels.Count) {
            Settings.GenerationMode = false;
            // The inventory GUI is refilled and wired to the new inventory before play begins.
            InventoryRefresh();
            if (OnGameEvent != null) 
                OnGameEvent(GameEvent.OnLoadGame, THSLevel.PresentWorld_Backyard, typeof(THSLevel));
            SwitchLevel(THSLevel.PresentWorld_Backyard);
        }
        else {
            SwitchLevel(thsLevels[thsLevelIndex]);
        }
    }

    /// <summary>
    /// Settings are stored as JSON in PlayerPrefs under the key /THSSettings. On first run the
    /// defaults are saved and read back, so both paths deserialize the same JSON.
    /// </summary>
    GameSettings GetSettings() {
        string gameFile = "/THSSettings";
        string filePath = Application.persistentDataPath + gameFile;

        //This is a temporary fix
        string jsonText = PlayerPrefs.GetString(gameFile);

        if (jsonText == string.Empty) {
            GameSettings settings = new GameSettings();
            SaveSettings(settings);
            jsonText = PlayerPrefs.GetString(gameFile);

        }

        return Newtonsoft.Json.JsonConvert.DeserializeObject<GameSettings>(jsonText);
    }

    /// <summary>
    /// Overwrites the stored JSON and flushes PlayerPrefs to disk.
    /// </summary>
    public void SaveSettings(GameSettings settings) {
        string gameFile = "/THSSettings";
        string filePath = Application.persistentDataPath + gameFile;

        string jsonText = Newtonsoft.Json.JsonConvert.SerializeObject(settings);
        PlayerPrefs.SetString(gameFile, jsonText);
        PlayerPrefs.Save();
    }

    // Replaces the lists that constructors fill and keeps itemToSlot pointing into the saved slots.
    static readonly Newtonsoft.Json.JsonSerializerSettings saveJsonSettings = new Newtonsoft.Json.JsonSerializerSettings {
        ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace, PreserveReferencesHandling = Newtonsoft.Json.PreserveReferencesHandling.Objects };

    /// <summary>
    /// Save slots use keys such as /THSSaveFile2 for slot 2. They share serializer settings with
    /// SaveToFile so shared references round-trip.
    /// </summary>
    public SaveData GetSaveData(int slot) {
        string gameFile = "/THSSaveFile" + slot;
        string filePath = Application.persistentDataPath + gameFile;

        //This is a temporary fix
        string jsonText = PlayerPrefs.GetString(gameFile);

        return Newtonsoft.Json.JsonConvert.DeserializeObject<SaveData>(jsonText, saveJsonSettings);
    }

    /// <summary>
    /// Clears the inventory GUI, pushes every non-empty slot, then subscribes to slot changes on
    /// the current SaveData's inventory. It runs after SaveData is replaced.
    /// </summary>
    private void InventoryRefresh() {
        inventory.ClearAll();
        for (int i = 0; i < Inventory.slots.Count; ++i) {
            if (Inventory.slots[i].quantity == 0)
                continue;

            OnInventorySlotChange(Inventory.slots[i]);
        }

        SaveData.inventory.OnSlotChanged += OnInventorySlotChange;
    }

    /// <summary>
    /// Swaps in the save, restores the Dialoguer globals and the inventory GUI, and loads the saved
    /// level's scene. isLoading makes that level's start put the player back at lastPlayerPosition.
    /// </summary>
    public void Load(SaveData saveData) {
        // A missing save loads nothing and leaves the next level start on its usual path.
        if (saveData == null)
            return;
        isLoading = true;

        SaveData = saveData;

        Debug.Log(SaveData);
        Dialoguer.SetGlobalVariablesState(SaveData.DialoguerSaveData);
        
        //Generate inventory (might be better way of implementing)
        InventoryRefresh();

        SceneManager.LoadScene((int)SaveData.currentLevel + levelOffset);
      
        if (OnGameEvent != null) OnGameEvent(GameEvent.OnLoadGame, SaveData.currentLevel, typeof(THSLevel));
    }

    /// <summary>
    /// Unlike LoadFromFile, this does not set SaveSlot. It also hides the in-game menu, even when
    /// the slot is empty.
    /// </summary>
    public void Load(int slot) {
        Load(GetSaveData(slot));

        THSInterface.SetActiveGUIMenu<InGameMenuGUI>(false);
    }

    /// <summary>
    /// Copies the player position, the current level's info and the Dialoguer globals into SaveData
    /// before writing, so Player and CurrentLevel must be set.
    /// </summary>
    public void Save(int slot) {
        SaveData.lastPlayerPosition = Player.gameObject.transform.position;
        SaveData.sceneInfos[SaveData.currentLevel] = CurrentLevel.GetSaveInfo();
        SaveData.DialoguerSaveData = Dialoguer.GetGlobalVariablesState();
        SaveToFile(slot);
        if (OnGameEvent != null) OnGameEvent(GameEvent.OnSaveGame, SaveData, typeof(SaveData));
    }

    /// <summary>
    /// Writes only what is already in SaveData, which Save fills first.
    /// </summary>
    public void SaveToFile(int slot) {
        string gameFile = "/THSSaveFile" + slot;
        string filePath = Application.persistentDataPath + gameFile;

        //This is a temporary fix
        string jsonText = Newtonsoft.Json.JsonConvert.SerializeObject(SaveData, saveJsonSettings);

        PlayerPrefs.SetString(gameFile, jsonText);
        PlayerPrefs.Save();
    }

    public void LoadFromFile(int slot) {

        SaveData saveData = GetSaveData(slot);
        // An empty slot gives null, which Load ignores.
        if (saveData != null)
            saveData.SaveSlot = slot;

        Load(saveData);
    }

    #endregion

    #region misc

    /// <summary>
    /// Restores full music volume, turns touch controls off and resets the interface.
    /// </summary>
    public void Reset() {
        ToggleMusicVolume(false);
        SetActiveMobileGUI(false);
        THSInterface.Reset();
    }

    #endregion
}
