/*
 * Runs the game's scripts end to end under xUnit, driving the engine by hand instead of in real
 * time. Each test loads a build index through SceneManager, advances frames for a given span with
 * Engine.Run, and then reads objects through the shared Scenes instance. Listeners added to events
 * record each raised value, so assertions can check order and count. Load adds one frame after
 * loading so the new scene's first-frame work has run. Tests that call SceneManager.LoadScene
 * directly do so to change fields before that first frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp.game;
using QuantumTek.QuantumQuest;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the scripts, joined by the example's scene builder and run by the engine stand-in's frames.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a fresh instance for each test, so each test gets its own Scenes; its members
    /// are read after each load to reach the current scene's objects.
    /// </summary>
    private readonly Scenes scenes = new Scenes();

    /// <summary>
    /// Resets the static time scale so that a pause left behind by an earlier test cannot freeze
    /// frames in this one.
    /// </summary>
    public GameTests()
    {
        Time.timeScale = 1f;
    }

    private void Load(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
        // One frame after loading lets the new scene's first-frame work finish before the test
        // acts on it.
        Engine.Run(Engine.step);
    }

    private static StringWriter Console()
    {
        var console = new StringWriter();
        // Output stays redirected to this writer until the next call replaces it, so printed
        // warnings and errors can be asserted afterwards.
        System.Console.SetOut(console);
        return console;
    }

    /// <summary>
    /// Simulates the player walking into a pillar by sending the trigger message with the player
    /// object as its argument.
    /// </summary>
    private void Touch(Component pillar) => pillar.gameObject.SendMessage("OnTriggerEnter", scenes.player);

    /// <summary>
    /// Single throws when no pillar or more than one pillar shows the number, so labels must be set
    /// and unique when this is called.
    /// </summary>
    private MultiLevelPillarController OrderPillar(int level) => scenes.orderPillars.Single(pillar => pillar.levelText.text == level.ToString());

    [Fact]
    public void Sounds()
    {
        Load(0);
        Assert.True(scenes.intro.sound.IsPlaying("Level1Ambient"));
        // Reloading without running a frame leaves a window to set disableAmbient before the first
        // frame, which must then not start the ambient track.
        SceneManager.LoadScene(0);
        var audio = scenes.intro.sound;
        audio.disableAmbient = true;
        Engine.Run(Engine.step);
        Assert.False(audio.IsPlaying("Level1Ambient"));
        audio.Play("StartGame");
        Assert.True(audio.IsPlaying("StartGame"));
        audio.Pause("StartGame");
        Assert.False(audio.IsPlaying("StartGame"));

        // Unknown sound names must not throw on Play or Pause; they only print a warning.
        var console = Console();
        audio.Play("Missing");
        audio.Pause("Missing");
        Assert.False(audio.IsPlaying("Missing"));
        Assert.Contains("Warning: Sound: Missing does not exists!", console.ToString());
    }

    [Fact]
    public void GameFlow()
    {
        SceneManager.LoadScene(2);
        var game = scenes.game;
        int inits = 0;
        game.onInitGame.listeners += () => inits++;
        scenes.score.gameObject.SetActive(false);
        scenes.gameData.score = 7;
        scenes.gameData.userName = "Ada";
        scenes.gameData.pickupPosition.y = 2f;
        // At 0.48 s initialisation has not happened yet, so the seeded score and name survive. The
        // next step passes the delay, onInitGame fires once, and score, name and pickup height are
        // reset.
        Engine.Run(0.48f);
        Assert.Equal((0, 7, "Ada"), (inits, scenes.gameData.score, scenes.gameData.userName));
        Engine.Run(Engine.step);
        Assert.Equal((1, 0, "", 0f), (inits, scenes.gameData.score, scenes.gameData.userName, scenes.gameData.pickupPosition.y));
        // The FPS debugger object is hidden in scene 2 and shown in scene 3.
        Assert.False(game.debuggerObjects.transform.Find("FPS").gameObject.activeSelf);

        game.ToggleGamePause();
        Assert.Equal(0f, Time.timeScale);
        game.ToggleGamePause();
        Assert.Equal(1f, Time.timeScale);
        // The third toggle pauses again, and UnpauseGame then restores a scale of 1 from that
        // paused state.
        game.ToggleGamePause();
        game.UnpauseGame();
        Assert.Equal(1f, Time.timeScale);

        game.GoToNextScene();
        Engine.Run(Engine.step);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.True(scenes.game.debuggerObjects.transform.Find("FPS").gameObject.activeSelf);
        // GoToGameScene changes the active scene at once, with no frame run in between.
        scenes.game.GoToGameScene();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TitleScreen()
    {
        Load(0);
        var intro = scenes.intro;
        int changes = 0;
        intro.onLightPillarChanged.listeners += () => changes++;
        // The start prompt is still hidden at 2 s and fully visible by 19 s, with no secret
        // unlocked yet.
        Engine.Run(2f);
        Assert.Equal(0f, intro.startText.alpha);
        Engine.Run(17f);
        Assert.Equal(1f, intro.startText.alpha);
        Assert.Equal((0, 0), (scenes.gameData.titleSecretUnlockedScore, changes));

        // Between 19 s and 20 s the first title secret unlocks. It stores 500, raises one light
        // pillar change, and makes pillar 1 flicker while pillar 2 does not.
        Engine.Run(1f);
        Assert.Equal((500, 1), (scenes.gameData.titleSecretUnlockedScore, changes));
        Assert.True(intro.pillarLight1.GetComponent<PillarController>().flickerLight);
        Assert.False(intro.pillarLight2.GetComponent<PillarController>().flickerLight);
        Assert.Equal("(+500 Secret unlocked)", intro.secretUnlockedText.text);
        Engine.Run(0.4f);
        Assert.Equal(1f, intro.secretUnlockedText.GetComponent<CanvasGroup>().alpha);
        // By 40 s in total a second unlock has raised the stored score to 1000 and the change
        // count to 2.
        Engine.Run(19.6f);
        Assert.Equal((1000, 2), (scenes.gameData.titleSecretUnlockedScore, changes));

        // Fire plays the start sound and loads build index 1 within the same call.
        intro.gameObject.SendMessage("OnFire");
        Assert.True(intro.sound.IsPlaying("StartGame"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Scoring()
    {
        Load(1);
        var score = scenes.score;
        // Slots follow the listener order below (green, red, star, wall bump, main), and each
        // holds the latest value raised.
        var counters = new int[5];
        score.onUpdateGreenPickupScore.listeners += value => counters[0] = value;
        score.onUpdateRedPickupScore.listeners += value => counters[1] = value;
        score.onUpdateStarPickupScore.listeners += value => counters[2] = value;
        score.onUpdateWallBumpScore.listeners += value => counters[3] = value;
        score.onUpdateMainScore.listeners += value => counters[4] = value;

        // A red pickup and a wall bump raise only their own counters; the main score is still 0 at
        // this point.
        score.CollectRedPickup();
        score.BumpWall();
        Assert.Equal(new[] { 0, 1, 0, 1, 0 }, counters);
        score.CollectGreenPickup();
        score.CollectStarPickup();
        score.CollectRedPickup();
        score.BumpWall();
        Assert.Equal(new[] { 1, 2, 1, 2, 400 }, counters);
        // Across these three task calls the main score moves from 400 to 430. The stored game data
        // keeps 0 until a frame runs and copies 430 into it.
        score.TaskComplete(new QQ_Task { Score = -50 });
        score.TaskComplete(new QQ_Task { Score = 50 });
        score.UnlockedSecret(new QQ_Task { Score = -20 });
        Assert.Equal(430, counters[4]);
        Assert.Equal(0, scenes.gameData.score);
        Engine.Run(Engine.step);
        Assert.Equal(430, scenes.gameData.score);
    }

    [Fact]
    public void MainQuest()
    {
        Load(1);
        var quests = scenes.quests;
        var completed = new List<QQ_Task>();
        var finished = new List<QQ_Task>();
        quests.onTaskComplete.listeners += completed.Add;
        quests.onFinishLevel.listeners += finished.Add;
        var collect = quests.GetMainQuests().GetTask(1);
        // Four green pickups leave the collect task open. The fifth completes it, and a sixth
        // keeps progress at 5 without raising a second completion.
        for (int i = 0; i < 4; i++) quests.EvaluateGreenPickupQuests();
        Assert.False(collect.Completed);
        Assert.Empty(finished);
        quests.EvaluateGreenPickupQuests();
        quests.EvaluateGreenPickupQuests();
        Assert.Equal((true, 5), (collect.Completed, collect.Progress));
        Assert.Single(completed, collect);
        // Completing the collect task also finishes the level, and onFinishLevel receives that
        // task.
        Assert.Equal(new[] { collect }, finished);

        quests.EvaluateOnReachNextLevel();
        Assert.Contains(quests.GetMainQuests().GetTask(2), completed);
    }

    [Fact]
    public void SideQuests()
    {
        Load(1);
        var quests = scenes.quests;
        var side = quests.GetSideQuests();
        // Three star pickups complete side task 4.
        for (int i = 0; i < 3; i++) quests.EvaluateStarPickupQuests(PickupTypes.Star);
        Assert.True(side.GetTask(4).Completed);
        quests.ProgressSideTask(2);
        for (int i = 0; i < 3; i++) quests.ProgressSideTask(3);
        // At level finish the first three tasks read completed, not completed, completed, and task
        // 2, progressed only once, is marked failed.
        quests.EvaluateOnFinishLevel();
        Assert.Equal(new[] { true, false, true }, side.Tasks.Take(3).Select(task => task.Completed));
        Assert.True(side.GetTask(2).Failed);

        // Reloading gives fresh quest state, so the second half does not depend on the first.
        Load(1);
        quests = scenes.quests;
        side = quests.GetSideQuests();
        quests.ProgressSideTask(1);
        quests.EvaluateOnFinishLevel();
        for (int i = 0; i < 3; i++) quests.ProgressSideTask(3);
        // The first finish settles the tasks. Task 3, progressed only afterwards, stays
        // incomplete, while task 2 completes with no progress and task 1 fails.
        quests.EvaluateOnFinishLevel();
        Assert.Equal(new[] { false, true, false }, side.Tasks.Take(3).Select(task => task.Completed));
        Assert.True(side.GetTask(1).Failed);
    }

    [Fact]
    public void SecretQuests()
    {
        // Set before the load so the level can read the title-screen secret score.
        scenes.gameData.titleSecretUnlockedScore = 1000;
        Load(1);
        var quests = scenes.quests;
        var unlocked = new List<QQ_Task>();
        var completed = new List<QQ_Task>();
        quests.onSecretUnlocked.listeners += unlocked.Add;
        quests.onTaskComplete.listeners += completed.Add;
        Quests shown = null;
        quests.onGetAllQuests.listeners += all => shown = all;
        // Half a second in, secret task 5 is worth 1250 and the main score already includes it.
        // The quest groups have also been published with their three names.
        Engine.Run(0.5f);
        Assert.Equal(1250, quests.GetSecretQuests().GetTask(5).Score);
        Assert.Equal(1250, scenes.score.score);
        Assert.Equal(new[] { "Main Quest", "Side Quest", "Secret Quest" }, new[] { shown.mainQuests.Name, shown.sideQuests.Name, shown.secretQuests.Name });

        quests.UnlockSecretQuest(1);
        // Unlocking secret 1 twice raises onSecretUnlocked on both calls, and the main score then
        // stands at 1500.
        quests.UnlockSecretQuest(1);
        Assert.Equal(2, unlocked.Count);
        Assert.Equal(1500, scenes.score.score);
        // Side task 3 completes only on the fourth secret unlock, but its completion is reported
        // at level finish, and exactly once.
        var seeker = quests.GetSideQuests().GetTask(3);
        quests.UnlockSecretQuest(2);
        quests.UnlockSecretQuest(3);
        Assert.DoesNotContain(seeker, completed);
        quests.UnlockSecretQuest(4);
        Assert.True(seeker.Completed);
        quests.EvaluateOnFinishLevel();
        Assert.Single(completed, seeker);

        // With no title secret score stored, evaluating the title secret fails task 5 instead of
        // completing it.
        scenes.gameData.titleSecretUnlockedScore = 0;
        Load(1);
        scenes.quests.EvaluateTitleScreenSecret();
        Assert.True(scenes.quests.GetSecretQuests().GetTask(5).Failed);
        Assert.False(scenes.quests.GetSecretQuests().GetTask(5).Completed);
    }

    [Fact]
    public void Notifications()
    {
        Load(1);
        var notifications = scenes.notifications;
        var shown = new List<NotificationMessage>();
        notifications.onNotifyMessage.listeners += shown.Add;
        var messages = Enumerable.Range(1, 3).Select(n => new NotificationMessage { title = "Message " + n }).ToArray();
        notifications.Notify(messages[0]);
        notifications.Notify(messages[1]);
        // Messages show one at a time: the second waits in a queue until the first is removed.
        Engine.Run(0.1f);
        Assert.Equal(messages.Take(1), shown);
        notifications.RemoveMessage();
        Engine.Run(0.1f);
        // The second removal clears the second message, so the third message shows as soon as it
        // is notified.
        notifications.RemoveMessage();
        Engine.Run(0.1f);
        Assert.Equal(messages.Take(2), shown);
        notifications.Notify(messages[2]);
        Engine.Run(0.1f);
        Assert.Equal(messages, shown);
    }

    [Fact]
    public void LevelFinish()
    {
        Load(1);
        var door = scenes.level.Level.transform.Find("Door");
        scenes.level.FinishLevel();
        // The door rises over one second: it is near 2.5 halfway through and exactly 5 at the end.
        Engine.Run(0.5f);
        Assert.InRange(door.localPosition.y, 2.4f, 2.6f);
        Engine.Run(0.5f);
        Assert.Equal(5f, door.localPosition.y);
    }

    [Fact]
    public void MainLight()
    {
        SceneManager.LoadScene(1);
        // Without a frame run the front light's range is 0. After ten seconds it lies within the
        // controller's min and max.
        var light = scenes.mainLight.transform.Find("FrontLlight").GetComponent<Light>();
        Assert.Equal(0f, light.range);
        Engine.Run(10f);
        Assert.InRange(light.range, scenes.mainLight.min, scenes.mainLight.max);
    }

    [Fact]
    public void SecretRooms()
    {
        Load(1);
        var secrets = scenes.secrets;
        var shown = new[] { secrets.secretRoom1, secrets.secretRoom2, secrets.secretRoom3, secrets.wallToOpen2, secrets.wallToOpen3 };
        // Unlocking secret 4 alone keeps the rooms hidden and walls 2 and 3 standing. Unlocking
        // secrets 1 to 3 shows all three rooms and removes both walls.
        scenes.quests.UnlockSecretQuest(4);
        Assert.Equal(new[] { false, false, false, true, true }, shown.Select(gameObject => gameObject.activeSelf));
        scenes.quests.UnlockSecretQuest(1);
        scenes.quests.UnlockSecretQuest(2);
        scenes.quests.UnlockSecretQuest(3);
        Assert.Equal(new[] { true, true, true, false, false }, shown.Select(gameObject => gameObject.activeSelf));
    }

    [Fact]
    public void SecretPillars()
    {
        Load(1);
        var secret = scenes.quests.GetSecretQuests().GetTask(2);
        // Three pillars are picked for detection. Touching unpicked pillars, or a picked pillar a
        // second time, does not count, so only the third distinct picked pillar completes secret
        // 2.
        var chosen = scenes.secretPillars.Where(pillar => pillar.enableDetection).ToArray();
        Assert.Equal(3, chosen.Length);
        foreach (var pillar in scenes.secretPillars.Except(chosen)) Touch(pillar);
        Touch(chosen[0]);
        Touch(chosen[0]);
        Touch(chosen[1]);
        Assert.False(secret.Completed);
        Touch(chosen[2]);
        Assert.True(secret.Completed);
        // Afterwards exactly the picked pillars are lit, at intensity 1, and all others are at 0.
        Assert.Equal(scenes.secretPillars.Select(pillar => chosen.Contains(pillar) ? 1f : 0f),
            scenes.secretPillars.Select(pillar => pillar.GetComponent<Light>().intensity));

        SceneManager.LoadScene(1);
        // Set before the first frame to ask for more pillars than the scene has. The scene logs an
        // error and enables detection on none.
        scenes.secretPillarLogic.maxCountToActivate = 6;
        var console = Console();
        Engine.Run(Engine.step);
        Assert.Contains("Error: Number of Pillars is not enough to be activated.", console.ToString());
        Assert.DoesNotContain(scenes.secretPillars, pillar => pillar.enableDetection);
    }

    [Fact]
    public void LightPillars()
    {
        Load(1);
        // One light pillar change is not enough. The second completes secret 3 and reveals the
        // rewards.
        scenes.onLightPillarChanged.Raise();
        Assert.False(scenes.lightPillarLogic.rewards.activeSelf);
        scenes.onLightPillarChanged.Raise();
        Assert.True(scenes.quests.GetSecretQuests().GetTask(3).Completed);
        Assert.True(scenes.lightPillarLogic.rewards.activeSelf);
    }

    [Fact]
    public void OrderPillars()
    {
        Load(1);
        var secret = scenes.quests.GetSecretQuests().GetTask(4);
        var wrongOrder = new[] { 2, 1, 3, 4 }.Select(OrderPillar).ToArray();
        // Labels are cleared after the pillars are looked up. A wrong touch order must write 1 to
        // 4 back and leave every light at intensity 0.
        foreach (var pillar in scenes.orderPillars) pillar.levelText.text = "";
        foreach (var pillar in wrongOrder) Touch(pillar);
        Assert.False(secret.Completed);
        Assert.Equal("1234", string.Concat(scenes.orderPillars.Select(pillar => pillar.levelText.text).OrderBy(text => text)));
        Assert.All(scenes.orderPillars, pillar => Assert.Equal(0f, pillar.GetComponent<Light>().intensity));

        // OrderPillar reads the labels the reset wrote, and touching pillars in label order
        // completes secret 4 and shows the rewards.
        foreach (var level in new[] { 1, 2, 3, 4 }) Touch(OrderPillar(level));
        Assert.True(secret.Completed);
        Assert.True(scenes.orderPillarLogic.rewards.activeSelf);
    }

    [Fact]
    public void Leaderboard()
    {
        Load(1);
        var leaderboard = scenes.leaderboard;
        var posted = new List<Game>();
        Game top = null;
        leaderboard.onPostScoreSuccess.listeners += posted.Add;
        leaderboard.onGetLeaderboardSuccess.listeners += result => top = result;
        // The three posts succeed. A name of a single space then fails with an App42 error printed
        // and no success event raised.
        foreach (var (name, score) in new[] { ("Ada", 300), ("Bob", 500), ("Ada", 100) })
        {
            scenes.gameData.userName = name;
            scenes.gameData.score = score;
            leaderboard.PostScore();
        }
        var console = Console();
        scenes.gameData.userName = " ";
        leaderboard.PostScore();
        Assert.Contains("Error: App42", console.ToString());
        Assert.Equal(3, posted.Count);

        leaderboard.GetLeaderboard();
        // The board keeps each user's best score, highest first, so Ada's later 100 does not
        // replace her 300.
        Assert.Equal(new[] { "Bob 500", "Ada 300" }, top.scores.Select(row => row.userName + " " + row.value));
    }
}
