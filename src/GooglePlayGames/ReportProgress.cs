/*
 * Callback shape for reporting progress on an id, answered through a bool callback.
 */
namespace GooglePlayGames
{
    #region AOT-FIX

	using System;

	#endregion

	internal delegate void ReportProgress(string id, double progress,
		Action<bool> callback);
}
