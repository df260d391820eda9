/*
 * Scales this object and its particles' start size by a factor that is linear in the screen's
 * aspect ratio: perfectScaleWhen4w3h at 4:3, 1 at 16:9, and extrapolated beyond those ratios.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScalerControl : MonoBehaviour 
{
    private const float ratio4w3h = 1.33333334f;
    private const float ratio16w9h = 1.77777778f;

    public float perfectScaleWhen4w3h = 0.75f;
	
	private float _currentScale;
    private Dictionary<ParticleSystem, float> psScaleMapping = new Dictionary<ParticleSystem, float>();

    public float CurrentScale
    {
        get { return _currentScale; }
    }

	void OnEnable () 
    {
        // Zero means not yet scaled, so scaling runs once per instance even if the object is
        // disabled and re-enabled.
        if (_currentScale == 0f)
        {
            float screenRatio = (1f * Screen.width) / Screen.height;

            // Example with the default 0.75: an 18:9 screen gives 0.75 + 0.25 × (2 − 1.333) /
            // (1.778 − 1.333) = 1.125.
            _currentScale = perfectScaleWhen4w3h + ((1f - perfectScaleWhen4w3h) * (screenRatio - ratio4w3h) / (ratio16w9h - ratio4w3h));
            transform.localScale = new Vector3(_currentScale, _currentScale, _currentScale);

            ApplyScale(gameObject);
        }
	}

    public void ApplyScale(GameObject go)
    {
        ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>(true);

        foreach (ParticleSystem ps in pss)
        {
            float startSize = 0f;
            // The first scaled size is cached, so later calls reapply it instead of scaling the
            // size again.
            if (psScaleMapping.ContainsKey(ps))
            {
                startSize = psScaleMapping[ps];
            }
            else
            {
                startSize = _currentScale * ps.startSize;
                psScaleMapping.Add(ps, startSize);
            }
            
            ps.startSize = startSize;
        }
    }
}
