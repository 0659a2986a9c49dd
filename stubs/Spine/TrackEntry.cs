// Stand-in for Spine.TrackEntry (spine-csharp runtime): one animation set on a track.
namespace Spine
{
    /// <summary>An animation playing on a track. Nothing is animated; the settings are kept.</summary>
    public class TrackEntry
    {
        private readonly string mAnimationName;

        /// <summary>Playback speed multiplier (the old runtime's public field).</summary>
        public float timeScale = 1f;

        internal TrackEntry(int trackIndex, string animationName, bool loop)
        {
            TrackIndex = trackIndex;
            mAnimationName = animationName;
            Loop = loop;
        }

        /// <summary>The track the entry is on.</summary>
        public int TrackIndex { get; }

        /// <summary>Whether the animation repeats.</summary>
        public bool Loop { get; }

        /// <summary>The animation's name, as the runtime prints an entry.</summary>
        public override string ToString()
        {
            return mAnimationName;
        }
    }
}
