/*
 * Wraps a soldier GameObject, plays named animator states on it, and keeps a dead flag that is
 * also copied to the animator's "dead" boolean. The Animator is fetched on first use and cached.
 * If the object has none, the calls only update the local flag.
 */
using UnityEngine;

namespace BattleScene
{
	public class BattleSoldier
	{
	    private GameObject soldierObject;
	    private Animator animator;

	    private bool dead = false;
	    
	    public BattleSoldier(GameObject gameObject)
	    {
	        soldierObject = gameObject;
	    }
	    
	    public void DoIdleAnimation()
	    {
	        DoAnimation("idle");
	    }
	    
	    public void DoAttackAnimation()
	    {
	        DoAnimation("attack");
	    }
	    
	    public void DoDamageAnimation()
	    {
	        DoAnimation("damage");
	    }
	    
	    public void DoDeadAnimation()
	    {
	        DoAnimation("death");
	    }

		public void SetDead(bool flag)
		{
			// The flag is stored even when no Animator exists, so IsDead still reflects it.
			this.dead = flag;
			
			if(animator == null)
			{
				animator = soldierObject.GetComponent<Animator>();
			}
			
			if(animator != null)
			{
				animator.SetBool("dead", flag);
			}
		}

		public bool IsDead()
		{
			return this.dead;
		}

		public void SetActive(bool flag)
		{
			soldierObject.SetActive(flag);
		}

	    private void DoAnimation(string name)
	    {
	        if (animator == null)
	        {
	            animator = soldierObject.GetComponent<Animator>();
	        }
	
	        if (animator != null)
	        {
	            // A transition time of zero switches to the named state at once, without blending.
	            animator.CrossFade(name, 0);
	        }
	    }
	}
}
