using System.Collections.Generic;
using EazyTools.SoundManager;
using UnityEngine;

/// <summary>
/// The game's sound calls by clip name, over Eazy Sound Manager. Clips are loaded from
/// Resources/Sound and kept. Muting keeps music playing silently, so unmuting resumes it.
/// </summary>
public static class HQSound
{
    private static readonly Dictionary<string, AudioClip> mClips = new Dictionary<string, AudioClip>();

    public static void PreloadSound(string name)
    {
        GetClip(name);
    }

    public static void PreloadMusic(string name)
    {
        GetClip(name);
    }

    public static void PlaySound(string name, bool loop = false, float volume = 1f)
    {
        SoundManager.PlaySound(GetClip(name), volume, loop);
    }

    public static void PlayMusic(string name, float volume, bool loop)
    {
        SoundManager.PlayMusic(GetClip(name), volume, loop);
    }

    public static void setMusicMute(bool mute)
    {
        SoundManager.MusicMuted = mute;
    }

    public static void setSoundMute(bool mute)
    {
        SoundManager.SoundsMuted = mute;
    }

    private static AudioClip GetClip(string name)
    {
        if (!mClips.TryGetValue(name, out var clip) || !clip)
        {
            clip = Resources.Load<AudioClip>("Sound/" + name);
            mClips[name] = clip;
        }
        return clip;
    }
}
