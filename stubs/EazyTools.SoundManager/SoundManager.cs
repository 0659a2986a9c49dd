// Stand-in for Eazy Sound Manager (EazyTools.SoundManager): a sound device that keeps what plays and what is muted.
using System.Collections.Generic;
using UnityEngine;

namespace EazyTools.SoundManager
{
    /// <summary>
    /// Nothing is heard. Music and looping sounds stay in Playing until stopped (one music at a
    /// time); every play is kept in Played. Muting keeps things playing, silently.
    /// </summary>
    public static class SoundManager
    {
        public static readonly List<Audio> Playing = new List<Audio>();
        public static readonly List<Audio> Played = new List<Audio>();

        public static bool MusicMuted { get; set; }
        public static bool SoundsMuted { get; set; }

        /// <summary>
        /// Plays clip as the music, in place of the music playing.
        /// </summary>
        public static Audio PlayMusic(AudioClip clip, float volume, bool loop)
        {
            StopAllMusic();
            return Play(new Audio { clip = clip, isMusic = true, loop = loop, volume = volume });
        }

        public static Audio PlaySound(AudioClip clip, float volume, bool loop)
        {
            return Play(new Audio { clip = clip, isMusic = false, loop = loop, volume = volume });
        }

        public static void StopAllMusic()
        {
            Playing.RemoveAll(audio => audio.isMusic);
        }

        /// <summary>
        /// Stops everything, forgets what played and unmutes.
        /// </summary>
        public static void Reset()
        {
            Playing.Clear();
            Played.Clear();
            MusicMuted = false;
            SoundsMuted = false;
        }

        private static Audio Play(Audio audio)
        {
            Played.Add(audio);
            if (audio.isMusic || audio.loop)
            {
                Playing.Add(audio);
            }
            return audio;
        }
    }
}
