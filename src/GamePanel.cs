using UnityEngine;

/// <summary>
/// The in-game panel (score and progress), shown when a run starts.
/// </summary>
public class GamePanel : MonoBehaviour
{
    public void GametoEnable()
    {
        gameObject.SetActive(true);
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
    }
}
