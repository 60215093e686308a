/// <summary>
/// An event asset that hands each listener an int, such as a score or a pillar's level.
/// </summary>
public class GameIntEvent : BaseGameEvent<int> { }
