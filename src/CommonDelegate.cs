/// <summary>
/// Callback shapes shared across the game, such as the result of a rewarded video.
/// </summary>
public static class CommonDelegate
{
    public delegate void DelegateVoid_Bool(bool value);
}
