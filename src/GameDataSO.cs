using UnityEngine;

/// <summary>
/// Run data shared by the scenes: it survives scene loads.
/// </summary>
public class GameDataSO : ScriptableObject
{
    public int score;
    public string userName;
    public int titleSecretUnlockedScore;
    public Vector3 pickupPosition;

    public void ClearPickupPosition()
    {
        pickupPosition = Vector3.zero;
    }
}
