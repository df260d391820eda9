// Stand-in for AudioCenter (Android low-latency sound plug-in): keeps the loaded sound names and counts plays, no sound.
using System.Collections.Generic;
using UnityEngine;

public static class AudioCenter
{
    private static readonly List<string> s_Sounds = new List<string>();
    private static readonly List<int> s_Plays = new List<int>();

    /// <summary>Total number of playSound calls that hit a loaded sound.</summary>
    public static int PlayCount { get; private set; }

    public static int loadSound(string name)
    {
        s_Sounds.Add(name);
        s_Plays.Add(0);
        return s_Sounds.Count - 1;
    }

    public static void playSound(int soundId)
    {
        if (soundId < 0 || soundId >= s_Sounds.Count)
        {
            Debug.LogWarning("[AudioCenter] playSound: no sound with id " + soundId);
            return;
        }
        s_Plays[soundId]++;
        PlayCount++;
    }
}
