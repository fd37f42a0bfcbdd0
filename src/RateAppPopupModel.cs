/*
 * Targets the rate-app popup scene and holds the close callback.
 */
using System;
using BridaFen.MVP;
using ThriftMasterData;

public class RateAppPopupModel : PopupModel
{
	public Action onClose;

	public RateAppPopupModel(Action onCloseCB)
	{
		scene = SceneName.RateAppPopupScene;
		onClose = onCloseCB;
	}
}
