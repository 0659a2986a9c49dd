// Stand-in for Spine.AnimationState (spine-csharp runtime): the animations set per track.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>Records the animation set on each track; nothing is played and no Spine events fire.</summary>
    public class AnimationState
    {
        private const string EmptyAnimationName = "<empty>";
        private readonly Dictionary<int, TrackEntry> mTracks = new Dictionary<int, TrackEntry>();

        /// <summary>Sets the animation of a track, replacing the current one.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(trackIndex, animationName, loop);
            mTracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>Sets the empty animation on a track (mixing out the current one).</summary>
        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            return SetAnimation(trackIndex, EmptyAnimationName, false);
        }

        /// <summary>Removes the animation of a track.</summary>
        public void ClearTrack(int trackIndex)
        {
            mTracks.Remove(trackIndex);
        }
    }
}
