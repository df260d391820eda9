using UnityEngine;

/// <summary>
/// The scene's colour palette. Each restart moves on to the next scene colour for the platforms; the background
/// renderer goes back to the first colour.
/// </summary>
public class GradientBackground : MonoBehaviour
{
    public Color[] sceneColor_0 = { Color.white };
    public Renderer background;
    private int _colorIndex;

    public Color StartChangeColor(bool keepCurrent)
    {
        if (!keepCurrent)
        {
            _colorIndex = (_colorIndex + 1) % sceneColor_0.Length;
        }
        return sceneColor_0[_colorIndex];
    }

    public void ResetColorsToStart()
    {
        if (background != null)
        {
            background.material.color = sceneColor_0[0];
        }
    }
}
