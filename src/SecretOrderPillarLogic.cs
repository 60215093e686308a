/*
 * Runs an order puzzle. Start gives the pillars a shuffled set of levels from 1 to maxLevel, and
 * each LightPillars call records one lit pillar's level. Once maxLevel entries are recorded, the
 * ascending order 1, 2, 3 and so on unlocks secret quest 4 and shows the rewards. Any other order
 * resets every pillar and reshuffles.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Unity.Collections;
using UnityEngine;

public class SecretOrderPillarLogic : MonoBehaviour
{
    public int maxLevel = 4;
    public QuestManager questManager;
    public GameObject rewards;
    public GameObject[] pillars;
    [SerializeField, ReadOnly] private List<int> selectedPillarLevels = new List<int>();
    [SerializeField, ReadOnly] private List<int> litPillarOrders = new List<int>();

    private bool secretUnlocked;

    void Start()
    {
        RandomizePillarLevels();
        UpdatePillarLevels();
    }

    private void RandomizePillarLevels()
    {
        for (int i = 1; i <= maxLevel; i++)
        {
            selectedPillarLevels.Add(i);
        }

        Shuffle(selectedPillarLevels);
    }

    private void UpdatePillarLevels()
    {
        for (int i = 0; i < selectedPillarLevels.Count; i++)
        {
            // Needs at least maxLevel pillars, each with a MultiLevelPillarController; pillar i
            // gets the level stored at index i.
            pillars[i].GetComponent<MultiLevelPillarController>().UpdateLevel(selectedPillarLevels[i]);
        }
    }

    /// <summary>
    /// A Fisher-Yates shuffle that draws its random bytes from a cryptographic generator.
    /// </summary>
    public void Shuffle<T>(IList<T> list)
    {
        using RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();

        int n = list.Count;
        while (n > 1)
        {
            byte[] box = new byte[1];
            // Rejection keeps k uniform: for n = 4, 255 / 4 is 63, so only bytes 0 to 251 are kept
            // and each k from 0 to 3 gets 63 of them.
            do provider.GetBytes(box);
            while (!(box[0] < n * (Byte.MaxValue / n)));

            int k = (box[0] % n);
            n--;
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    public bool IsPillarsInCorrectOrder()
    {
        bool correct = false;
        int count = 0;

        foreach (int order in litPillarOrders)
        {
            // True only if each entry equals its one-based position, as in 1, 2, 3, 4; an empty
            // list returns false.
            correct = (count + 1 == order);

            if (!correct)
                break;
            
            count++;
        }

        return correct;
    }

    private void ResetPillars()
    {
        foreach (GameObject p in pillars)
        {
            p.GetComponent<MultiLevelPillarController>().ResetPillar();
        }

        selectedPillarLevels = new List<int>();
        RandomizePillarLevels();
        UpdatePillarLevels();

        litPillarOrders = new List<int>();
    }

    public void LightPillars(int pillarLevel)
    {
        litPillarOrders.Add(pillarLevel);

        if (litPillarOrders.Count >= maxLevel && secretUnlocked == false)
        {
            if (IsPillarsInCorrectOrder())
            {
                secretUnlocked = true;
                questManager.UnlockSecretQuest(4);
                rewards.SetActive(true);
            }
            else
            {
                ResetPillars();
            }
        }
    }
}
