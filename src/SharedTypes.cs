/// <summary>
/// Shared callback delegates taking no argument or one typed argument, cell-click delegates
/// carrying a string or int, plus award and result enums.
/// </summary>
public delegate void Callback();

public delegate void Callback<T>(T arg1);

public delegate void CellButtonClickedDelegate(string value);

public delegate void CellButtonIntegerClickedDelegate(int value); 

public enum SkyAwardType { SkyDiamond, SkyBouns }

public enum death_Type { Obstacle, Fall }

public enum SuccessType
{
    SUCCESS,
    IDLE,
    FAIL,
}

public static class GPGSIds 
{
    public const string leaderboard_leaderboard = "LEADERBOARD_ID_PLACEHOLDER";
}
