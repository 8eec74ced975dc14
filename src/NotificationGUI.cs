/*
 * Shows timed text notifications: each message instantiates the prefab under the message box, sets
 * its text and colour, and is tracked with its own timer. Update advances every timer and destroys
 * messages whose time is up. PassMessageOverride ends all current messages before adding the new
 * one, and Reset removes every message at once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class NotificationGUI : GUIMenu, IGUINotification
{
    /// <summary>
    /// Pairs a spawned message object with its timer; isFinished can also be set from outside to
    /// end the message early.
    /// </summary>
    private class Message
    {
        public bool isFinished;
        public GameObject reference;
        private float displayTime;
        private float currentTime;

        public Message(GameObject messageRef, string message, Color color, float displayTime)
        {
            this.reference = messageRef;
            this.reference.GetComponent<Text>().text = message;
            this.reference.GetComponent<Text>().color = color;
            this.displayTime = displayTime;
        }

        public void UpdateTimer(float deltaTime)
        {
            // A message finishes on the first call after its time reaches displayTime: with 1.5 s
            // and steps of 0.5 s, the fourth call sets isFinished.
            if(this.currentTime >= this.displayTime)
            {
                this.isFinished = true;
                return;
            }

            this.currentTime += deltaTime;
        }
    }

    public GameObject messagePrefab;
    public RectTransform messageBox;

    private List<Message> messages = new List<Message>();

    public override void Init(GameSettings gameSettings)
    {
    }

    public override void SetActiveMobileImplementation(bool isActive)
    {

    }

	void Update()
    {
        foreach (var message in messages)
        {
            message.UpdateTimer(Time.deltaTime);
        }

        // Removal is done in a separate loop, since changing a list inside foreach throws.
        for (int i = 0; i < messages.Count; i++)
        {
            if (messages[i].isFinished)
            {
                messages[i].reference.SetActive(false);
                Destroy(messages[i].reference);
                // Removing shifts later entries down one place, so i is decremented to check the
                // entry that moved into this index.
                messages.Remove(messages[i]);
                i--;
            }
        }
    }

    public void Reset()
    {
        // The step i--, i++ leaves i at 0, so each pass removes the first message until the list
        // is empty.
        for (int i = 0; i < messages.Count; i--, i++)
        {
            messages[i].reference.SetActive(false);
            Destroy(messages[i].reference);
            messages.Remove(messages[i]);
        }
    }

    public void PassMessageOverride(string message, Color color, float displayTime = 1.5f)
    {
        // Existing messages are only flagged; Update destroys them on its next run, while the new
        // message starts its own timer.
        foreach (var m in messages)
        {
            m.isFinished = true;
        }

        this.PassMessage(message, color, displayTime);
    }

    public void PassMessage(string message, Color color, float displayTime = 1.5f)
    {
        GameObject newMessage = GameObject.Instantiate(messagePrefab);
        // The message box is the parent, so any layout component on it places the new message.
        newMessage.transform.SetParent(messageBox);

        this.messages.Add(new Message(newMessage, message, color, displayTime));
    }
}
