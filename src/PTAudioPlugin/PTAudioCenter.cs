/*
 * Scene-wide audio front end that owns one PTPlayer on a PTAudioEngine, forwards play, stop, BPM
 * and music-loading calls to it, and advances it every frame with the frame's delta time. Loading
 * the note clips runs as a coroutine that feeds a 0-to-1 progress value to the LoadingManager,
 * which registers this object as a contributor in Awake. LoadSoundData should finish, signalled by
 * OnLoadingFinish, before notes are played, because the player only receives its clips inside that
 * coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PTAudioFoundation;
using UnityEngine;

namespace PTAudioPlugin
{
    public class PTAudioCenter : Singleton<PTAudioCenter>, IProgressContributor
    {
        public delegate void Loading(float per);

        public delegate void LoadingFinish();

        public string PianoDefaultPath = "PTAudioRes/Piano/";
        public PTPlayer m_Player;

        private float _loadingProgress;
        private float time = 0;

        private bool EnablePlay = false;
        private Coroutine m_PlayMusic;
        public Transform m_SoundObjParent;

        public PTAudioCenter()
        {
        }

        public event LoadingFinish OnLoadingFinish;

        public event Loading OnLoading;

        private void Awake()
        {
            // The player is created in Awake because Update dereferences m_Player every frame.
            m_Player = new PTPlayer(new PTAudioEngine());
            // Falls back to this object's own transform when no parent was assigned in the
            // inspector.
            if (m_SoundObjParent == null)
            {
                m_SoundObjParent = transform;
            }

            m_Player.SetSoundObjParent(m_SoundObjParent);
            // The PTAudioEngine path starts disabled, and EnableAndroidMixEngine is the only
            // method here that switches it.
            m_Player.EnablePTAudioEngine(false);
            Singleton<LoadingManager>.Instance.AddContributor(this);
        }

        private void Start()
        {
            LoadSoundData();
        }

        private void Update()
        {
            m_Player.FrameUpdate(Time.deltaTime);
            time += Time.deltaTime;
        }

        public void Play()
        {
            m_Player.PlaySound();
        }

        public void PlayDouble()
        {
            m_Player.PlayDoubleSound();
        }

        public void StopSound()
        {
            m_Player.StopSound();
        }

        public void PlayMusic()
        {
            // StopMusic clears this flag, which makes the coroutine's loop exit at its next check; a
            // loop still running is stopped here, so only one plays.
            EnablePlay = true;
            if (m_PlayMusic != null)
            {
                StopCoroutine(m_PlayMusic);
            }
            m_PlayMusic = StartCoroutine(Corutine_PlayMusic());
        }

        public void StopMusic()
        {
            EnablePlay = false;
        }

        public void Reload()
        {
            m_Player.ReloadMusic();
        }

        public void SetPlayMode(PTPlayMode mode)
        {
            m_Player.SetPlayMode(mode);
        }

        public void SetBPM(int bpm)
        {
            m_Player.BPM = bpm;
        }

        public int GetBPM()
        {
            return m_Player.BPM;
        }

        public float GetBaseBeat()
        {
            return m_Player.BaseBeat;
        }

        public void GetBeatsTime(out BeatData[] beatdatas)
        {
            List<BeatData> beatdatalist;
            m_Player.GetBeatDatas(out beatdatalist);
            beatdatas = beatdatalist.ToArray();
        }

        public void LoadSoundData()
        {
            LoadSoundClipAsyn();
        }

        public void EnableAndroidMixEngine(bool bEnable)
        {
            m_Player.EnablePTAudioEngine(bEnable);
        }

        public void LoadMusic(string jsonstr)
        {
            if (m_Player != null)
            {
                m_Player.LoadMusic(jsonstr);
            }
        }

        private void LoadSoundClipAsyn()
        {
            _loadingProgress = 0f;
            StartCoroutine(Coroutine_LoadRes());
        }

        private IEnumerator Coroutine_LoadRes()
        {
            // Progress is split into three shares that sum to 1: 30% before the bundle request,
            // 30% while it loads, and 40% spread evenly over handing clips to the player.
            float part1 = 0.3f;
            float part2 = 0.3f;
            float part3 = 0.4f;

            _loadingProgress = part1 / 2;
            yield return null;

            _loadingProgress = part1;

            var request = Singleton<DataManager>.Instance.LoadAllAssetsAsync("piano_notes");
            while (!request.isDone)
            {
                // request.progress runs from 0 to 1, so it maps onto 0.3 to 0.6. A bundle load
                // that is halfway done reports 0.45.
                _loadingProgress = part1 + part2 * request.progress;
                yield return null;
            }
            UnityEngine.Object[] loadallobjs = request.allAssets;

            _loadingProgress = part1 + part2;

            for (int i = 0; i < loadallobjs.Length; ++i)
            {
                // The direct cast throws InvalidCastException if the bundle holds any asset that
                // is not an AudioClip.
                AudioClip pClip = (AudioClip)loadallobjs[i];

                m_Player.LoadSoundData(pClip);

                // With 10 clips, progress after the fifth is 0.3 + 0.3 + 5/10 × 0.4 = 0.8. With no
                // clips the loop is skipped and progress jumps from 0.6 to 1.
                _loadingProgress = part1 + part2 + (i + 1f) / loadallobjs.Length * part3;
                // Yielding after each clip spreads the work over frames, so the progress value can
                // be shown between clips.
                yield return 0;
            }

            _loadingProgress = 1;

            // Listeners are told only after every clip has been passed to the player.
            if (OnLoadingFinish != null)
            {
                OnLoadingFinish();
            }
        }

        private IEnumerator Corutine_PlayMusic()
        {
            // Calls PlaySound once per frame while playback is enabled and the player reports
            // remaining length. When either condition fails, the loop ends and the flag is
            // cleared.
            while (EnablePlay && m_Player.GetRemainingLength() > 0)
            {
                m_Player.PlaySound();
                yield return 0;
            }

            EnablePlay = false;
        }

        public int GetRemainingLength()
        {
            return m_Player.GetRemainingLength();
        }

        public float GetWeight()
        {
            // Fixed weight that this contributor reports to the LoadingManager alongside
            // GetProgress.
            return 0.5f;
        }

        public float GetProgress()
        {
            return _loadingProgress;
        }
    }
}
