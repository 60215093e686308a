/*
 * Keeps the running score and a counter for each kind of pickup or bump. Each collect or bump
 * method updates its counter and the score, then raises that counter's event and
 * onUpdateMainScore. Task and secret rewards add their Score. Update copies the score into shared
 * gameData every frame, so gameData can lag a change by up to one frame.
 */
using QuantumTek.QuantumQuest;
using Unity.Collections;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    [Header("Game Data")]
    public GameDataSO gameData;

    [Header("Scores")]
    [ReadOnly] public int score;
    [ReadOnly] public int redPickupsAmount;
    [ReadOnly] public int greenPickupAmount;
    [ReadOnly] public int starPickupAmount;
    [ReadOnly] public int wallBumpAmount;

    [Header("Events")]
    public GameIntEvent onUpdateGreenPickupScore;
    public GameIntEvent onUpdateRedPickupScore;
    public GameIntEvent onUpdateStarPickupScore;
    public GameIntEvent onUpdateWallBumpScore;
    public GameIntEvent onUpdateMainScore;

    private const int redScore = -100;
    private const int greenScore = 100;
    private const int starScore = 500;
    private const int wallBumpScore = -100;

    private void Update()
    {
        if (gameData != null) {
            gameData.score = score;
        }
    }

    public void CollectGreenPickup() {
        greenPickupAmount += 1;
        score += greenScore;
        onUpdateGreenPickupScore.Raise(greenPickupAmount);
        onUpdateMainScore.Raise(score);
    }

    public void CollectRedPickup() {
        redPickupsAmount += 1;
        // Only a positive score is reduced, so 0 stays 0 while 50 becomes -50.
        if (score > 0) score += redScore;
        onUpdateRedPickupScore.Raise(redPickupsAmount);
        onUpdateMainScore.Raise(score);
    }

    public void CollectStarPickup() {
        starPickupAmount += 1;
        score += starScore;
        onUpdateStarPickupScore.Raise(starPickupAmount);
        onUpdateMainScore.Raise(score);
    }
    
    public void BumpWall() {
        wallBumpAmount += 1;
        if (score > 0) score += wallBumpScore;
        onUpdateWallBumpScore.Raise(wallBumpAmount);
        onUpdateMainScore.Raise(score);
    }

    public void TaskComplete(QQ_Task task)
    {
        // Tasks whose Score is zero or negative leave the score unchanged but still refresh the
        // main score event.
        if (task.Score > 0) {
            score += task.Score;
        }
        onUpdateMainScore.Raise(score);
    }

    public void FinishLevel(QQ_Task task)
    {
    }

    public void UnlockedSecret(QQ_Task secret)
    {
        // Unlike TaskComplete, this adds the secret's Score whatever its sign.
        score += secret.Score;
        onUpdateMainScore.Raise(score);
    }
}
