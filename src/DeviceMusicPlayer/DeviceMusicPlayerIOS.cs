/*
 * Reports on iOS whether the device's own music is playing.
 */
using UnityEngine;
using System.Runtime.InteropServices;


namespace DeviceMusicPlayer
{
	public class DeviceMusicPlayerIOS : IDeviceMusicPlayer 
	{
		/// <summary>
		/// __Internal binds to native code statically linked into the iOS app binary.
		/// </summary>
		[DllImport ("__Internal")]
		private static extern bool _IsDeviceMusicPlaying();

		public DeviceMusicPlayerIOS()
		{
		}

		public bool IsDeviceMusicPlaying(float gameBGMVolume)
		{
			return _IsDeviceMusicPlaying ();
		}
	}
}
