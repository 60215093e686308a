/*
 * Talks to the App42 scoreboard service. Awake initializes the SDK from the GameConfig keys when a
 * config is set, then builds the service. PostScore saves gameData's user name and score under
 * GameConfig.GameName, and GetLeaderboard requests the top maxUsers entries. Each result goes to a
 * PostScoreCallback built around the matching event.
 */
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine;

public class LeaderboardManager : MonoBehaviour
{
    private int maxUsers = 100;
    private ScoreBoardService scoreboardService;
    public GameConfigsSO GameConfig;
    public GameDataSO GameData;
    [Header("Game Events")]
    public GameLeaderboardEvent onPostScoreSuccess;
    public GameLeaderboardEvent onGetLeaderboardSuccess;

    void Awake()
    {
        if (GameConfig != null) {
            App42API.Initialize(GameConfig.App42APIKey,GameConfig.App42APISecret);
        }

        scoreboardService = App42API.BuildScoreBoardService();
    }

    public void PostScore()
    {
        scoreboardService.SaveUserScore(GameConfig.GameName, GameData.userName, GameData.score, new PostScoreCallback(onPostScoreSuccess));
    }

    public void GetLeaderboard()
    {
        scoreboardService.GetTopNRankers(GameConfig.GameName, maxUsers, new PostScoreCallback(onGetLeaderboardSuccess));
    }
}
