/*
 * Tracks quest progress through a QQ_QuestHandler on this GameObject. Start must assign the Main,
 * Side and Secret quests before any other method runs. Each Evaluate or Progress method looks a
 * task up by ID, advances, completes or fails it, and raises onTaskComplete, onQuestUpdate and
 * related events. Unlocked secret IDs are collected and compared with the secret task count to
 * complete side task 3.
 */
using System.Collections.Generic;
using QuantumTek.QuantumQuest;
using UnityEngine;

public class QuestManager : MonoBehaviour
{
    /// <summary>
    /// Holds the IDs of secrets unlocked through UnlockSecretQuest; the Completed check there keeps
    /// any ID from being added twice.
    /// </summary>
    private List<int> unlockedSecrets = new List<int>();
    private QQ_QuestHandler handler;
    private bool sideQuestsEvaluated;

    [Header("Game Events")]
    public GameTaskEvent onTaskComplete;
    public GameTaskEvent onFinishLevel;
    public GameEvent onQuestUpdate;
    public GameSecretEvent onSecretUnlocked;
    public GameQuestsEvent onGetAllQuests;

    [Header("Game Data")]
    public GameDataSO gameData;
    
    // Start is called before the first frame update
    void Start()
    {
        handler = GetComponent<QQ_QuestHandler>();
        handler.AssignQuest("Main Quest");
        handler.AssignQuest("Side Quest");
        handler.AssignQuest("Secret Quest");
    }

    public QQ_Quest GetMainQuests()
    {
        return handler.GetQuest("Main Quest");
    }
    
    public QQ_Quest GetSideQuests()
    {
        return handler.GetQuest("Side Quest");
    }
    
    public QQ_Quest GetSecretQuests()
    {
        return handler.GetQuest("Secret Quest");
    }

    public void TriggerUpdateTexts()
    {
        // Gathers all three quests into one payload, so listeners can refresh every quest text
        // from a single event.
        var quests = new Quests() {
            mainQuests = GetMainQuests(),
            sideQuests = GetSideQuests(),
            secretQuests = GetSecretQuests()
        };

        onGetAllQuests.Raise(quests);
    }

    public void EvaluateGreenPickupQuests()
    {
        var mainQuest = handler.GetQuest("Main Quest");
        var task = mainQuest.GetTask(1);
        // Completed tasks are skipped, so extra pickups after completion raise nothing.
        if (task.Completed) return;
        task.IncreaseProgress(1); 
        // Completing main task 1 also raises onFinishLevel; no other method here raises that
        // event.
        if (task.Progress >= task.MaxProgress)
        {
            task.Complete();
            onTaskComplete.Raise(task);
            onFinishLevel.Raise(task);
            onQuestUpdate.Raise();
        }
    }

    public void EvaluateStarPickupQuests(PickupTypes pickupType)
    {
        var sideQuest = handler.GetQuest("Side Quest");

        var task = sideQuest.GetTask(4);
        if (task.Completed) return;

        task.IncreaseProgress(1); 
        if (task.Progress >= task.MaxProgress)
        {
            task.Complete();
            onTaskComplete.Raise(task);
            onQuestUpdate.Raise();
        }
    }

    public void EvaluateOnReachNextLevel()
    {
        var mainQuest = handler.GetQuest("Main Quest");
        var task = mainQuest.GetTask(2);
        if (task.Completed) return;
        task.IncreaseProgress(1); 
        if (task.Progress >= task.MaxProgress)
        {
            task.Complete();
            onTaskComplete.Raise(task);
            onQuestUpdate.Raise();
        }
    }

    public void ProgressSideTask(int taskId)
    {
        var sideQuest = handler.GetQuest("Side Quest");
        var task = sideQuest.GetTask(taskId);
        if (task.Completed || task.Failed) return;
        // Side tasks 1 and 2 fail on their first progress call instead of counting up, while other
        // side tasks gain one progress.
        if (task.ID == 1 || task.ID == 2) {
            task.Fail();
        }
        else
        {
            task.IncreaseProgress(1); 
        }
        // Unlike the Evaluate methods, this raises onQuestUpdate on every accepted call, not only
        // on completion.
        onQuestUpdate.Raise();
    }

    public void EvaluateOnFinishLevel()
    {
        // The flag makes finishing a level evaluate the side tasks once; later calls do nothing.
        if (!sideQuestsEvaluated) {
            sideQuestsEvaluated = true;
            var sideQuest = handler.GetQuest("Side Quest");
            sideQuest.Tasks.ForEach(task => {
                if (task.ID == 1 || task.ID == 2) { // Check if not pas the wall if not processed
                    // Progress 0 with no failure means ProgressSideTask never touched this task,
                    // so the task counts as achieved.
                    if (task.Progress == 0 && !task.Failed) {
                        task.Complete();
                        onTaskComplete.Raise(task);
                        onQuestUpdate.Raise();
                    }
                }
                else if (task.ID == 3) // Check if HasSecret true
                {
                    // Task 3 succeeds only when it reached its max without failing, unless all secrets
                    // already completed it.
                    if (task.Failed == false && !task.Completed && task.Progress == task.MaxProgress)
                    {
                        task.Complete();
                        onTaskComplete.Raise(task);
                        onQuestUpdate.Raise();
                    }
                }
            });
        }
    }

    public void EvaluateTitleScreenSecret()
    {
        // A positive title screen score becomes a bonus on secret 5, so 1000 adds 1000 to its
        // Score; a score of 0 fails secret 5 instead.
        if (gameData.titleSecretUnlockedScore > 0) {
            UnlockSecretQuest(5, gameData.titleSecretUnlockedScore);
        } else {
            var task = handler.GetQuest("Secret Quest").GetTask(5);
            task.Fail();
        }
    }

    public void EvaluateMaxSecretsUnlocked()
    {
        var total = handler.GetQuest("Secret Quest").Tasks.Count;
        var task = handler.GetQuest("Side Quest").GetTask(3);

        // Completes once every secret task has been unlocked, for example five secret tasks and
        // five recorded IDs.
        if (total == unlockedSecrets.Count && !task.Completed)
        {
            task.Complete();
            onQuestUpdate.Raise();
            onTaskComplete.Raise(task);
        }
    }

    public void UnlockSecretQuest(int secretId, int bonus = 0)
    {
        var task = handler.GetQuest("Secret Quest").GetTask(secretId);
        if (task.Completed) return;

        if (bonus > 0) {
            // The bonus goes onto the task's own Score before completion, so onSecretUnlocked
            // listeners see the raised value.
            task.Score += bonus;
        }

        task.IncreaseProgress(1);
        task.Complete();
        unlockedSecrets.Add(secretId);

        onSecretUnlocked.Raise(task);

        Debug.Log("Unlocked Secret #" + secretId);
    }
}
