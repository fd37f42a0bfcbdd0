/*
 * Holds an inspector-set array of enemy position transforms for a map.
 */
using UnityEngine;

public class RaidBossMapReference : MonoBehaviour
{
	[SerializeField] Transform[]	enemiesPositions = null;
}
