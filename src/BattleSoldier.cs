/*
 * Wraps one soldier sprite object and its Animator, tracking a dead flag and driving animation
 * states, visibility and a position shake. The Animator is fetched again whenever it is missing,
 * and its speed is forced to 0.85 on each use.
 */
using UnityEngine;
using Holoville.HOTween;

public class BattleSoldier 
{
	public enum Animation { idle, attack, damage, death }
	private const float animationSpeedScale = 0.85f;

	private GameObject soldierObject;
	private Animator animator;
	private bool dead = false;

	public BattleSoldier(GameObject gameObject) {
		soldierObject = gameObject;
		animator = soldierObject.GetComponent<Animator> ();
		if (animator != null) 
		{
			animator.speed = animationSpeedScale;
		}
	}

	public void SetDead(bool flag) {
		dead = flag;
		if (animator == null) 
		{
			animator = soldierObject.GetComponent<Animator> ();
		}
		if (animator != null) {
			animator.speed = animationSpeedScale;
			animator.SetBool ("dead", flag);
		}
	}

	public bool IsDead() 
	{
		return dead;
	}

	/// <summary>
	/// Only the SpriteRenderer is toggled; the object itself stays active.
	/// </summary>
	public void SetActive(bool flag)
	{
		SpriteRenderer sprite = soldierObject.GetComponent<SpriteRenderer>();
		sprite.enabled = flag;
	}

	public void Shake(float intensity)
	{	
		// Intensity is clamped to 0.2–1 and maps to a shake of 80×intensity on x and z, with the
		// last Shake argument at 0.5/intensity. For example, 0.5 gives 40 and 1, and 2 is clamped
		// to 1, giving 80 and 0.5.
		float i = Mathf.Clamp(intensity, 0.2f, 1f);
		float m = 0.5f / i;
		float p = 80f * i;
		
		HOTween.Shake(soldierObject.transform, 0.25f,
		              new TweenParms().Prop("localPosition", new Vector3(p, 0f, p), true),
		              0.1f, m);
	}
	
	/// <summary>
	/// The enum member's name is used as the Animator state name, and a zero-length CrossFade
	/// switches to that state at once.
	/// </summary>
	public void DoAnimation(Animation animation) 
	{
		DoAnimation (animation.ToString());
	}
	
	private void DoAnimation(string name) 
	{
		if (animator == null && soldierObject != null) 
		{
			animator = soldierObject.GetComponent<Animator> ();
		}
		
		if (animator != null) 
		{
			animator.speed = animationSpeedScale;
			animator.CrossFade (name, 0f);
		}
	}
}
