/// <summary>
/// An event asset that hands each listener the main, side and secret quests together.
/// </summary>
public class GameQuestsEvent : BaseGameEvent<Quests> { }
