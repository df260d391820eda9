/*
 * Places this object at a local position chosen by screen aspect ratio: x and y move linearly from
 * the 4:3 values to the 16:9 values and extrapolate past either end, while z always comes from the
 * 16:9 value.
 */
using UnityEngine;

public class UITransformControl : MonoBehaviour 
{
    private const float ratio4w3h = 1.33333334f;
    private const float ratio16w9h = 1.77777778f;

    public Vector3 perfectTransformWhen16w9h = new Vector3(0f, 0f, 0f);
    public Vector3 perfectTransformWhen4w3h = new Vector3(0f, 0f, 0f);

    private Vector3 _currentTransform;

    public Vector3 CurrentTransform
    {
        get { return _currentTransform; }
    }

    void Start()
    {
        float screenRatio = (1f * Screen.width) / Screen.height;
        _currentTransform = new Vector3();
        // Example: a ratio of 1.5556 lies halfway between 4:3 and 16:9, so x is the midpoint of
        // the two x values.
        _currentTransform.x = perfectTransformWhen4w3h.x + ((perfectTransformWhen16w9h.x - perfectTransformWhen4w3h.x) * (screenRatio - ratio4w3h) / (ratio16w9h - ratio4w3h));
        _currentTransform.y = perfectTransformWhen4w3h.y + ((perfectTransformWhen16w9h.y - perfectTransformWhen4w3h.y) * (screenRatio - ratio4w3h) / (ratio16w9h - ratio4w3h));
        _currentTransform.z = perfectTransformWhen16w9h.z;

        transform.localPosition = new Vector3(_currentTransform.x, _currentTransform.y, _currentTransform.z);
    }  

	// Update is called once per frame
	void Update () {
	
	}
}
