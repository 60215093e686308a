/*
 * An event asset that hands each listener a quest task, wired for unlocked secrets.
 */
using QuantumTek.QuantumQuest;

public class GameSecretEvent : BaseGameEvent<QQ_Task> { }
