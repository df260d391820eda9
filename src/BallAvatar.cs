/*
 * Rebuilds the ball's look on Start and on each BallAvatarRefresh call: the saved PlayerBallID, or
 * the config's default_ball_id, is looked up in the ball table, and this object's children are
 * replaced by a copy of that ball's model.
 */
using UnityEngine;

/// <summary>
/// The ball's look in the game: BallAvatarRefresh puts the chosen ball's model (PlayerPrefs PlayerBallID) under this object.
/// </summary>
public class BallAvatar : Singleton<BallAvatar>
{
    public int CurrentBallID;

    void Start()
    {
        BallAvatarRefresh();
    }

    public void BallAvatarRefresh()
    {
        int ballID = PlayerPrefs.GetInt("PlayerBallID", Preboot.Instance.GlobalConfigDict["default_ball_id"].intValue);
        BallAvatarData data;
        if (!Singleton<DataManager>.Instance.BallAvatarList.BallAvatarIDDict.TryGetValue(ballID, out data))
        {
            // An unknown id leaves the old model and CurrentBallID as they are.
            return;
        }
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        GameObject model = Singleton<DataManager>.Instance.LoadAsset_ballavatar(data.prefabsBallName) as GameObject;
        if (model != null)
        {
            GameObject ball = Instantiate(model, transform);
            ball.name = data.prefabsBallName;
        }
        CurrentBallID = ballID;
    }
}
