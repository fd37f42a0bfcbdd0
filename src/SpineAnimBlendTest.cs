/*
 * Test harness that starts the first SkeletonAnimation found under this object in a looping idle
 * on track 0. OnAttack and OnHitReact each replace that track with their named clip, played once,
 * and queue idle to loop after it.
 */
using UnityEngine;

public class SpineAnimBlendTest : MonoBehaviour
{
	private SkeletonAnimation _anim;

	[SerializeField]
	private string _attackAnimName = "Attack";

	[SerializeField]
	private string _idleAnimName = "idle";

	[SerializeField]
	private string _hitAnimName = "Hit Reaction";

	private void Start()
	{
		this._anim = base.transform.GetComponentInChildren<SkeletonAnimation>();
		if (this._anim == null)
		{
			Log.Error("ERROR: Did you forget to drag and drop a character?", new object[0]);
		}
		this._anim.state.SetAnimation(0, this._idleAnimName, true);
	}

	public void OnAttack()
	{
		this._anim.state.SetAnimation(0, this._attackAnimName, false);
		this._anim.state.AddAnimation(0, this._idleAnimName, true, 0f);
	}

	public void OnHitReact()
	{
		this._anim.state.SetAnimation(0, this._hitAnimName, false);
		this._anim.state.AddAnimation(0, this._idleAnimName, true, 0f);
	}
}
