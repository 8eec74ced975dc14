/*
 * Shows a two-button prompt with a message and calls a stored callback with the pressed button.
 * PopDialogue writes the three texts and keeps the callback, and UI buttons call OnButtonClick
 * with their number. Update opens a fixed test prompt on Space while no message is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GeneralDialogueGUI : ToggleableGUIMenu
{
    // Serialized Fields
    [SerializeField]
    private Text notificationtext;
    [SerializeField]
    private Text button1Text;
    [SerializeField]
    private Text button2Text;

    /// <summary>
    /// Holds only the most recent caller's callback; it stays set after a click.
    /// </summary>
    Action<GeneralDialogueButton> callback;
    protected override void DisplayMenu()
    {
        this.gameObject.SetActive(true);
    }

    protected override void HideMenu()
    {
        this.gameObject.SetActive(false);
    }

    public override void Init(GameSettings gameSettings)
    {

    }

    public override void SetActiveMobileImplementation(bool isActive)
    {
    }


    void Update()
    {
        // The empty-text check keeps Space from reopening the prompt while one is already
        // displayed.
        if (Input.GetKeyDown(KeyCode.Space) && notificationtext.text == string.Empty)
        {
            PopDialogue("Do you even lift?", "YAH", "NAH", callbackMethod);
        }
    }

    public void callbackMethod(GeneralDialogueButton button)
    {
        Debug.Log(button + " - Callback");
    }

    /// <summary>
    /// The new callback replaces the previous one, so a click calls back only the latest caller.
    /// </summary>
    public void PopDialogue(string notificationtext, string button1Text, string button2Text, System.Action<GeneralDialogueButton> callback)
    {
        this.notificationtext.text = notificationtext;
        this.button1Text.text = button1Text;
        this.button2Text.text = button2Text;
        this.callback = callback;
    }

    void DisposeDialogue()
    {
        notificationtext.text = string.Empty;
        button1Text.text = string.Empty;
        button2Text.text = string.Empty;
    }

    /// <summary>
    /// The button number is cast directly to GeneralDialogueButton, so each button's number must
    /// match a member of that enum. With no callback stored, a click does nothing.
    /// </summary>
    public void OnButtonClick(int button)
    {
        if (callback != null)
        {
            callback((GeneralDialogueButton)button);
        }
    }

}
