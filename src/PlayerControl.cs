/*
 * Drives the player character. Each frame, Update turns InControl input into one of four facings
 * and a matching constant velocity. It also sends button presses to digging, interacting and the
 * inventory, menu and map screens. Lock flags for control, menu, map, dialogue, dig and fade gate
 * these paths in different combinations. A dig spans animation callbacks: Dig starts the animation
 * and sets digLocked, and OnEndOfDig later digs the hole, hands out the items and clears the lock.
 * The facing picks which of four hole and interact sensors is used, and footstep sounds follow the
 * soil the feet sensor reports.
 */
using DLib;
using InControl;
using UnityEngine;
using System.Collections.Generic;

public class PlayerControl : MonoBehaviour
{
	/// <summary>
	/// The axes are built from the directional actions with the negative side first. So MoveX is
	/// negative for Left, and MoveY is negative for Up and positive for Down.
	/// </summary>
	public class THSPlayerActionSet : PlayerActionSet
	{
		public THSPlayerActionSet() {
		    Left = CreatePlayerAction("Move Left");
		    Right = CreatePlayerAction("Move Right");
		    Up = CreatePlayerAction("Move Up");
		    Down = CreatePlayerAction("Move Down");
		    MoveX = CreateOneAxisPlayerAction(Left, Right);
			MoveY  = CreateOneAxisPlayerAction(Up, Down);
			Dig = CreatePlayerAction("Dig");
			Interact = CreatePlayerAction("Interact");
			Inventory = CreatePlayerAction("Inventory");
			TabLeft = CreatePlayerAction("Tab Left");
			TabRight = CreatePlayerAction("Tab Right");
			Menu = CreatePlayerAction("Menu");
			Map = CreatePlayerAction("Map");
		}
		
		public PlayerAction Left { get; protected set; }
		public PlayerAction Right { get; protected set; }
		public PlayerAction Up { get; protected set; }
		public PlayerAction Down { get; protected set; }
		public PlayerOneAxisAction MoveX { get; protected set; }
		public PlayerOneAxisAction MoveY { get; protected set; }
		public PlayerAction Dig { get; protected set; }
		public PlayerAction Interact { get; protected set; }
		public PlayerAction Inventory { get; protected set; }
		public PlayerAction TabLeft { get; protected set; }
		public PlayerAction TabRight { get; protected set; }
		public PlayerAction Menu { get; protected set; }
		public PlayerAction Map { get; protected set; }
	}

	public HoleSensor LeftHoleSensor = null;
    public HoleSensor RightHoleSensor = null;
    public HoleSensor UpHoleSensor = null;
    public HoleSensor DownHoleSensor = null;

    public InteractSensor LeftInteractSensor = null;
    public InteractSensor RightInteractSensor = null;
    public InteractSensor UpInteractSensor = null;
    public InteractSensor DownInteractSensor = null;
	public FeetSensor FeetSensor = null;
	public float horizSpeed;
	public float vertiSpeed;
    public bool isPaused = false;

	public THSPlayerActionSet playerMoves = new THSPlayerActionSet();

	private bool _isIdle;
	/// <summary>
	/// The setter mirrors the value into the animator's IsIdle bool once anim exists.
	/// </summary>
	public bool IsIdle
	{
		get { return _isIdle; }
		set
		{
			_isIdle = value;

			if (anim != null) {
			    anim.SetBool("IsIdle", value);
            }
		}
	}

	public Animator anim;
    public FootSounds FootSounds;
    public AudioSource foostepsAudioSource;
	private SoilType currentFootSoil = SoilType.None;
	
	/// <summary>
	/// Scales both speeds: 2 normally, 3 after SetRunMode.
	/// </summary>
	private int speedMultiplier = 2;
	
	public enum PlayerDirection {
		None,
		Left,
		Right,
		Up,
		Down
	}
	
	private Vector2 playerFacing = Vector3.zero;
	private Vector3 playerFacingVec = new Vector3(0f, 0f, 0f);
	private PlayerDirection playerDirection = PlayerDirection.None;
	/// <summary>
	/// LockControls sets this and UnlockControls clears it. It blocks movement input, Dig, Interact
	/// and the map, but not the inventory or the menu.
	/// </summary>
	public bool controlLocked { get; protected set; }
	public bool menuLocked { get; protected set; }
	public bool DialogueLocked = false;
	public bool mapLocked { get; protected set; }
	public bool digLocked { get; protected set; }

    public bool FadeLocked = false;

    /// <summary>
    /// Start sets this to the instance being started.
    /// </summary>
    public static PlayerControl Instance
    {
        get; private set;
    }

	// Use this for initialization
	void Start () {
		playerMoves.Left.AddDefaultBinding(Key.LeftArrow);
		playerMoves.Left.AddDefaultBinding(Key.A);
		playerMoves.Left.AddDefaultBinding(InputControlType.DPadLeft);
		playerMoves.Left.AddDefaultBinding(InputControlType.LeftStickLeft);

		playerMoves.Right.AddDefaultBinding(Key.RightArrow);
		playerMoves.Right.AddDefaultBinding(Key.D);
		playerMoves.Right.AddDefaultBinding(InputControlType.DPadRight);
		playerMoves.Right.AddDefaultBinding(InputControlType.LeftStickRight);

		playerMoves.Up.AddDefaultBinding(Key.UpArrow);
		playerMoves.Up.AddDefaultBinding(Key.W);
		playerMoves.Up.AddDefaultBinding(InputControlType.DPadUp);
		playerMoves.Up.AddDefaultBinding(InputControlType.LeftStickUp);

		playerMoves.Down.AddDefaultBinding(Key.DownArrow);
		playerMoves.Down.AddDefaultBinding(Key.S);
		playerMoves.Down.AddDefaultBinding(InputControlType.DPadDown);
		playerMoves.Down.AddDefaultBinding(InputControlType.LeftStickDown);

		playerMoves.Dig.AddDefaultBinding(Key.F);
		playerMoves.Dig.AddDefaultBinding(InputControlType.Action3); //X

		playerMoves.Interact.AddDefaultBinding(Key.K);
		playerMoves.Interact.AddDefaultBinding(Key.Space);
		playerMoves.Interact.AddDefaultBinding(InputControlType.Action1); //A

		playerMoves.Inventory.AddDefaultBinding(Key.I);
		playerMoves.Inventory.AddDefaultBinding(InputControlType.Action2); //B

		playerMoves.TabLeft.AddDefaultBinding(InputControlType.LeftBumper); //L
		playerMoves.TabRight.AddDefaultBinding(InputControlType.RightBumper); //R

		playerMoves.Menu.AddDefaultBinding(Key.Escape);
		playerMoves.Menu.AddDefaultBinding(InputControlType.Command);

		playerMoves.Map.AddDefaultBinding(Key.M);
		playerMoves.Map.AddDefaultBinding(InputControlType.Action4); //Y
		
		anim = GetComponent<Animator>();
		// Footstep clips follow soil changes reported by the feet sensor.
		FeetSensor.OnSoilUnderFeetChangeHandler += OnSoilChange;
		// The player starts facing down. SetPlayerDirection clears IsIdle, so IsIdle is set back
		// to true afterwards.
		SetPlayerDirection(PlayerDirection.Down);
		
		IsIdle = true;

        Instance = this;

        // A save that has already finished the shoes quest starts in run mode. HandleGameEvent
        // enables it if that state changes during play.
        if(GameManager.Inst().CheckGameState(GameState.FinishedCliffGuyQuestShoes)) {
            SetRunMode();
        }
	}

    /// <summary>
    /// Turns on the animator's CanRun bool and raises the multiplier from 2 to 3.
    /// </summary>
    private void SetRunMode()
    {
        GetComponent<Animator>().SetBool("CanRun", true);
        speedMultiplier = 3;
    }
	
	/// <summary>
	/// When the shoes-quest state changes, this enables run mode. On leaving the level or the game,
	/// it detaches itself from GameManager's OnGameEvent.
	/// </summary>
	public void HandleGameEvent(GameEvent gameEvent, object data, System.Type type) {
        switch(gameEvent) {
            case GameEvent.OnGameStateChange:
                var gameState = (GameState)data;
                if(gameState == GameState.FinishedCliffGuyQuestShoes) {
                    SetRunMode();
                }
                break;
            case GameEvent.OnExitLevel:
            case GameEvent.OnExitGame:
                GameManager.Inst().OnGameEvent -= HandleGameEvent;
                break;
        }
	}
	
	/// <summary>
	/// The current clip stops only when the soil type actually changes. FixedUpdate then starts a
	/// clip for the new soil if the player is moving.
	/// </summary>
	public void OnSoilChange(SoilType soilType) {
		if(currentFootSoil != soilType)
			foostepsAudioSource.Stop();
		
		currentFootSoil = soilType;
	}
	
	private void PlayNextFootstep() {
		foostepsAudioSource.clip = FootSounds.GetRandomSound(currentFootSoil);
		foostepsAudioSource.Play();
	}
	
	/// <summary>
	/// Always clears IsIdle, even when the facing is unchanged. On a change, it clears the old
	/// facing bool, sets the new one, fires the matching Face trigger and stores a unit vector.
	/// From None, only the new facing is set.
	/// </summary>
	public void SetPlayerDirection(PlayerDirection newPlayerDirection) {
		IsIdle = false;
		
		if(playerDirection == newPlayerDirection)
			return;

		switch(playerDirection) {
			case PlayerDirection.Left:
				anim.SetBool("IsFacingLeft", false);
			break;
			case PlayerDirection.Right:
				anim.SetBool("IsFacingRight", false);
			break;
			case PlayerDirection.Up:
				anim.SetBool("IsFacingUp", false);
			break;
			case PlayerDirection.Down:
				anim.SetBool("IsFacingDown", false);
			break;
		}
		
		switch(newPlayerDirection) {
			case PlayerDirection.Left:
				anim.SetBool("IsFacingLeft", true);
				anim.SetTrigger("FaceLeft");
				playerFacingVec = new Vector3(-1f, 0f, 0f);
			break;
			case PlayerDirection.Right:
				anim.SetBool("IsFacingRight", true);
				anim.SetTrigger("FaceRight");
				playerFacingVec = new Vector3(1f, 0f, 0f);
			break;
			case PlayerDirection.Up:
				anim.SetBool("IsFacingUp", true);
				anim.SetTrigger("FaceUp");
				playerFacingVec = new Vector3(0f, 1f, 0f);
			break;
			case PlayerDirection.Down:
				anim.SetBool("IsFacingDown", true);
				anim.SetTrigger("FaceDown");
				playerFacingVec = new Vector3(0f, -1f, 0f);
			break;
		}

		playerDirection = newPlayerDirection;
	}

    public void LockControls() {
        IsIdle = true;
        controlLocked = true;
    }

    /// <summary>
    /// IsIdle is left alone here, and the next ControlUpdate sets it from input.
    /// </summary>
    public void UnlockControls() {
        controlLocked = false;
    }

    public void UnlockMenuLocks() {
        menuLocked = false;
        mapLocked = false;
    }

	/// <summary>
	/// Picks a facing only when nothing is locked. The larger absolute axis wins, and equal
	/// magnitudes go to the vertical axis. Example: MoveX -0.6 and MoveY 0.6 give Down, because
	/// positive Y is Down.
	/// </summary>
	public void ControlUpdate() {
		if(!controlLocked && !menuLocked && !mapLocked && !DialogueLocked && !digLocked) {
			float valueX = playerMoves.MoveX.Value;
			float valueY = playerMoves.MoveY.Value;
			
			float absValX = Mathf.Abs(valueX);
			float absValY = Mathf.Abs(valueY);
			if(absValX != 0 || absValY != 0) {
				if(absValX > absValY) {
					if(valueX < 0)
						SetPlayerDirection(PlayerDirection.Left);
					else
						SetPlayerDirection(PlayerDirection.Right);
				}
				else{
					if(valueY < 0)
						SetPlayerDirection(PlayerDirection.Up);
					else
						SetPlayerDirection(PlayerDirection.Down);
				}
			}
			else {
				IsIdle = true;
			}
		}

		// While locked, IsIdle keeps its last value. That is why LockControls, Dig, Interact and
		// the screen toggles set it to true to stop movement.
		if(!IsIdle) {
			// Velocity runs along the facing only, so input never moves the player diagonally.
			// Example: facing Left with horizSpeed 1 and multiplier 2 gives x = -2 and y = 0.
			float x = ((playerDirection == PlayerDirection.Left || playerDirection == PlayerDirection.Right) ? 1 : 0) * (playerDirection == PlayerDirection.Left ? -1 : 1) * horizSpeed * speedMultiplier;
			float y = ((playerDirection == PlayerDirection.Up || playerDirection == PlayerDirection.Down) ? 1 : 0) * (playerDirection == PlayerDirection.Down ? -1 : 1) * vertiSpeed * speedMultiplier;
			
			GetComponent<Rigidbody2D>().velocity = new Vector2(x, y);
			// The animator gets |x| times the multiplier again, and y times the multiplier with
			// its sign. With multiplier 2, an x of -2 sends horizSpeed 4.
			anim.SetFloat("horizSpeed", (Mathf.Abs(x) * speedMultiplier));
			anim.SetFloat("vertiSpeed", (y * speedMultiplier));
		}
		else {
			GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
			anim.SetFloat("horizSpeed", 0f);
			anim.SetFloat("vertiSpeed", 0f);
		}
	}
	
	/// <summary>
	/// numOfDigs is how many end-of-dig callbacks complete one dig, and numOfDigsCounter counts
	/// them. currentSensor holds the sensor chosen when the dig started, which OnEndOfDig uses
	/// later.
	/// </summary>
	int numOfDigs = 1;
	int numOfDigsCounter = 0;
	HoleSensor currentSensor;
	
	/// <summary>
	/// Picks the hole sensor for the current facing. A None facing or a missing sensor does
	/// nothing.
	/// </summary>
	private void Dig() {
		if(controlLocked || menuLocked || mapLocked || DialogueLocked || digLocked)
			return;
		
		currentSensor = null;
		switch(playerDirection) {
			case PlayerDirection.Left:
				currentSensor = LeftHoleSensor;
			break;
			case PlayerDirection.Right:
				currentSensor = RightHoleSensor;
			break;
			case PlayerDirection.Up:
				currentSensor = UpHoleSensor;
			break;
			case PlayerDirection.Down:
				currentSensor = DownHoleSensor;
			break;
		}
		
		if(currentSensor != null) {
			switch(currentSensor.CanDig()) {
				// Only Yes starts a dig: it stops movement, locks further input with digLocked and
				// fires the Dig animation.
				case CanDigCode.Yes:
					IsIdle = true;
					digLocked = true;
					anim.SetTrigger("Dig");
					numOfDigsCounter = 0;
				break;
				case CanDigCode.NoSoil:
				case CanDigCode.NonDiggableObjectInWay:
				case CanDigCode.HoleInWay:
					// No soil, an object in the way or an existing hole all show the same message.
					// Lacking the required item shows nothing here.
					GameManager.Inst().DrawTextOnScreenOverride("You can't dig here!", Color.white, 1.5f);
				break;
				case CanDigCode.DontHaveRequiredItem:
				break;
			}
		}
	}

    public AudioClip shovelHitSound;
    public AudioClip shovelLiftSound;
    public AudioSource ShovelSFXSource;
    /// <summary>
    /// Shovel sounds play only during a dig, so callbacks outside one are ignored. The direction
    /// argument is not used.
    /// </summary>
    private void OnShovelHitGround(PlayerDirection dir) {
        if(!digLocked) return;

        ShovelSFXSource.clip = shovelHitSound;
        ShovelSFXSource.Play();
    }
    private void OnShovelLifted(PlayerDirection dir) {
        if(!digLocked) return;

        ShovelSFXSource.clip = shovelLiftSound;
        ShovelSFXSource.Play();
    }

    /// <summary>
    /// Adds 5 Dirt to the inventory and adds the same 5 to Dialoguer global float 1.
    /// </summary>
    private void AddDirt() {
        var quant = 5;

        GameManager.Inst().Inventory.AddItem(new ItemCollected(ItemType.Dirt, quant));
        float totalDirt = Dialoguer.GetGlobalFloat(1);
        Dialoguer.SetGlobalFloat(1, totalDirt + quant);

        // The pickup message shows only until the secret island quest state is set.
        if(!GameManager.Inst().CheckGameState(GameState.FinishedCliffGuyQuestSecretIsland)) {
            GameManager.Inst().DrawTextOnScreenOverride("You got Dirt.", Color.white, 1.5f);
        }
    }
	
    private void OnEndOfDig(PlayerDirection dir) {
		if(!digLocked) return;
		
		// With numOfDigs at 1, the first callback completes the dig.
		numOfDigsCounter++;
		Debug.Log("numOfDigs: " + numOfDigs);
		Debug.Log("numOfDigsCounter: " + numOfDigsCounter);
		if(numOfDigsCounter >= numOfDigs) {
			// The hole is dug before the sensor's items are gathered. Dirt is given only once the
			// SpokeWithCliffGuy state is set.
			currentSensor.DigHole();
			Debug.Log(GameManager.Inst().CheckGameState(GameState.SpokeWithCliffGuy));
			if(GameManager.Inst().CheckGameState(GameState.SpokeWithCliffGuy)) {
                AddDirt();
			}
			
			List<ItemCollected> items = currentSensor.GetItemsFromDig();
			string itemCollectedString = string.Empty;
			Dictionary<ItemType, int> itemCounter = new Dictionary<ItemType, int>();
			// Entries with zero quantity are skipped for both the inventory and the summary.
			// Quantities of the same type are summed; for example, entries of 1 and 3 give 4.
			for(int i = 0; i < items.Count; i++) {
				ItemCollected item = items[i];
				if(item.Quantity != 0) {
					if(!itemCounter.ContainsKey(item.Item))
						itemCounter[item.Item] = 0;
					
					itemCounter[item.Item] += item.Quantity;
					
					GameManager.Inst().Inventory.AddItem(item);
				}
			}
			
			int itemCounterIndex = 0;
			int numOfItemTypes = itemCounter.Keys.Count;
			// Builds a comma-separated summary. A count of 1 uses the singular label with no
			// number, and larger counts put the number before the plural label. No comma follows
			// the last type.
			foreach(var itemType in itemCounter.Keys) {
				itemCounterIndex++;
                int quant = itemCounter[itemType];
                string itemLabel = string.Empty;
                if(quant == 1) {
                    itemLabel = GameManager.Inst().InventoryItemAtlas.GetItemInfo(itemType).ItemLabel;
                }
                else {
                    itemLabel = GameManager.Inst().InventoryItemAtlas.GetItemInfo(itemType).PluralLabel;
                    itemCollectedString += quant.ToString() + " ";
                }
                itemCollectedString += itemLabel;
				if(itemCounterIndex != numOfItemTypes)
					itemCollectedString += ", ";
			}

            var context = new DialogueContext();
            context.strings = new string[] { itemCollectedString };

            // The dialogue plays if the sensor returned any entries, even when every entry had
            // zero quantity.
            if(items.Count > 0)
                GameManager.Inst().PlayDialogue(DialoguerDialogues.DugItem, context);

			numOfDigsCounter = 0;
			// The idle state name is built from the direction name, for example "Wendy-IdleLeft".
			// It is crossfaded at once before the dig lock is released.
			anim.CrossFade("Wendy-Idle" + dir, 0f);
			digLocked = false;
		}
	    
	}

	/// <summary>
	/// Stops movement, then hands off to the interact sensor for the current facing. That sensor
	/// does nothing when no interactable is in range.
	/// </summary>
	private void Interact() {
		if(controlLocked || menuLocked || mapLocked || DialogueLocked || digLocked)
			return;
		
		IsIdle = true;
		
		InteractSensor sensor = null;
		switch(playerDirection) {
			case PlayerDirection.Left:
				sensor = LeftInteractSensor;
			break;
			case PlayerDirection.Right:
				sensor = RightInteractSensor;
			break;
			case PlayerDirection.Up:
				sensor = UpInteractSensor;
			break;
			case PlayerDirection.Down:
				sensor = DownInteractSensor;
			break;
		}
		
		if(sensor != null)
			sensor.Interact();
	}

	/// <summary>
	/// Unlike the map, the inventory opens while controlLocked is set. The toggle's result is not
	/// kept as a lock.
	/// </summary>
	public void DisplayInventory() {
		if(menuLocked || DialogueLocked || digLocked || mapLocked)
			return;

		IsIdle = true;
		
		GameManager.Inst().ToggleInventoryScreen();
	}
	
	/// <summary>
	/// Only a dig in progress blocks the menu. menuLocked takes ToggleMenuScreen's return value,
	/// and UnlockMenuLocks can clear it from outside.
	/// </summary>
	public void DisplayMenu() {
		if(digLocked)
			return;
		
		IsIdle = true;
		
		menuLocked = GameManager.Inst().ToggleMenuScreen();
	}
	
	/// <summary>
	/// mapLocked takes ToggleMapScreen's return value. When set, it blocks movement, Dig, Interact
	/// and the inventory.
	/// </summary>
	public void DisplayMap() {
		if(controlLocked || menuLocked || DialogueLocked || digLocked)
			return;
		
		IsIdle = true;
		
		mapLocked = GameManager.Inst().ToggleMapScreen();
	}
	
	/// <summary>
	/// While the player moves on a known soil, a new random clip starts whenever the last one has
	/// finished, so steps play back to back.
	/// </summary>
	void FixedUpdate () {
		if(!IsIdle) {
			if(!foostepsAudioSource.isPlaying && currentFootSoil != SoilType.None) {
				PlayNextFootstep();
			}
		}
	}

	void Update () {
        // FadeLocked skips all input handling, including the velocity update in ControlUpdate.
        if(FadeLocked)
            return;

		// Movement is handled before button presses, so a dig or interact pressed this frame uses
		// the facing from this frame's input.
		ControlUpdate();
		
		if(playerMoves.Menu.WasPressed) {
			DisplayMenu();
		}
		
		if(playerMoves.Dig.WasPressed) {
			Dig();
		}
		
		if(playerMoves.Interact.WasPressed) {
			Interact();
		}
		
		if(playerMoves.Inventory.WasPressed) {
			DisplayInventory();
		}
		
		if(playerMoves.Map.WasPressed) {
			DisplayMap();
		}
	}
}
