/*
 * Scene model holding the GachaResponse that the result scene reads to build its cards.
 */
using UnityEngine;
using BridaFen.SceneTransitionManager;

namespace GachaScene
{
	public class GachaResultModel : SceneModel
	{
		public GachaResponse GachaResponse { get; set; }
	}
}
