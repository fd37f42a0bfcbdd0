using UnityEngine;

namespace Core
{
	/// <summary>
	/// A sound effect placed under an animation: PlaySE plays it through the SoundManager, after
	/// the delay set on the object.
	/// </summary>
	public class SoundEffectHandler : MonoBehaviour
	{
		[SerializeField]
		SoundManager.SoundEffect soundEffect;

		[SerializeField]
		float delay;

		public void PlaySE()
		{
			SoundManager.Instance.PlaySoundEffect(soundEffect, delay);
		}
	}
}
