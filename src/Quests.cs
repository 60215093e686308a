/*
 * Groups the main, side and secret quests into one event payload.
 */
using QuantumTek.QuantumQuest;

public class Quests
{
    public QQ_Quest mainQuests;
    public QQ_Quest sideQuests;
    public QQ_Quest secretQuests;
}
