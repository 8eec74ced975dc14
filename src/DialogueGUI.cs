using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's dialogue window: shows what Dialoguer plays, passes its messages to the GameManager
/// and continues it on the Interact key, the continue button or a choice button.
/// </summary>
public class DialogueGUI : ToggleableGUIMenu, IGUIDialogue
{
    [SerializeField]
    private Text dialogueText;
    [SerializeField]
    private Button continueButton;
    [SerializeField]
    private Button[] choiceButtons;

    // Only one window listens to Dialoguer's static events; a newer one replaces an older one.
    private static DialogueGUI listening;

    // The text phase on show, or null while none waits for an answer.
    private DialoguerTextPhaseType? textPhase;

    // The frame a text phase appeared in: the Interact press that started it (the player's Update
    // runs first) must not also continue it.
    private int shownFrame = -1;

    public bool isWaiting { get; set; }

    public override void Init(GameSettings gameSettings)
    {
        if (!ReferenceEquals(listening, null))
        {
            listening.Unsubscribe();
        }
        listening = this;
        Dialoguer.events.onStarted += OnStarted;
        Dialoguer.events.onEnded += OnEnded;
        Dialoguer.events.onTextPhase += OnTextPhase;
        Dialoguer.events.onMessageEvent += OnMessage;
        Dialoguer.events.onWaitStart += OnWaitStart;

        continueButton.onClick.RemoveAllListeners();
        continueButton.onClick.AddListener(() => {
            if (textPhase == DialoguerTextPhaseType.Text)
            {
                Continue(0);
            }
        });
        for (int i = 0; i < choiceButtons.Length; i++)
        {
            // Need to pass a copy to avoid any closure issues with the loop variable
            int copy = i;
            choiceButtons[i].onClick.RemoveAllListeners();
            choiceButtons[i].onClick.AddListener(() => {
                if (textPhase == DialoguerTextPhaseType.BranchedText)
                {
                    Continue(copy);
                }
            });
        }
    }

    public void PlayDialogue(DialoguerDialogues dialogue)
    {
        Dialoguer.StartDialogue((int)dialogue);
    }

    public void ContinueToNextNode()
    {
        isWaiting = false;
        Dialoguer.ContinueDialogue(0);
    }

    void Update()
    {
        if (MenuActive && !isWaiting && textPhase == DialoguerTextPhaseType.Text && Time.frameCount != shownFrame
            && PlayerControl.Instance != null && PlayerControl.Instance.playerMoves.Interact.WasPressed)
        {
            Continue(0);
        }
    }

    protected override void DisplayMenu()
    {
        this.gameObject.SetActive(true);
    }

    protected override void HideMenu()
    {
        this.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (ReferenceEquals(listening, this))
        {
            Unsubscribe();
            listening = null;
        }
    }

    private void Unsubscribe()
    {
        Dialoguer.events.onStarted -= OnStarted;
        Dialoguer.events.onEnded -= OnEnded;
        Dialoguer.events.onTextPhase -= OnTextPhase;
        Dialoguer.events.onMessageEvent -= OnMessage;
        Dialoguer.events.onWaitStart -= OnWaitStart;
    }

    private void Continue(int choice)
    {
        textPhase = null;
        Dialoguer.ContinueDialogue(choice);
    }

    private void OnStarted()
    {
        textPhase = null;
        dialogueText.text = string.Empty;
        ShowButtons(false, 0);
        thsInterface.SetActiveGUIMenu<DialogueGUI>(true);
        GameManager.Inst().OnBeginDialogue();
    }

    private void OnTextPhase(DialoguerTextData data)
    {
        textPhase = data.windowType;
        shownFrame = Time.frameCount;
        dialogueText.text = data.text;
        if (data.windowType == DialoguerTextPhaseType.BranchedText)
        {
            ShowButtons(false, data.choices.Length);
            for (int i = 0; i < data.choices.Length && i < choiceButtons.Length; i++)
            {
                choiceButtons[i].GetComponentInChildren<Text>().text = data.choices[i];
            }
        }
        else
        {
            ShowButtons(true, 0);
        }
    }

    private void OnMessage(string message, string metadata)
    {
        GameManager.Inst().OnSendMessage(message, metadata);
    }

    private void OnWaitStart()
    {
        textPhase = null;
        isWaiting = true;
        ShowButtons(false, 0);
    }

    private void OnEnded()
    {
        textPhase = null;
        isWaiting = false;
        thsInterface.SetActiveGUIMenu<DialogueGUI>(false);
        GameManager.Inst().OnEndDialogue();
    }

    private void ShowButtons(bool showContinue, int choices)
    {
        continueButton.gameObject.SetActive(showContinue);
        for (int i = 0; i < choiceButtons.Length; i++)
        {
            choiceButtons[i].gameObject.SetActive(i < choices);
        }
    }
}
