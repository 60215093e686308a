/*
 * Drives the title screen. Awake zeroes the title secret score in gameData, Start hides the start
 * text at once and starts the intro light animation, and Update fades that text in once the
 * animator reports IntroLightsEnded. A coroutine rewards waiting: it lights the first pillar and
 * then the second, each time adding secretUnlockedScore, raising onLightPillarChanged and showing
 * a popup. OnFire plays a sound and loads the next scene.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour
{
    [Header("Game Objects")]
    public GameObject lights;
    public GameObject pillarLight1;
    public GameObject pillarLight2;

    [Header("Element Names")]
    public string introLightsFlagName = "AnimateIntroLights";
    public string introLightsAnimName = "IntroLights";
    public float secretDelayTime = 20f;
    public int secretUnlockedScore = 500; 

    [Header("Managers")]
    public AudioManager sound;

    [Header("UI Elements")]
    public TMP_Text secretUnlockedText;
    public TMP_Text startText;

    [Header("Game Events")]
    public GameEvent onLightPillarChanged;

    [Header("Game Data")]
    public GameDataSO gameData;

    private Animator lightsAnim;
    private bool textFadedIn;

    private void Awake()
    {
        gameData.titleSecretUnlockedScore = 0;
    }

    private void Start()
    {
        lightsAnim = lights.GetComponent<Animator>();

        startText.CrossFadeAlpha(0f, 0f, true);

        if (lightsAnim != null)
        {
            lightsAnim.SetBool(introLightsFlagName, true);
        }

        StartCoroutine(UnlockTitleSecret());
    }

    IEnumerator UnlockTitleSecret()
    {
        // With the defaults, unlocks come at 20 and 40 seconds and leave titleSecretUnlockedScore
        // at 500 and then 1000.
        yield return new WaitForSeconds(secretDelayTime);
        pillarLight1.GetComponent<PillarController>().flickerLight = true;
        gameData.titleSecretUnlockedScore += secretUnlockedScore;
        onLightPillarChanged.Raise();
        AnimateSecretUnlockedText(secretUnlockedScore);

        yield return new WaitForSeconds(secretDelayTime);
        pillarLight2.GetComponent<PillarController>().flickerLight = true;
        gameData.titleSecretUnlockedScore += secretUnlockedScore;
        onLightPillarChanged.Raise();
        AnimateSecretUnlockedText(secretUnlockedScore);
    }

    void AnimateSecretUnlockedText(int scoreAmount)
    {
        // Cancelling tweens on the text's GameObject lets the second unlock restart the popup
        // fade.
        LeanTween.cancel(secretUnlockedText.gameObject);
        secretUnlockedText.text = $"(+{scoreAmount} Secret unlocked)";
        // Fades in over 0.35 s, then waits 5 s and fades out over 0.35 s.
        secretUnlockedText.GetComponent<CanvasGroup>().LeanAlpha(1f, 0.35f).setOnComplete(() =>
        {
            secretUnlockedText.GetComponent<CanvasGroup>().LeanAlpha(0f, 0.35f).setDelay(5f);
        });
    }

    private void Update()
    {
        if (lightsAnim != null && lightsAnim.GetBool("IntroLightsEnded") && !textFadedIn)
        {
            startText.CrossFadeAlpha(1f, 0.25f, true);
            // The flag keeps the fade from restarting every frame.
            textFadedIn = true;
        }
    }

    void OnFire()
    {
        sound.Play("StartGame");
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
