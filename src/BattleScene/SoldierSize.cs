/*
 * Component tagging a battle object with a small, medium or large soldier size.
 */
using UnityEngine;

namespace BattleScene
{
	public class SoldierSize : MonoBehaviour
	{
	public enum Size{small, medium, large};
	public Size	size;
	}
}
