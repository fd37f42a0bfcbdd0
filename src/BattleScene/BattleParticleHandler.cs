/*
 * Holds inspector settings for one battle particle effect: start and end anchors relative to
 * attacker or target units or groups, optional movement and rotation, random offsets, scale,
 * delays and loop count. It has no behavior of its own.
 */
using UnityEngine;

namespace BattleScene {
public class BattleParticleHandler : MonoBehaviour {
	public enum Parent {Attacker, Target, AttackerGroup, TargetGroup, AttackerNonFieldGroup, TargetNonFieldGroup};
	
	public Parent from;
	public Parent to;

	public bool needToMove;
	public bool needToRotate;
	public float moveDuration;
	public bool randomPosition;
	public bool randomRotation;
	public Vector3 scale = new Vector3(1f, 1f, 1f);
	public Vector3 position = new Vector3(0f, 0f, 0f);
	public float damageDelay = 0.5f;
	public float destroyDelay = 1.5f;
	public int loop = 1;
     public float randomXOffset = 20f;
     public float randomZOffset = 50f;
     public float randomYRotation = 180f;
};
}
