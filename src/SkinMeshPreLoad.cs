/*
 * On start, takes the first SkinnedMeshRenderer on this object or its children and turns off
 * updateWhenOffscreen. Objects without one are left untouched.
 */
using UnityEngine;

public class SkinMeshPreLoad : MonoBehaviour
{
    /// <summary>
    ///     蒙皮mesh
    /// </summary>
    private SkinnedMeshRenderer skinRender;

    // Use this for initialization
    private void Start()
    {
        skinRender = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        if (skinRender != null)
        {
            skinRender.updateWhenOffscreen = false;
            // sharedMaterial reads the shared asset, so no per-renderer material copy is made
            // here.
            if (skinRender.sharedMaterial.mainTexture != null)
            {
                var x = skinRender.sharedMaterial.mainTexture.width;
            }
        }
    }


    // Update is called once per frame
    private void Update()
    {
    }
}
