/*
 * Counts pillar light changes; once maxLightPillarsChanged is reached, it unlocks secret quest 3
 * and shows the rewards object, and each later call repeats both.
 */
using UnityEngine;

public class SecretLightPillarLogic : MonoBehaviour
{
    public int maxLightPillarsChanged = 2;
    public QuestManager questManager;
    public GameObject rewards;

    private int changedPillarsCount = 0;

    public void LightPillarChange()
    {
        changedPillarsCount++;

        if (changedPillarsCount >= maxLightPillarsChanged)
        {
            questManager.UnlockSecretQuest(3);
            rewards.SetActive(true);
        }
    }
}
