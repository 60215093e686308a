using UnityEngine;

/// <summary>
/// Makes the light range flicker by easing toward a new random target each frame.
/// </summary>
public class MainLightRandomizer : MonoBehaviour
{
    public float min = 40f;
    public float max = 60f;
    
    private float targetLightRange;
    private Light m_light;

    // Start is called before the first frame update
    void Start()
    {
        m_light = transform.Find("FrontLlight").GetComponent<Light>(); 
    }

    // Update is called once per frame
    void Update()
    {
        // A new target in [min, max] every rendered frame.
        targetLightRange = Random.Range(min, max);
    }

    void FixedUpdate()
    {
        if (m_light)
        {
            float val = targetLightRange - m_light.range;
            // Closes a fraction of the gap each physics step, so the range moves smoothly instead
            // of jumping.
            val *= Time.deltaTime;
            m_light.range += val;
        }
    }
}
