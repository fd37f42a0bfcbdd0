/*
 * Abstract base for single-input popups. Subclasses supply the texts, validation, content type and
 * submission. A SubmitInput implementation reports its result through onResponseReceived, which
 * the controller sets with SetResponseHandler.
 */
using UnityEngine;
using BridaFen.MVP;
using System;
using ThriftMasterData;
using BridaFen.Common;

public abstract class SimpleInputPopupModel : PopupModel {

	public string RequirementText { get; protected set; }
	public string DefaultTetxt { get; protected set; }
	public string TitleText { get; protected set; }
	/// <summary>
	/// Unity's InputField treats a limit of 0 as no limit.
	/// </summary>
	public virtual int CharacterLimit { get { return 0; } }

	protected Action<bool, string> onResponseReceived;
	/// <summary>
	/// The back button stays disabled unless a subclass allows it.
	/// </summary>
	public virtual bool IsBackButtonAllowed { get { return false; } }

	public abstract bool ValidateInput(string inputString);

	public abstract void SubmitInput(string input);

	public abstract UnityEngine.UI.InputField.ContentType InputContentType();

	public void SetResponseHandler(Action<bool, string> handleResponse) {
		onResponseReceived = handleResponse;
	}

	public SimpleInputPopupModel() {
		this.scene = SceneName.SimpleInputPopupScene;
	}
}
