/*
 * Error codes numbered from 0; ImpressionAlreadyVisible is set to 8, so no member has value 7 and
 * later members continue from 9.
 */
namespace ChartboostSDK
{
	public enum CBImpressionError
	{
		Internal,
		InternetUnavailable,
		TooManyConnections,
		WrongOrientation,
		FirstSessionInterstitialsDisabled,
		NetworkFailure,
		NoAdFound,
		ImpressionAlreadyVisible = 8,
		NoHostActivity,
		UserCancellation,
		InvalidLocation,
		VideoUnAvailable,
		VideoIdMissing,
		ErrorPlayingVideo,
		InvalidResponse,
		AssetsDownloadFailure,
		ErrorCreatingView,
		ErrorDisplayingView
	}
}
