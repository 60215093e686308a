using UnityEngine;

/// <summary>
/// A pillar whose light flickers once flickerLight is set; with enableDetection, the player's touch lights it
/// once and raises onPillarLit.
/// </summary>
public class PillarController : MonoBehaviour
{
    public bool flickerLight;
    public bool enableDetection;
    public GameEvent onPillarLit;

    private Light pillarLight;
    private bool lit;

    void Start()
    {
        pillarLight = GetComponentInChildren<Light>();
    }

    void Update()
    {
        if (flickerLight)
        {
            pillarLight.intensity = Random.Range(0f, 1f);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (enableDetection && !lit)
        {
            lit = true;
            pillarLight.intensity = 1f;
            onPillarLit.Raise();
        }
    }
}
