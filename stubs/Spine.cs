// Stands in for Spine's Unity runtime (Spine, Spine.Unity): the skeleton renderers keep the animation asked for
// on each track and draw nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string Name { get; internal set; }
        public bool Loop { get; internal set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return tracks[trackIndex] = new TrackEntry { Name = animationName, Loop = loop };
        }

        public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null; }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject { }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public AnimationState state { get; private set; } = new AnimationState();

        // Rebuilds from the data asset: no animation is playing after it.
        public void Initialize(bool overwrite)
        {
            if (overwrite)
                state = new AnimationState();
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1;
    }

    public class SkeletonGraphic : SkeletonRenderer { }
}
