using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public GameObject Level;
    public int CurrentLevel = 1;
    public string RemovedOnFinished = "Door";

    private GameObject door;

    // Start is called before the first frame update
    void Start()
    {
      // Level must contain a child named by RemovedOnFinished, or this throws.
      door = Level.transform.Find(RemovedOnFinished).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void FinishLevel()
    {
      // Only level 1 is handled: its door slides up 5 units over 1 second.
      switch(CurrentLevel)
      {
        case 1:
          LeanTween.moveLocalY(door, 5, 1f);
          break;
      }
    }
}
