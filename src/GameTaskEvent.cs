/*
 * An event asset that hands each listener a quest task, for completed tasks and finished levels.
 */
using QuantumTek.QuantumQuest;

public class GameTaskEvent : BaseGameEvent<QQ_Task> { }
