// The host's part (Unity is not rebuilt here): builds the title (build index 0) and the game scene (every other
// index) on each load, as their scene files would hold them, and wires the events as the scenes' listeners
// would. Art is absent; what a screen would show is printed.
using System;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp.game;
using QuantumTek.QuantumQuest;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scenes
{
    /// <summary>
    /// Both assets are made once per Scenes and handed to every build, so score, user name and the
    /// title secret score carry from the title into the game scene and across restarts.
    /// </summary>
    public readonly GameDataSO gameData = ScriptableObject.CreateInstance<GameDataSO>();
    public readonly GameConfigsSO gameConfig = ScriptableObject.CreateInstance<GameConfigsSO>();

    /// <summary>
    /// Each load of a scene reassigns that scene's fields; fields of the other scene keep pointing
    /// at objects the load marked destroyed.
    /// </summary>
    public IntroManager intro;
    public GameManager game;
    public ScoreManager score;
    public QuestManager quests;
    public NotificationManager notifications;
    public SecretManager secrets;
    public LevelManager level;
    public MainLightRandomizer mainLight;
    public SecretPillarsLogic secretPillarLogic;
    public PillarController[] secretPillars;
    public MultiLevelPillarController[] orderPillars;
    public SecretOrderPillarLogic orderPillarLogic;
    public SecretLightPillarLogic lightPillarLogic;
    public LeaderboardManager leaderboard;
    public GameEvent onLightPillarChanged;
    public Collider player;

    public Scenes()
    {
        // The scoreboard stub rejects a blank game name through the callback's OnException, so
        // posting and reading scores need this set.
        gameConfig.GameName = "Example";
        // Plain assignment replaces any earlier handler; each load prints its build index and then
        // builds title or game objects.
        SceneManager.sceneLoaded = scene =>
        {
            Console.WriteLine("Scene " + scene.buildIndex);
            if (scene.buildIndex == 0) BuildTitle(); else BuildGame();
        };
    }

    private void BuildTitle()
    {
        // Fields are all set here before any frame runs, because AddComponent defers Awake and
        // Start to the frame loop.
        intro = Add<IntroManager>("IntroManager");
        intro.gameData = gameData;
        intro.sound = Audio();
        intro.lights = Add<Animator>("Lights").gameObject;
        // IntroClip sits on the same object as the Animator, since its Update reads and sets that
        // Animator's bools.
        intro.lights.AddComponent<IntroClip>();
        intro.pillarLight1 = Pillar("PillarLight1").gameObject;
        intro.pillarLight2 = Pillar("PillarLight2").gameObject;
        intro.secretUnlockedText = Add<TMP_Text>("SecretUnlockedText");
        // The secret text starts hidden at alpha 0; Status prints this CanvasGroup alpha while the
        // title is active.
        intro.secretUnlockedText.gameObject.AddComponent<CanvasGroup>().alpha = 0f;
        intro.startText = Add<TMP_Text>("StartText");
        intro.onLightPillarChanged = Event<GameEvent>();
        // The listener prints the title secret score from the shared game data each time the event
        // is raised.
        intro.onLightPillarChanged.listeners += () => Console.WriteLine("Title secret: " + gameData.titleSecretUnlockedScore);
    }

    private void BuildGame()
    {
        // The player collider is what Program passes as the other collider when it sends
        // OnTriggerEnter to a pillar.
        player = Add<Collider>("Player");
        Audio();

        game = Add<GameManager>("GameManager");
        game.gameData = gameData;
        // FPS and Console are children of Debugger, so deactivating Debugger takes them out of the
        // frame loop and SendMessage too.
        game.debuggerObjects = Object("Debugger");
        Object("FPS", game.debuggerObjects.transform);
        Object("Console", game.debuggerObjects.transform);
        game.onInitGame = Event<GameEvent>();

        score = Add<ScoreManager>("ScoreManager");
        score.gameData = gameData;
        // Each Printed event prints the value raised with its label, such as "Score: 300".
        score.onUpdateGreenPickupScore = Printed("Green pickups");
        score.onUpdateRedPickupScore = Printed("Red pickups");
        score.onUpdateStarPickupScore = Printed("Star pickups");
        score.onUpdateWallBumpScore = Printed("Wall bumps");
        score.onUpdateMainScore = Printed("Score");

        var handler = Add<QQ_QuestHandler>("Quests");
        // Task IDs are the numbers Program and the listeners pass: bump progresses side task 1,
        // red side task 2, each unlocked secret side task 3, and "secret 5" is the title-screen
        // secret.
        handler.quests.Add(Quest("Main Quest", Task(1, "Collector", "Take 5 green pickups", 5, 200),
            Task(2, "Explorer", "Reach the next level", 1, 100)));
        handler.quests.Add(Quest("Side Quest", Task(1, "Careful", "Never bump a wall", 1, 100),
            Task(2, "Picky", "Never take a red pickup", 1, 100), Task(3, "Seeker", "Find 3 secrets", 3, 300),
            Task(4, "Stargazer", "Take 3 star pickups", 3, 300)));
        handler.quests.Add(Quest("Secret Quest", Task(1, "Hidden Room", "Found the hidden room", 1, 250),
            Task(2, "Pillar Path", "Lit the chosen pillars", 1, 250), Task(3, "Light Keeper", "Changed the light pillars", 1, 250),
            Task(4, "In Order", "Lit the pillars in order", 1, 250), Task(5, "Patience", "Waited on the title screen", 1, 250)));
        quests = handler.gameObject.AddComponent<QuestManager>();
        quests.gameData = gameData;
        quests.onTaskComplete = Event<GameTaskEvent>();
        quests.onFinishLevel = Event<GameTaskEvent>();
        quests.onQuestUpdate = Event<GameEvent>();
        quests.onSecretUnlocked = Event<GameSecretEvent>();
        quests.onGetAllQuests = Event<GameQuestsEvent>();
        // Each quest prints as its name and its tasks' progress, such as "Main Quest: Collector
        // 2/5, Explorer 0/1"; a completed task shows done even when Failed is also set.
        quests.onGetAllQuests.listeners += all =>
        {
            foreach (var quest in new[] { all.mainQuests, all.sideQuests, all.secretQuests })
            {
                Console.WriteLine(quest.Name + ": " + string.Join(", ", quest.Tasks.Select(task =>
                    $"{task.Name} {task.Progress}/{task.MaxProgress}{(task.Completed ? " done" : task.Failed ? " failed" : "")}")));
            }
        };

        notifications = Add<NotificationManager>("NotificationManager");
        notifications.onNotifyMessage = Event<GameNotificationMessageEvent>();
        // Notes print as "[subtitle] title: message".
        notifications.onNotifyMessage.listeners += note => Console.WriteLine($"[{note.subtitle}] {note.title}: {note.message}");

        secrets = Add<SecretManager>("SecretManager");
        // The rooms start inactive, so Status shows them as "-" until something activates them;
        // both walls start active and show "+".
        secrets.secretRoom1 = Object("SecretRoom1", active: false);
        secrets.secretRoom2 = Object("SecretRoom2", active: false);
        secrets.secretRoom3 = Object("SecretRoom3", active: false);
        secrets.wallToOpen2 = Object("Wall2");
        secrets.wallToOpen3 = Object("Wall3");

        level = Add<LevelManager>("LevelManager");
        level.Level = Object("Level1");
        // Door is a direct child of Level1 because Status finds it by name under Level1's
        // transform and prints its local y.
        Object("Door", level.Level.transform);

        mainLight = Add<MainLightRandomizer>("MainLight");
        // The name must match the Find in Status exactly, spelled as it stands, or Status gets
        // null and throws.
        Add<Light>("FrontLlight", mainLight.transform);

        secretPillarLogic = Add<SecretPillarsLogic>("SecretPillars");
        secretPillarLogic.questManager = quests;
        var onPillarLit = Event<GameEvent>();
        // All five pillars share one event, so a touch on any unlit, detecting pillar calls
        // LightPillars once.
        onPillarLit.listeners += secretPillarLogic.LightPillars;
        // Pillars are named Pillar1 to Pillar5 at indexes 0 to 4, which is why Program subtracts 1
        // from the pillar number.
        secretPillars = Enumerable.Range(1, 5).Select(n => Pillar("Pillar" + n)).ToArray();
        foreach (var pillar in secretPillars) pillar.onPillarLit = onPillarLit;
        secretPillarLogic.pillars = secretPillars.Select(pillar => pillar.gameObject).ToArray();

        orderPillarLogic = Add<SecretOrderPillarLogic>("OrderPillars");
        orderPillarLogic.questManager = quests;
        // Both reward objects start inactive; Status prints order rewards, then light rewards.
        orderPillarLogic.rewards = Object("OrderRewards", active: false);
        var onOrderPillarLit = Event<GameIntEvent>();
        onOrderPillarLit.listeners += orderPillarLogic.LightPillars;
        // Each order pillar gets its own Light, found on itself by GetComponentInChildren, and a
        // TMP_Text whose text Program's order action matches.
        orderPillars = Enumerable.Range(1, 4).Select(n => Add<MultiLevelPillarController>("OrderPillar" + n)).ToArray();
        foreach (var pillar in orderPillars)
        {
            pillar.gameObject.AddComponent<Light>();
            pillar.levelText = pillar.gameObject.AddComponent<TMP_Text>();
            pillar.onPillarLit = onOrderPillarLit;
        }
        orderPillarLogic.pillars = orderPillars.Select(pillar => pillar.gameObject).ToArray();

        lightPillarLogic = Add<SecretLightPillarLogic>("LightPillars");
        lightPillarLogic.questManager = quests;
        lightPillarLogic.rewards = Object("LightRewards", active: false);
        // The event is kept in a field so Program's light action can raise it directly.
        onLightPillarChanged = Event<GameEvent>();
        onLightPillarChanged.listeners += lightPillarLogic.LightPillarChange;

        leaderboard = Add<LeaderboardManager>("LeaderboardManager");
        leaderboard.GameConfig = gameConfig;
        leaderboard.GameData = gameData;
        leaderboard.onPostScoreSuccess = Event<GameLeaderboardEvent>();
        leaderboard.onPostScoreSuccess.listeners += result => Console.WriteLine("Posted: " + Rows(result));
        leaderboard.onGetLeaderboardSuccess = Event<GameLeaderboardEvent>();
        leaderboard.onGetLeaderboardSuccess.listeners += result => Console.WriteLine("Leaderboard: " + Rows(result));

        // The wiring comes last because listeners reach objects made above; += order is call
        // order, so a finished level runs level.FinishLevel, then EvaluateOnFinishLevel, then
        // score.FinishLevel.
        game.onInitGame.listeners += quests.EvaluateTitleScreenSecret;
        game.onInitGame.listeners += quests.TriggerUpdateTexts;
        quests.onTaskComplete.listeners += score.TaskComplete;
        quests.onTaskComplete.listeners += notifications.NotifyTaskComplete;
        quests.onFinishLevel.listeners += task => level.FinishLevel();
        quests.onFinishLevel.listeners += task => quests.EvaluateOnFinishLevel();
        quests.onFinishLevel.listeners += score.FinishLevel;
        quests.onSecretUnlocked.listeners += score.UnlockedSecret;
        quests.onSecretUnlocked.listeners += secrets.UnlockedSecret;
        quests.onSecretUnlocked.listeners += notifications.NotifySecretUnlocked;
        quests.onSecretUnlocked.listeners += secret => quests.ProgressSideTask(3);
        quests.onSecretUnlocked.listeners += secret => quests.EvaluateMaxSecretsUnlocked();
        quests.onQuestUpdate.listeners += quests.TriggerUpdateTexts;
    }

    /// <summary>
    /// One line of what the scene shows.
    /// </summary>
    public string Status()
    {
        // On the title, the start text's Graphic alpha and the secret text's CanvasGroup alpha are
        // shown, the latter to at most two decimals.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            return $"Start text alpha {intro.startText.alpha}, secret text alpha {intro.secretUnlockedText.GetComponent<CanvasGroup>().alpha:0.##}";
        }
        // A fresh game scene reads "Door at 0, rooms ---, walls ++, rewards --, main light range
        // 0" until scripts move or show things.
        return $"Door at {level.Level.transform.Find("Door").localPosition.y:0.##}, rooms {Shown(secrets.secretRoom1)}"
            + $"{Shown(secrets.secretRoom2)}{Shown(secrets.secretRoom3)}, walls {Shown(secrets.wallToOpen2)}{Shown(secrets.wallToOpen3)}"
            + $", rewards {Shown(orderPillarLogic.rewards)}{Shown(lightPillarLogic.rewards)}"
            + $", main light range {mainLight.transform.Find("FrontLlight").GetComponent<Light>().range:0.#}";
    }

    /// <summary>
    /// Only the object's own active flag is read, not its parents'.
    /// </summary>
    private static string Shown(GameObject gameObject) => gameObject.activeSelf ? "+" : "-";

    /// <summary>
    /// Rows are user name and value pairs joined by ", ", in the order the result lists them.
    /// </summary>
    private static string Rows(Game result) => string.Join(", ", result.scores.Select(row => row.userName + " " + row.value));

    /// <summary>
    /// Each GameObject registers with the frame loop on construction, and is parented before its
    /// active flag is set.
    /// </summary>
    private static GameObject Object(string name, Transform parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Every call makes a new GameObject holding a Transform and the one component T.
    /// </summary>
    private static T Add<T>(string name, Transform parent = null) where T : Component, new() => Object(name, parent).AddComponent<T>();

    /// <summary>
    /// Despite the name, this creates any ScriptableObject, the config and data assets included.
    /// </summary>
    private static T Event<T>() where T : ScriptableObject, new() => ScriptableObject.CreateInstance<T>();

    private static GameIntEvent Printed(string label)
    {
        var printed = Event<GameIntEvent>();
        printed.listeners += value => Console.WriteLine(label + ": " + value);
        return printed;
    }

    private static AudioManager Audio()
    {
        var audio = Add<AudioManager>("AudioManager");
        // Only Level1Ambient loops; neither sound has a clip, so playback is tracked only as
        // state.
        audio.sounds = new[] { new Sound { name = "Level1Ambient", loop = true }, new Sound { name = "StartGame" } };
        return audio;
    }

    private static PillarController Pillar(string name)
    {
        var pillar = Add<PillarController>(name);
        // The Light goes on the pillar itself, where PillarController's Start finds it through
        // GetComponentInChildren.
        pillar.gameObject.AddComponent<Light>();
        return pillar;
    }

    private static QQ_Quest Quest(string name, params QQ_Task[] tasks) => new QQ_Quest { Name = name, Tasks = tasks.ToList() };

    /// <summary>
    /// MaxProgress is the count a task needs, such as 5 green pickups for Collector.
    /// </summary>
    private static QQ_Task Task(int id, string name, string description, int maxProgress, int score) =>
        new QQ_Task { ID = id, Name = name, Description = description, MaxProgress = maxProgress, Score = score };

    /// <summary>
    /// Stands in for the intro lights' animation clip: it ends clipLength seconds after its flag is set.
    /// </summary>
    private class IntroClip : MonoBehaviour
    {
        /// <summary>
        /// At 0.02 seconds a frame and time scale 1, three seconds takes about 150 frames, give or
        /// take one from float rounding.
        /// </summary>
        public float clipLength = 3f;

        void Update()
        {
            var animator = GetComponent<Animator>();
            // The countdown runs only while AnimateIntroLights is set; once it reaches zero,
            // IntroLightsEnded is set again every frame.
            if (animator.GetBool("AnimateIntroLights") && (clipLength -= Time.deltaTime) <= 0f)
            {
                animator.SetBool("IntroLightsEnded", true);
            }
        }
    }
}
