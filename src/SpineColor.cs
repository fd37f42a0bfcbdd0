using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tints a character's Spine skeletons: Update applies color (alpha included) to every skeleton
/// in the list.
/// </summary>
public class SpineColor : MonoBehaviour
{
	public Color color = Color.white;

	private readonly List<SkeletonAnimation> skeletons = new List<SkeletonAnimation>();

	public void ClearSkeletonsList()
	{
		skeletons.Clear();
	}

	public void AddSkeleton(SkeletonAnimation skeletonAnimation)
	{
		if (skeletonAnimation != null && !skeletons.Contains(skeletonAnimation))
		{
			skeletons.Add(skeletonAnimation);
		}
	}

	/// <summary>
	/// Makes skeletonAnimation the only skeleton tinted.
	/// </summary>
	public void SetSkeleton(SkeletonAnimation skeletonAnimation)
	{
		ClearSkeletonsList();
		AddSkeleton(skeletonAnimation);
	}

	public void Update()
	{
		foreach (SkeletonAnimation skeletonAnimation in skeletons)
		{
			if (skeletonAnimation == null)
			{
				continue;
			}
			Spine.Skeleton skeleton = skeletonAnimation.skeleton;
			skeleton.R = color.r;
			skeleton.G = color.g;
			skeleton.B = color.b;
			skeleton.A = color.a;
		}
	}
}
