using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class UISplash : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

        StartCoroutine(SplashOver());

    }
    /// <summary>
    /// Shows the splash for two seconds, then loads the PreBoot scene, which must be in the build
    /// settings.
    /// </summary>
    IEnumerator SplashOver()
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("PreBoot");
    }
    // Update is called once per frame
    void Update()
    {
    }
}
