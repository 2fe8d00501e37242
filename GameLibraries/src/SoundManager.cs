using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace GameLibraries
{
    /// <summary>
    /// Plays sound cues by name. The XACT project (name, xapFile) is replaced by one WAV file per
    /// cue in the folder given: "FX - Jump" plays folder/"FX - Jump.wav". A cue without a file
    /// plays nothing. Background music ("&lt;track&gt; 1", "&lt;track&gt; 2", "VA Menu 1") loops;
    /// it and the cutscene tracks (Opener, intermission, Ender) make the "BGM" category.
    /// </summary>
    public class SoundManager : GameComponent
    {
        private static readonly string[] s_CutsceneMusic = { "Opener", "intermission", "Ender" };

        private string m_Folder;
        private Dictionary<string, SoundEffect> m_Sounds = new Dictionary<string, SoundEffect>();
        private List<KeyValuePair<string, SoundEffectInstance>> m_Playing = new List<KeyValuePair<string, SoundEffectInstance>>();
        private float m_MusicVolume = 1f;
        private float m_EffectVolume = 1f;

        public SoundManager(Game game, string name, string xapFile, string folder)
            : base(game)
        {
            m_Folder = Path.Combine(AppContext.BaseDirectory, folder);
        }

        public void Play(string cue)
        {
            SoundEffect sound;
            if (!m_Sounds.TryGetValue(cue, out sound))
            {
                string file = Path.Combine(m_Folder, cue + ".wav");
                sound = File.Exists(file) ? SoundEffect.FromFile(file) : null;
                m_Sounds[cue] = sound;
            }
            if (sound == null)
            {
                return;
            }
            SoundEffectInstance instance = sound.CreateInstance();
            instance.IsLooped = IsLoopedMusic(cue);
            instance.Volume = IsMusic(cue) ? m_MusicVolume : m_EffectVolume;
            instance.Play();
            m_Playing.Add(new KeyValuePair<string, SoundEffectInstance>(cue, instance));
        }

        public bool IsPlaying(string cue)
        {
            foreach (KeyValuePair<string, SoundEffectInstance> playing in m_Playing)
            {
                if (playing.Key == cue && playing.Value.State == SoundState.Playing)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Stops every playing instance of the cue.</summary>
        public void Stop(string cue)
        {
            foreach (KeyValuePair<string, SoundEffectInstance> playing in m_Playing)
            {
                if (playing.Key == cue)
                {
                    playing.Value.Stop();
                }
            }
        }

        public void StopAll()
        {
            foreach (KeyValuePair<string, SoundEffectInstance> playing in m_Playing)
            {
                playing.Value.Stop();
            }
        }

        /// <summary>Sets the volume (0 to 1) of "BGM" (music) or, for any other category, of the rest.</summary>
        public void SetVolume(string category, float volume)
        {
            bool music = category == "BGM";
            if (music)
            {
                m_MusicVolume = volume;
            }
            else
            {
                m_EffectVolume = volume;
            }
            foreach (KeyValuePair<string, SoundEffectInstance> playing in m_Playing)
            {
                if (IsMusic(playing.Key) == music)
                {
                    playing.Value.Volume = volume;
                }
            }
        }

        /// <summary>Lets go of the instances that have stopped.</summary>
        public override void Update(GameTime gameTime)
        {
            m_Playing.RemoveAll(delegate(KeyValuePair<string, SoundEffectInstance> playing)
            {
                if (playing.Value.State != SoundState.Stopped)
                {
                    return false;
                }
                playing.Value.Dispose();
                return true;
            });
            base.Update(gameTime);
        }

        private static bool IsLoopedMusic(string cue)
        {
            return cue.EndsWith(" 1") || cue.EndsWith(" 2");
        }

        private static bool IsMusic(string cue)
        {
            return IsLoopedMusic(cue) || Array.IndexOf(s_CutsceneMusic, cue) >= 0;
        }
    }
}
