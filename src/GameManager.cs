/*
 * Sets up a play session. In release builds of the scene at build index 2, Start hides the debug
 * objects. After initDelayTime it clears the shared score, user name and pickup positions in
 * gameData, then raises onInitGame. The other methods pause through Time.timeScale, quit, or load
 * scenes by build index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public float initDelayTime = 0.5f;
    public GameDataSO gameData;
    public GameObject debuggerObjects;
    public GameEvent onInitGame;

    void Start()
    {
        if (!Debug.isDebugBuild)
        {
            if (SceneManager.GetActiveScene().buildIndex == 2) {
                foreach (Transform child in debuggerObjects.transform)
                {
                    // Debug.isDebugBuild is false inside this branch, so every child is
                    // deactivated.
                    child.gameObject.SetActive(Debug.isDebugBuild);
                }
            }
        }

        StartCoroutine(InitGame());   
    }

    IEnumerator InitGame()
    {
        yield return new WaitForSeconds(initDelayTime);
        ResetGameData();
        onInitGame.Raise();
    }

    private void ResetGameData()
    {
        gameData.score = 0;
        gameData.userName = "";
        gameData.ClearPickupPosition();
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void ToggleGamePause()
    {
        // Any scale other than exactly 0, such as 0.5, counts as running and is set to 0.
        if (Time.timeScale == 0f) {
            Time.timeScale = 1f;
        } else {
            Time.timeScale = 0f;
        }
    }

    public void UnpauseGame() {
        Time.timeScale = 1f;
    }

    public void GoToNextScene() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void GoToGameScene() {
        SceneManager.LoadScene(2);
    }

}
