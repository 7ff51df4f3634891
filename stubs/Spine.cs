// Stand-in for the Spine runtime (Spine, SkeletonAnimation, BoneFollower): keeps the animation
// each track plays and the skeleton's flip. Not Spine's code: nothing is animated or drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Event { }

	public class Bone { }

	public class Skeleton
	{
		public bool flipX;
	}

	public class TrackEntry
	{
		public string animation;
		public bool loop;
		public float delay;
	}

	public class AnimationState
	{
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return tracks[trackIndex] = new TrackEntry { animation = animationName, loop = loop };
		}

		/// <summary>Queued after the current entry; the stand-in starts it at once.</summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			return tracks[trackIndex] = new TrackEntry { animation = animationName, loop = loop, delay = delay };
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry entry;
			return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
		}

		public void ClearTracks() { tracks.Clear(); }
	}
}

public class SkeletonAnimation : MonoBehaviour
{
	public Spine.AnimationState state = new Spine.AnimationState();
	public Spine.Skeleton skeleton = new Spine.Skeleton();
	public bool loop;

	public void Reset()
	{
		state.ClearTracks();
		skeleton = new Spine.Skeleton();
	}
}

/// <summary>Follows the bone named boneName; the bone is looked up again once cleared.</summary>
public class BoneFollower : MonoBehaviour
{
	public Spine.Bone bone;
	public string boneName;

	void Update()
	{
		if (bone == null && !string.IsNullOrEmpty(boneName)) bone = new Spine.Bone();
	}
}
