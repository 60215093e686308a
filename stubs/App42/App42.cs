// Small working replacement of the App42 cloud SDK, written from this game's calls (not App42's code): the
// scoreboard server is an in-memory board a game, kept for the process, and answers through the callback at once.
using System;
using System.Collections.Generic;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp.game;

namespace com.shephertz.app42.paas.sdk.csharp
{
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(Exception exception);
    }

    public static class App42API
    {
        // The in-memory server takes any credentials.
        public static void Initialize(string apiKey, string secretKey) { }

        public static ScoreBoardService BuildScoreBoardService() => new ScoreBoardService();
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.game
{
    public class Game
    {
        public string name;
        public List<Score> scores = new List<Score>();

        public class Score
        {
            public string userName;
            public double value;
        }
    }

    public class ScoreBoardService
    {
        /// <summary>
        /// Scores live only in this process's memory, unlike the App42 service, which keeps them on
        /// its server.
        /// </summary>
        private static readonly Dictionary<string, List<Game.Score>> boards = new Dictionary<string, List<Game.Score>>();

        public void SaveUserScore(string gameName, string userName, double gameScore, App42CallBack callBack)
        {
            if (string.IsNullOrWhiteSpace(gameName) || string.IsNullOrWhiteSpace(userName))
            {
                callBack.OnException(new ArgumentException("Game name and user name must not be blank."));
                return;
            }
            var score = new Game.Score { userName = userName, value = gameScore };
            if (!boards.ContainsKey(gameName)) boards[gameName] = new List<Game.Score>();
            boards[gameName].Add(score);
            callBack.OnSuccess(new Game { name = gameName, scores = { score } });
        }

        public void GetTopNRankers(string gameName, int max, App42CallBack callBack)
        {
            if (string.IsNullOrWhiteSpace(gameName))
            {
                callBack.OnException(new ArgumentException("Game name must not be blank."));
                return;
            }
            var best = boards.GetValueOrDefault(gameName, new List<Game.Score>())
                .GroupBy(score => score.userName, (user, scores) => scores.OrderByDescending(score => score.value).First())
                .OrderByDescending(score => score.value).Take(max);
            callBack.OnSuccess(new Game { name = gameName, scores = best.ToList() });
        }
    }
}
