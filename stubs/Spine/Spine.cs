// Stand-in for the Spine runtime (namespace Spine): a skeleton without skeleton data. It knows only
// the slots the game attached art to and no bones; an animation lasts one second (its length is
// unknown without data), a looping one never completes.
using System.Collections.Generic;

namespace Spine
{
	public class Bone
	{
		public float worldX;
		public float worldY;
		public float WorldRotation { get; set; }
	}

	public class Slot
	{
		public Slot(string name) { Name = name; }
		public string Name { get; private set; }
		public object Attachment { get; set; }
	}

	public class Skeleton
	{
		readonly Dictionary<string, Slot> mSlots = new Dictionary<string, Slot>();
		public float r = 1f, g = 1f, b = 1f, a = 1f;

		public Slot FindSlot(string slotName)
		{
			Slot slot;
			return mSlots.TryGetValue(slotName, out slot) ? slot : null;
		}

		/// <summary>No skeleton data, so no bones.</summary>
		public Bone FindBone(string boneName) { return null; }

		internal Slot AddSlot(string slotName)
		{
			Slot slot = FindSlot(slotName);
			if (slot == null) mSlots[slotName] = slot = new Slot(slotName);
			return slot;
		}
	}

	public class TrackEntry
	{
		internal string name;
		internal bool completed;
		public bool Loop { get; set; }
		public float Time { get; set; }
		public float EndTime { get; set; }
	}

	public class AnimationState
	{
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		/// <summary>Raised once when a non-looping animation reaches its end.</summary>
		public event CompleteDelegate Complete;

		readonly List<TrackEntry> mTracks = new List<TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			while (mTracks.Count <= trackIndex) mTracks.Add(null);
			TrackEntry entry = new TrackEntry { name = animationName, Loop = loop, EndTime = 1f };
			mTracks[trackIndex] = entry;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex) { return trackIndex < mTracks.Count ? mTracks[trackIndex] : null; }

		public void ClearTrack(int trackIndex) { if (trackIndex < mTracks.Count) mTracks[trackIndex] = null; }

		public void Update(float delta)
		{
			for (int i = 0; i < mTracks.Count; i++)
			{
				TrackEntry entry = mTracks[i];
				if (entry == null) continue;
				entry.Time += delta;
				if (entry.Loop || entry.completed || entry.Time < entry.EndTime) continue;
				entry.completed = true;
				if (Complete != null) Complete(this, i, 1);
			}
		}

		internal static string NameOf(TrackEntry entry) { return entry == null ? null : entry.name; }
	}
}

namespace Spine.Unity
{
	/// <summary>Base of the spine-unity field attributes (spine-unity 3.x keeps its Unity side in this
	/// namespace; the components stay global, as the 2.x callers use them without a using).</summary>
	public abstract class SpineAttributeBase : System.Attribute
	{
	}
}
