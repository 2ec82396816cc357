using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SliderValue : MonoBehaviour
{
    public Slider slider;
    public TextMeshProUGUI sliderText;
    
    private void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Rewritten every frame, so the label follows the slider even when it is set from code.
        sliderText.text = slider.value.ToString();
    }
}
