using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each value is expected on a 0 to 100 scale and fills the bar as a fraction.
/// </summary>
public class PlayerUI : MonoBehaviour {

    public Image HealthProgress;
    public Image HungerProgress;
    public Image ThirstProgress;

    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }

    public void SetHealth(float value) {
        // For example, 75 health fills 0.75 of the bar.
        HealthProgress.fillAmount = value / 100.0f;
    }

    public void SetHunger(float value) {
        HungerProgress.fillAmount = value / 100.0f;
    }

    public void SetThirst(float value) {
        ThirstProgress.fillAmount = value / 100.0f;
    }
}
