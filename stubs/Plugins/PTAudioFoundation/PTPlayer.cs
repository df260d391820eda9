// Stand-in for the PT audio player (PTAudioFoundation): parses a song's beat data and "plays" its notes through the loaded clips, no sound.
//
// Song text (JSON, one object per song; also in /tmp/team/SONG_FORMAT.md):
//   {"bpm": 120, "baseBeat": 0.5, "beats": [1, 1, 0.5, 0.5, 2], "notes": ["c3", "e3", "g3", "", "c3.g3"]}
//   bpm      int, quarter notes per minute (PTPlayer.BPM).
//   baseBeat float, one base beat in quarter notes, e.g. 0.5 = an eighth (PTPlayer.BaseBeat).
//   beats    one number per note (= one platform), its length in base beats; becomes BeatData.BeatTime as is.
//            The game's hop time is distance / speed * BeatTime, and BeatTime >= 2 speeds the platform up.
//            The player's own clock gives a note BeatTime * baseBeat * 60 / bpm seconds.
//   notes    optional, same order: the clip name(s) to play for each note ('.' joins a chord, "" is a rest);
//            without it, or for a name that is not a loaded clip, the loaded clips are taken in turn.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace PTAudioFoundation
{
    public enum PTPlayMode
    {
        /// <summary>Each PlaySound call plays the next note (the game plays one per hop).</summary>
        MusicAndBeat,
        /// <summary>PlaySound starts the song, which then runs on the player's own clock in FrameUpdate.</summary>
        MusicOnly
    }

    public class BeatData
    {
        public float BeatTime;
        /// <summary>Clip names for the note; null when the song names none, empty for a rest.</summary>
        public string[] Notes;
    }

    /// <summary>The native mixing path (Android); when enabled, notes go through it instead of an AudioSource.</summary>
    public class PTAudioEngine
    {
        internal bool Enabled;
        internal int MixedCount;

        internal void Mix(AudioClip clip)
        {
            MixedCount++;
        }
    }

    public class PTPlayer
    {
        private readonly PTAudioEngine m_Engine;
        private readonly List<BeatData> m_Beats = new List<BeatData>();
        private readonly List<AudioClip> m_Clips = new List<AudioClip>();
        private readonly Dictionary<string, AudioClip> m_ClipsByName = new Dictionary<string, AudioClip>();
        private Transform m_SoundObjParent;
        private AudioSource m_Voice;
        private PTPlayMode m_Mode = PTPlayMode.MusicAndBeat;
        private int m_Position;
        private int m_LastNote = -1;
        private bool m_Running;
        private float m_Clock;

        public PTPlayer(PTAudioEngine engine)
        {
            m_Engine = engine;
        }

        public int BPM { get; set; }

        public float BaseBeat { get; private set; }

        /// <summary>Clips played so far (a chord counts each of its clips).</summary>
        public int PlayedCount { get; private set; }

        public void SetSoundObjParent(Transform parent)
        {
            m_SoundObjParent = parent;
        }

        public void EnablePTAudioEngine(bool enable)
        {
            m_Engine.Enabled = enable;
        }

        public void SetPlayMode(PTPlayMode mode)
        {
            m_Mode = mode;
            m_Running = m_Running && mode == PTPlayMode.MusicOnly;
        }

        public void LoadSoundData(AudioClip clip)
        {
            m_Clips.Add(clip);
            m_ClipsByName[clip.name] = clip;
        }

        public void LoadMusic(string json)
        {
            JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(json.TrimStart('\uFEFF'), options))
            {
                JsonElement root = doc.RootElement;
                int bpm = (int)Math.Round(Required(root, "bpm").GetDouble());
                float baseBeat = (float)Required(root, "baseBeat").GetDouble();
                JsonElement notes;
                bool hasNotes = root.TryGetProperty("notes", out notes);
                List<BeatData> beats = new List<BeatData>();
                int i = 0;
                foreach (JsonElement beat in Required(root, "beats").EnumerateArray())
                {
                    BeatData data = new BeatData { BeatTime = (float)beat.GetDouble() };
                    if (hasNotes && i < notes.GetArrayLength())
                    {
                        string note = notes[i].ValueKind == JsonValueKind.String ? notes[i].GetString() : null;
                        data.Notes = note == null ? null : note.Split('.', StringSplitOptions.RemoveEmptyEntries);
                    }
                    beats.Add(data);
                    i++;
                }
                if (bpm <= 0 || baseBeat <= 0f || beats.Count == 0)
                {
                    throw new FormatException("song text needs bpm > 0, baseBeat > 0 and at least one beat");
                }
                BPM = bpm;
                BaseBeat = baseBeat;
                m_Beats.Clear();
                m_Beats.AddRange(beats);
            }
            ReloadMusic();
        }

        public void GetBeatDatas(out List<BeatData> beatDatas)
        {
            beatDatas = new List<BeatData>(m_Beats);
        }

        public int GetRemainingLength()
        {
            return m_Beats.Count - m_Position;
        }

        /// <summary>Back to the first note, stopped.</summary>
        public void ReloadMusic()
        {
            m_Position = 0;
            m_LastNote = -1;
            m_Running = false;
            m_Clock = 0f;
        }

        public void PlaySound()
        {
            if (m_Position >= m_Beats.Count || (m_Mode == PTPlayMode.MusicOnly && m_Running))
            {
                return;
            }
            m_Running = m_Mode == PTPlayMode.MusicOnly;
            m_Clock = 0f;
            PlayNote(m_Position++);
        }

        /// <summary>Sounds the note just played once more, as a second voice; the position stays.</summary>
        public void PlayDoubleSound()
        {
            if (m_LastNote >= 0)
            {
                PlayNote(m_LastNote);
            }
        }

        public void StopSound()
        {
            m_Running = false;
            if (m_Voice != null)
            {
                m_Voice.Stop();
            }
        }

        /// <summary>Moves the MusicOnly clock: each note starts when the one before it has lasted its length.</summary>
        public void FrameUpdate(float deltaTime)
        {
            if (!m_Running)
            {
                return;
            }
            m_Clock += deltaTime;
            while (m_Running && m_Clock >= NoteSeconds(m_LastNote))
            {
                m_Clock -= NoteSeconds(m_LastNote);
                if (m_Position >= m_Beats.Count)
                {
                    m_Running = false;
                    break;
                }
                PlayNote(m_Position++);
            }
        }

        private float NoteSeconds(int index)
        {
            return m_Beats[index].BeatTime * BaseBeat * 60f / BPM;
        }

        private void PlayNote(int index)
        {
            m_LastNote = index;
            string[] names = m_Beats[index].Notes;
            if (names != null && names.Length == 0)
            {
                return;
            }
            bool played = false;
            if (names != null)
            {
                foreach (string name in names)
                {
                    AudioClip clip;
                    if (m_ClipsByName.TryGetValue(name, out clip))
                    {
                        PlayClip(clip);
                        played = true;
                    }
                }
            }
            if (!played && m_Clips.Count > 0)
            {
                PlayClip(m_Clips[index % m_Clips.Count]);
            }
        }

        private void PlayClip(AudioClip clip)
        {
            PlayedCount++;
            if (m_Engine.Enabled)
            {
                m_Engine.Mix(clip);
                return;
            }
            if (m_Voice == null && m_SoundObjParent != null)
            {
                GameObject voice = new GameObject("PTSound");
                voice.transform.SetParent(m_SoundObjParent, false);
                m_Voice = voice.AddComponent<AudioSource>();
            }
            if (m_Voice != null)
            {
                m_Voice.PlayOneShot(clip);
            }
        }

        private static JsonElement Required(JsonElement root, string key)
        {
            JsonElement value;
            if (!root.TryGetProperty(key, out value))
            {
                throw new FormatException("song text has no \"" + key + "\"");
            }
            return value;
        }
    }
}
