// Small working replacement of the Quantum Quest asset, written from this game's calls (not the asset's code):
// a handler that assigns the scene's quests, quests of tasks, and tasks that count progress.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuantumTek.QuantumQuest
{
    public class QQ_QuestHandler : MonoBehaviour
    {
        // The quests the scene gives the handler.
        public List<QQ_Quest> quests = new List<QQ_Quest>();
        private readonly Dictionary<string, QQ_Quest> assigned = new Dictionary<string, QQ_Quest>();

        public void AssignQuest(string name) => assigned[name] = quests.Find(quest => quest.Name == name);

        public QQ_Quest GetQuest(string name) => assigned.TryGetValue(name, out var quest) ? quest : null;
    }

    public class QQ_Quest
    {
        public string Name;
        public List<QQ_Task> Tasks = new List<QQ_Task>();

        public QQ_Task GetTask(int id) => Tasks.Find(task => task.ID == id);
    }

    public class QQ_Task
    {
        public int ID;
        public string Name, Description;
        public int Score;
        public int MaxProgress = 1;
        public int Progress { get; private set; }
        public bool Completed { get; private set; }
        public bool Failed { get; private set; }

        public void IncreaseProgress(int amount) => Progress = Math.Min(Progress + amount, MaxProgress);
        public void Complete() => Completed = true;
        public void Fail() => Failed = true;
    }
}
