/// <summary>
/// The note and kind bound to one beat of the current song.
/// </summary>
public class Score
{
    public string Note;
    public string Type;
}
