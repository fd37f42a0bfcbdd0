using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loading overlay that requests and scene changes share: each Show hands out a handle, and
/// the overlay stays up until every handle has been given back to Hide.
/// </summary>
public class LoadingPopupManager : Singleton<LoadingPopupManager>
{
	private readonly List<LoadingViewModel> shown = new List<LoadingViewModel>();

	public static object Show(float delay = 0f, LoadingViewModel.HintType hintType = LoadingViewModel.HintType.None, bool showBg = true)
	{
		var handle = new LoadingViewModel { Delay = delay, Hint = hintType, ShowBackground = showBg };
		Instance.shown.Add(handle);
		return handle;
	}

	public static object Show(float delay, bool showHint)
	{
		return Show(delay, showHint ? LoadingViewModel.HintType.Normal : LoadingViewModel.HintType.None);
	}

	/// <summary>
	/// The stage map's form; the musical keys are the overlay's animation, which has no state here.
	/// </summary>
	public static object Show(float startDelay, LoadingViewModel.HintType showHint, bool showMusicalKeys, bool showBg = true)
	{
		return Show(startDelay, showHint, showBg);
	}

	public static void Hide(object loadingVM)
	{
		if (!Instance.shown.Remove(loadingVM as LoadingViewModel))
		{
			Log.Warning("Invalid loading popup!!");
		}
	}

	public static bool IsLoading
	{
		get { return Instance.shown.Count > 0; }
	}
}
