// Stand-in for Eazy Sound Manager (EazyTools.SoundManager): one sound or music being played.
using UnityEngine;

namespace EazyTools.SoundManager
{
    /// <summary>
    /// A clip handed to the device, with how it was asked to play.
    /// </summary>
    public class Audio
    {
        public AudioClip clip;
        public bool isMusic;
        public bool loop;
        public float volume;

        /// <summary>
        /// False while its kind (music or sounds) is muted.
        /// </summary>
        public bool Audible
        {
            get { return !(isMusic ? SoundManager.MusicMuted : SoundManager.SoundsMuted); }
        }
    }
}
