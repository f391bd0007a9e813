using UnityEngine;
using UnityEngine.UI;

public class HealthUI : MonoBehaviour
{
    private Camera m_Camera;
    bool isExecuted;
    public Slider healthSlider;
    private float sizeX = 1.21f, sizeY = 2.34f, lerpX, lerpY;

    private void Awake()
    {
        m_Camera = Camera.main;
    }

    void Start()
    {
        isExecuted = false;
    }

// Update is called once per frame
    void Update()
    {
        // Reads Camera.main each frame instead of the cached m_Camera.
        float distance = Vector3.Distance(healthSlider.transform.position, Camera.main.transform.position);
        if(distance < 8)
        {
            
            // The bar follows the distance while its target stays above the limits; closer in, it
            // keeps the size it has.
            if(distance - 6f > 0.43f && distance - 6f > 0.83)
            {
                // Target scale is distance minus 6, e.g. 7 units away gives 1.
                sizeX = distance-6f;
                lerpX = Mathf.Lerp(healthSlider.transform.localScale.x, sizeX, 10 * Time.deltaTime);
                sizeY = distance - 6f;
                lerpY = Mathf.Lerp(healthSlider.transform.localScale.y, sizeY, 10 * Time.deltaTime);
                healthSlider.transform.localScale = new Vector2(lerpX,lerpY);
            }
        }
        else if(distance >= 5 && distance <= 12)
        {
            sizeX = 1.20f; sizeY = 2.3f;
            sizeX = Mathf.Lerp(healthSlider.transform.localScale.x, sizeX, 1.20f * Time.deltaTime);
            
            sizeY = Mathf.Lerp(healthSlider.transform.localScale.y, sizeY, 1.20f * Time.deltaTime);

            healthSlider.transform.localScale = new Vector2(sizeX,sizeY);

        }
        
    }
}
