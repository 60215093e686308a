/*
 * Opens secret areas when a secret task unlocks. IDs 1 to 3 each activate their room, and IDs 2
 * and 3 also hide the wall in front of it. Any other ID, such as 4 or 5, changes nothing here.
 */
using QuantumTek.QuantumQuest;
using UnityEngine;

public class SecretManager : MonoBehaviour
{
    [Header("Secret 1")]
    public GameObject secretRoom1;

    [Header("Secret 2")]
    public GameObject secretRoom2;
    public GameObject wallToOpen2;

    [Header("Secret 3")]
    public GameObject secretRoom3;
    public GameObject wallToOpen3;

    public void UnlockedSecret(QQ_Task secret)
    {
        switch (secret.ID)
        {
            case 1:
                secretRoom1.SetActive(true);
                break;
            case 2:
                secretRoom2.SetActive(true);
                wallToOpen2.SetActive(false);
                break;
            case 3:
                secretRoom3.SetActive(true);
                wallToOpen3.SetActive(false);
                break;
        }
    }
}
