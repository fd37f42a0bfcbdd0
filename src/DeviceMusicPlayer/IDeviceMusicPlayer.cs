namespace DeviceMusicPlayer
{
	/// <summary>
	/// The platform's music player plug-in: whether the device plays its own music over the game.
	/// </summary>
	public interface IDeviceMusicPlayer
	{
		bool IsDeviceMusicPlaying(float gameBGMVolume);
	}
}
