/*
 * Row data types for the song list: an empty base class and subclasses for top, header, song and
 * footer entries, which cell views cast back to their own type.
 */
using UnityEngine;


public class songbasedata
{
}

public class TopData : songbasedata
{
    public string name;
}

public class SongHeaderData : songbasedata
{
    public string name;
}

public class SongRowData : songbasedata
{
    public string SongName;
    public int Ord;
    public int level;
    public int BuyType;
    public string VarString;
    public int VarInt;
    public int Group;
    public string Bm;
    public int HighScore;
    public int HighStage;
    public bool IsUnlock;
}

public class SongFooterData : songbasedata
{

}
