/*
 * Top cell of the song list: shows the last played song's stored number and localized name, and
 * replays that song from its play button, falling back to "Little Star".
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SongTopCellView : BaseCellView
{
    private TopData _topData;
    public Text NameText;

    public override void SetData(songbasedata data)
    {
        base.SetData(data);

        string lastsongname = PlayerPrefs.GetString("Game_LastSingleSongName", "Little Star");
        // For example, "Little Star" looks up "IDS_LITTLE_STAR".
        string keyname = lastsongname.ToUpper().Replace(" ","_");
        string songname = EvroLio.Localization.Get("IDS_" +keyname);
        string songNumber = PlayerPrefs.GetString("Game_LastSingleSongCount", "1.");
        NameText.text = songNumber + songname;
    }

    public void OnMainPlayButtonClick()
    {
        GameManager1.Instance.SingleModeReStart(PlayerPrefs.GetString("Game_LastSingleSongName", "Little Star"));
    }
}
