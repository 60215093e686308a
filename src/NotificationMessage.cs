/// <summary>
/// The three strings a notification carries, which Scenes prints as "[subtitle] title: message".
/// </summary>
[System.Serializable]
public class NotificationMessage
{
    public string subtitle;
    public string title;
    public string message;
}
