/*
 * Picks maxCountToActivate distinct random pillars at Start and turns on detection for only those.
 * Each LightPillars call counts one lit pillar, and from the maxCountToActivate-th call onward it
 * unlocks secret quest 2.
 */
using System.Collections.Generic;
using Unity.Collections;
using UnityEngine;

public class SecretPillarsLogic : MonoBehaviour
{
    public int maxCountToActivate = 3;
    public QuestManager questManager;
    public GameObject[] pillars;

    [SerializeField, ReadOnly] private List<int> selectedPillarIndeces = new List<int>();
    [SerializeField, ReadOnly] private int litPillars = 0;

    private void Start()
    {
        SetSelectedPillars();
        EnablePillars();
    }

    private void SetSelectedPillars()
    {
        int selected;
        int attempts = 0;

        // With fewer pillars than needed, nothing is selected, so no pillar gets detection.
        if (pillars.Length < maxCountToActivate)
        {
            Debug.LogError("Number of Pillars is not enough to be activated.");
            return;
        }

        do
        {
            selected = UnityEngine.Random.Range(0, pillars.Length);
            if (!selectedPillarIndeces.Contains(selected))
                selectedPillarIndeces.Add(selected);
            else
                attempts++;

            // Gives up after more than 300 repeated draws, which can leave fewer pillars selected
            // than maxCountToActivate.
            if (attempts > 300)
            {
                Debug.LogWarning("Pillar Randomization failed.");
                break;
            }

        } while (selectedPillarIndeces.Count < maxCountToActivate);
    }

    private void EnablePillars()
    {
        selectedPillarIndeces.ForEach(idx =>
        {
            pillars[idx].GetComponent<PillarController>().enableDetection = true;
        });
    }

    public void LightPillars()
    {
        litPillars++;

        if (litPillars >= maxCountToActivate)
        {
            questManager.UnlockSecretQuest(2);
        }
    }
}
