using System.Collections.Generic;
using QuantumTek.QuantumQuest;
using UnityEngine;

/// <summary>
/// Queue of notifications, shown one at a time with the oldest first.
/// </summary>
public class NotificationManager : MonoBehaviour
{
	public GameNotificationMessageEvent onNotifyMessage;
    private List<NotificationMessage> messages;
	private int prevCount;
    // Start is called before the first frame update
    void Start()
    {
        messages = new List<NotificationMessage>();
    }

    // Update is called once per frame
    void Update()
    {
        // Raises the front message only while none is shown (prevCount 0), so it is not re-raised
        // every frame or when another message is queued.
        if (messages.Count > 0 && prevCount == 0)
        {
            prevCount = messages.Count;
			onNotifyMessage.Raise(messages[0]);
		}
    }

    /// <summary>
    /// Call this when the shown message is dismissed; it removes the front message so the next one
    /// can be raised.
    /// </summary>
    public void RemoveMessage()
    {
        if (messages.Count > 0) {
            messages.RemoveAt(0);
        }

		// Resetting to 0 lets the next front message be raised.
		prevCount = 0;
	}

    public void Notify(NotificationMessage message)
    {
        messages.Add(message);
    }

    public void NotifyTaskComplete(QQ_Task task)
    {
        messages.Add(new NotificationMessage() {
            subtitle = "Quest Complete",
            title = task.Name,
            message = task.Description
        });
    }

    public void NotifySecretUnlocked(QQ_Task secret)
    {
        messages.Add(new NotificationMessage() {
            subtitle = "Secret Unlocked",
            title = secret.Name,
            message = secret.Description
        });
    }
}
