/// <summary>
/// An event asset that hands each listener a notification's subtitle, title and message.
/// </summary>
public class GameNotificationMessageEvent : BaseGameEvent<NotificationMessage> { }
