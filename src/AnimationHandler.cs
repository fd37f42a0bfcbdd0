using UnityEngine;

/// <summary>
/// Sits on an effect prefab: where the effect is placed under its parent node, at what scale, and
/// how long its Spine animations last.
/// </summary>
public class AnimationHandler : MonoBehaviour
{
	public Vector3 position = Vector3.zero;
	public Vector3 scale = Vector3.one;

	/// <summary>
	/// The duration in seconds of the named animation of the Spine skeleton under this object; 0
	/// when there is no skeleton or no animation of that name.
	/// </summary>
	public float GetAnimationDuration(string animationName)
	{
		SkeletonAnimation skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
		if (skeletonAnimation == null || skeletonAnimation.skeletonDataAsset == null)
		{
			return 0f;
		}
		Spine.Animation animation = skeletonAnimation.skeletonDataAsset.GetSkeletonData(true).FindAnimation(animationName);
		return animation == null ? 0f : animation.Duration;
	}
}
