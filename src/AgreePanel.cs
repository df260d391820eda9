using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Consent screen: declining quits the app, agreeing shows the user panel and hides this one.
/// </summary>
public class AgreePanel : MonoBehaviour
{
    public GameObject UserPanel;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ExitBtnClick()
    {
        Application.Quit();
    }
    public void AgreeBtnClick()
    {
        UserPanel.SetActive(true);
        gameObject.SetActive(false);
    }
}
