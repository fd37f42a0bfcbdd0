/*
 * Holds a star color set in the inspector for other components to read.
 */
using UnityEngine;

public class PvpRankStarColor : MonoBehaviour
{
	public Color StarColor;
}
