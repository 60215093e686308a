/*
 * An event asset that hands each listener a scoreboard result with its score rows.
 */
using com.shephertz.app42.paas.sdk.csharp.game;

public class GameLeaderboardEvent : BaseGameEvent<Game> { }
