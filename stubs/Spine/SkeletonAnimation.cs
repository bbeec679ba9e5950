// Stand-in for spine-unity's components (SkeletonRenderer, SkeletonAnimation, SkeletonExtensions,
// the SpineSlot attribute), in the global namespace where the project's callers see them with or
// without `using Spine;` / `using Spine.Unity;`. Nothing is drawn; animations run on game time.
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
	Spine.Skeleton mSkeleton;

	public Spine.Skeleton skeleton
	{
		get
		{
			if (mSkeleton == null) mSkeleton = new Spine.Skeleton();
			return mSkeleton;
		}
	}
}

public class SkeletonAnimation : SkeletonRenderer
{
	public bool loop;
	public float timeScale = 1f;
	[SerializeField] string _animationName;
	Spine.AnimationState mState;

	public Spine.AnimationState state
	{
		get
		{
			if (mState == null)
			{
				mState = new Spine.AnimationState();
				if (!string.IsNullOrEmpty(_animationName)) mState.SetAnimation(0, _animationName, loop);
			}
			return mState;
		}
	}

	/// <summary>The animation on track 0; setting a new name starts it (with `loop`).</summary>
	public string AnimationName
	{
		get { return mState == null ? _animationName : Spine.AnimationState.NameOf(mState.GetCurrent(0)); }
		set
		{
			if (value == _animationName) return;
			_animationName = value;
			if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
			else state.SetAnimation(0, value, loop);
		}
	}

	void Update() { state.Update(Time.deltaTime * timeScale); }
}

public static class SkeletonExtensions
{
	/// <summary>Puts a sprite into the named slot (the slot is made when the skeleton has none).</summary>
	public static void AttachUnitySprite(this Spine.Skeleton skeleton, string slotName, Sprite sprite, string shaderName)
	{
		skeleton.AddSlot(slotName).Attachment = sprite;
	}

	public static void SetColor(this Spine.Skeleton skeleton, Color color)
	{
		skeleton.r = color.r;
		skeleton.g = color.g;
		skeleton.b = color.b;
		skeleton.a = color.a;
	}
}

/// <summary>Marks a string field as a slot name.</summary>
public class SpineSlot : Spine.Unity.SpineAttributeBase
{
}
