/*
 * Every frame writes the value of the Slider on this same GameObject into slidertext, using the
 * float's default formatting.
 */
using UnityEngine;
using UnityEngine.UI;

public class setSlider : MonoBehaviour
{
    public Text slidertext;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        slidertext.text = gameObject.GetComponent<Slider>().value.ToString();
    }
}
