using UnityEngine;

// The landing, pickups, decorations and fail of a run (the hop's OnComplete and the spawners call these).
public partial class GameManager1 : Singleton<GameManager1>
{
    void CheckPanel() { }
    void ShadowAnim(float duration, float scale) { }
    void GameFail() { }
    void CreatBounes(int id) { }
    void CreatBaidian(int id, float scale) { }
    void CreatObstacle(int id, float scale) { }
    void CreatDiamond(int id, float scale) { }
    void CreatTreatrueBox(int id) { }
    void CreatStage1(int id) { }
    void CreatStage2(int id) { }
    void CreatStage1PS(int id) { }
    void CreatStage2PS(int id) { }
    void CreatBaidianBomb(int id) { }
    void DisappearBaidian(int id) { }
    void CreatObstacleBomb(int id) { }
    void DisappearObstacle(int id) { }
    void CheckBox(GameObject box) { }
    public void GameContinue() { }
    void InAdFinishCallback() { }
    public void GetSongs() { }
}
