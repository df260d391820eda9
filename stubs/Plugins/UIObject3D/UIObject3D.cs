// Stand-in for UIObject3D (UI.ThreeDimensional): a UI image that would show a rendered 3D object, and its rotator.
using UnityEngine;
using UnityEngine.UI;

namespace UI.ThreeDimensional
{
    /// <summary>The image the 3D object is rendered into; colour and fades work as on any Image.</summary>
    public class UIObject3DImage : Image
    {
    }

    /// <summary>Turns the displayed object while enabled.</summary>
    public class RotateUIObject3D : MonoBehaviour
    {
        public Vector3 RotationSpeed = new Vector3(0f, 30f, 0f);

        private void Update()
        {
            transform.Rotate(RotationSpeed * Time.deltaTime);
        }
    }
}
