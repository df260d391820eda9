/*
 * Drives a loading bar from registered contributors: every frame it sums each contributor's weight
 * times its progress into the slider and a percent label.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingManager : Singleton<LoadingManager>
{

    public Slider progressSlider;
    private Text _progressText;

    private List<IProgressContributor> _contributorList = new List<IProgressContributor>();

    // Use this for initialization
    void Start()
    {
        // The label is looked up once, as a child named "Text" of the slider.
        _progressText = progressSlider.transform.Find("Text").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        float progress = 0;
        foreach (IProgressContributor contributor in _contributorList)
        {
            // For example, weights 0.5 and 0.5 with progress 1 and 0.2 give 0.6, which shows as
            // "60%". The bar only reaches full when the weights add up to 1.
            progress += contributor.GetWeight() * contributor.GetProgress();
        }
		progressSlider.value = progress;
        _progressText.text = string.Format("{0:f0}%", progress * 100);
    }

    public void AddContributor(IProgressContributor contributor)
    {
        _contributorList.Add(contributor);
    }
}
