// The start (the host's part; Unity is not rebuilt): loads the title, then takes the player's actions, one a
// line, from standard input; README lists them. End of input or quit ends the run.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Scenes hooks SceneManager.sceneLoaded in its constructor, so it has to exist before
// LoadScene(0), or the title would load with nothing built.
var scenes = new Scenes();
// While the title (build index 0) is active, only these actions run; the rest reach game-scene
// objects the title never builds.
var titleActions = new[] { "wait", "fire", "quit" };
SceneManager.LoadScene(0);
string line;
// The loop also ends once Application.quitRequested is true, which is checked before each line is
// read.
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    // Split(' ', 2) keeps everything after the first space as the argument, so "name Blue Fox"
    // gives the argument "Blue Fox"; an empty line gives the action "", which is rejected.
    var words = line.Trim().Split(' ', 2);
    var argument = words.Length > 1 ? words[1] : "";
    if (SceneManager.GetActiveScene().buildIndex == 0 && !titleActions.Contains(words[0]))
    {
        Console.WriteLine("Not on the title screen: " + line);
        continue;
    }
    try
    {
        switch (words[0])
        {
            case "wait":
                // Engine.Run plays seconds / 0.02 frames, rounded, so "wait 1" plays 50; a missing
                // or non-numeric argument throws FormatException, which is reported below.
                Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                Console.WriteLine(scenes.Status());
                break;
            case "fire":
                scenes.intro.gameObject.SendMessage("OnFire");
                Console.WriteLine("StartGame playing: " + scenes.intro.sound.IsPlaying("StartGame"));
                break;
            case "green":
                scenes.score.CollectGreenPickup();
                scenes.quests.EvaluateGreenPickupQuests();
                break;
            case "red":
                scenes.score.CollectRedPickup();
                scenes.quests.ProgressSideTask(2);
                break;
            case "star":
                scenes.score.CollectStarPickup();
                scenes.quests.EvaluateStarPickupQuests(PickupTypes.Star);
                break;
            case "bump":
                scenes.score.BumpWall();
                scenes.quests.ProgressSideTask(1);
                break;
            case "pillar":
                // "pillar 3" touches secretPillars[2]; a number outside 1 to 5 throws
                // IndexOutOfRangeException and a non-number throws FormatException, and both are
                // reported below.
                scenes.secretPillars[int.Parse(argument) - 1].gameObject.SendMessage("OnTriggerEnter", scenes.player);
                break;
            // When no order pillar shows the argument as its level text, First throws
            // InvalidOperationException, which is reported below.
            case "order":
                // The player touches the ordered pillar that shows level N.
                scenes.orderPillars.First(pillar => pillar.levelText.text == argument).gameObject.SendMessage("OnTriggerEnter", scenes.player);
                break;
            case "light": scenes.onLightPillarChanged.Raise(); break;
            case "secret": scenes.quests.UnlockSecretQuest(int.Parse(argument)); break;
            case "next": scenes.quests.EvaluateOnReachNextLevel(); break;
            case "dismiss": scenes.notifications.RemoveMessage(); break;
            case "pause":
                scenes.game.ToggleGamePause();
                Console.WriteLine("Time scale " + Time.timeScale);
                break;
            case "restart": scenes.game.GoToGameScene(); break;
            case "name": scenes.gameData.userName = argument; break;
            case "post": scenes.leaderboard.PostScore(); break;
            case "leaderboard": scenes.leaderboard.GetLeaderboard(); break;
            case "quit":
                // Before the game scene is first built, game is null, so the run quits through
                // Application.Quit directly.
                if (scenes.game) scenes.game.ExitGame(); else Application.Quit();
                break;
            default:
                Console.WriteLine("Unknown action: " + line);
                break;
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException)
    {
        // Only these three exception types are reported and skipped; any other exception a script
        // throws ends the run.
        Console.WriteLine("Bad argument: " + line);
    }
}
