// Stand-in for the Spine Unity runtime's global components (SkeletonDataAsset, SkeletonRenderer, SkeletonAnimation): the skeleton comes from the placeholder skeleton data, and Update advances the AnimationState by the scaled frame time.
using System.IO;
using UnityEngine;
using Spine;

public class SkeletonDataAsset : Object
{
	SkeletonData mData;

	/// <summary>
	/// The quiet argument is ignored here; in Spine it only keeps load errors out of the log.
	/// </summary>
	public SkeletonData GetSkeletonData(bool quiet)
	{
		if (mData == null) mData = SkeletonData.Parse(PlaceholderText());
		return mData;
	}

	string PlaceholderText()
	{
		return m_AssetFile != null && File.Exists(m_AssetFile) ? File.ReadAllText(m_AssetFile) : "";
	}
}

public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
	protected Skeleton mSkeleton;

	public Skeleton skeleton
	{
		get { Initialize(false); return mSkeleton; }
	}

	protected SkeletonData Data
	{
		get { return skeletonDataAsset.GetSkeletonData(false); }
	}

	public virtual void Initialize(bool overwrite)
	{
		if (mSkeleton != null && !overwrite) return;
		mSkeleton = new Skeleton(Data);
	}

	protected virtual void Awake()
	{
		Initialize(false);
	}
}

public class SkeletonAnimation : SkeletonRenderer
{
	public float timeScale = 1f;
	public bool loop;
	Spine.AnimationState mState;

	public Spine.AnimationState state
	{
		get { Initialize(false); return mState; }
	}

	public string AnimationName
	{
		get
		{
			TrackEntry entry = state.GetCurrent(0);
			return entry == null ? null : entry.Animation.Name;
		}
		set
		{
			if (value != AnimationName) state.SetAnimation(0, value, loop);
		}
	}

	public override void Initialize(bool overwrite)
	{
		if (mSkeleton != null && !overwrite) return;
		base.Initialize(overwrite);
		mState = new Spine.AnimationState(mSkeleton.Data);
	}

	protected virtual void Update()
	{
		// Only the state advances here; unlike Spine, the state is never applied to the skeleton,
		// so no animation changes a slot or attachment.
		state.Update(Time.deltaTime * timeScale);
	}
}
