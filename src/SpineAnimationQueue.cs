/*
 * Plays Spine animations one after another, by name, in an endless cycle. Start looks up each name
 * in animationQueue in the skeleton data and drops names with no match. It then runs a coroutine
 * that plays each clip on track 0 without looping and waits for its Duration. After that it moves
 * to the next index and wraps to 0 at the end.
 */
using Spine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpineAnimationQueue : MonoBehaviour
{
	public SkeletonAnimation animation;

	public string[] animationQueue;

	private List<Spine.Animation> spineAnimations = new List<Spine.Animation>();

	private int currentIndex;

	private void Start()
	{
		foreach (string name in this.animationQueue)
		{
			Spine.Animation animation = this.animation.skeletonDataAsset.GetSkeletonData(true).FindAnimation(name);
			if (animation != null)
			{
				this.spineAnimations.Add(animation);
			}
		}
		base.StartCoroutine(this.StartAnimationQueue());
	}

	public float GetAnimationQueueDuration()
	{
		float duration = 0f;
		foreach (Spine.Animation animation in this.spineAnimations)
		{
			duration += animation.Duration;
		}
		return duration;
	}

	private IEnumerator StartAnimationQueue()
	{
		while (this.spineAnimations.Count > 0)
		{
			yield return base.StartCoroutine(this.PlayAnimation(this.spineAnimations[this.currentIndex]));
			this.currentIndex++;
			// Wrapping keeps the loop going forever while any clip was found; with none, the
			// coroutine ends at once.
			if (this.currentIndex >= this.spineAnimations.Count)
			{
				this.currentIndex = 0;
			}
		}
		yield return 0;
	}

	private IEnumerator PlayAnimation(Spine.Animation spineAnimation)
	{
		if (base.name == null)
		{
			yield break;
		}
		float duration = spineAnimation.Duration;
		this.animation.loop = false;
		if (this.animation.state != null)
		{
			this.animation.state.ClearTracks();
		}
		this.animation.state.SetAnimation(0, spineAnimation, false);
		yield return new WaitForSeconds(duration);
		yield break;
	}
}
