using TMPro;
using UnityEngine;

/// <summary>
/// A pillar showing its level; the player's touch lights it once and raises onPillarLit with the level.
/// </summary>
public class MultiLevelPillarController : MonoBehaviour
{
    public TMP_Text levelText;
    public GameIntEvent onPillarLit;

    private int level;
    private bool lit;

    public void UpdateLevel(int newLevel)
    {
        level = newLevel;
        levelText.text = level.ToString();
    }

    public void ResetPillar()
    {
        lit = false;
        GetComponentInChildren<Light>().intensity = 0f;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!lit)
        {
            lit = true;
            GetComponentInChildren<Light>().intensity = 1f;
            onPillarLit.Raise(level);
        }
    }
}
