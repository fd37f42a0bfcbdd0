using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using BridaFen.Supernova.Client;
using BridaFen.MVP;
using BridaFen.Common;

/// <summary>
/// A custom wrapper for SupernovaRequest. 
/// </summary>
public partial class BBRequest : Singleton<BBRequest>
{
	#region variables

	/// <summary>Timer interval in seconds for polling requests.</summary>
	public const float PollInterval = 0.1f;
	
	public const float DefaultNetworkLoadingDelay = 1f;

	/// <summary>The loading popup identifier.</summary>
	private System.Object loadingPopupId;

	/// <summary>
	/// Number of successive session expiration responses during the current network loading session.
	/// </summary>
	private int sessionExpiredCount;

	/// <summary>The request queue.</summary>
	private Queue<Action> requestQueue = new Queue<Action>(3);

	/// <summary>Indicates whether the instance is in the middle of a request.</summary>
	private bool isRequesting;

	/// <summary>Indicates whether a request is about to restart the application.</summary>
	private bool isRestartingApp;

	#endregion

	#region initialization
	/// <summary>
	/// Initializes a new instance of the <see cref="BBRequest"/> class.
	/// </summary>
	public BBRequest() : base()
	{
		// The client is set up once, when the singleton is built, with the environment URL, client
		// version and server certificates.
		SupernovaRequest.Initialize(AppConfig.GetEnvUrl(), AppConfig.clientVersion, AppConfig.RemoteServerCertificates);
		SupernovaRequest.AddAuthHeader = headers =>
		{
			// SELLEVAN access token will be automatically set as http request header with following key  
			headers.Add("sellevan-token", SELLEVAN.LCDSDK.GetAccessToken());
		};
		// Any OK response resets the session-expired count, so one token refresh is allowed again
		// after each success.
		SupernovaRequest.OnResponseReceived += (response) =>
		{
			// If auth response succeeded, reset the refresh count.
			if (response.StatusCode == System.Net.HttpStatusCode.OK)
			{
				sessionExpiredCount = 0;
			}
		};
		
		SupernovaRequest.DefaultErrorHandler = (error, retry) => {
			// Whether a loading popup was up is captured before hiding it, so a retry restores it
			// only if it was showing.
			var showOnRetry = (loadingPopupId != null);
			HideLoading();

			Log.Warning("BBRequest DefaultErrorHandler. Error: {0}", error.ToString());
			
			// Status 0 means no HTTP response arrived; the popup's retry button resends the same
			// request.
			if (error.StatusCode == (HttpStatusCode)0)
			{
				// Connection error.
				StandardPopupDataModel data = StandardPopupDataModel.ConnectionError(
				delegate() 
				{
					if (showOnRetry) {
						ShowLoading(0f);
					}
					retry();
				});
				
				// While a scene is loading, the popup waits for it instead of being pushed on top
				// at once.
				StackBehaviour behaviour = Singleton<MVPStack>.Instance.IsLoading ? StackBehaviour.WaitCurrentScene : StackBehaviour.None;
				Singleton<MVPStack>.Instance.Push(new Popup(data, data.scene), behaviour);
			}
			else if (error.StatusCode == HttpStatusCode.ServiceUnavailable)
			{
				StandardPopupDataModel data = StandardPopupDataModel.Maintenance(error.Message);
				Singleton<MVPStack>.Instance.Push(new Popup(data, data.scene));	
			}
			else if (error.StatusCode == HttpStatusCode.Unauthorized)
			{
				// Error code 1001001 ends the session at once with no refresh attempt and leaves
				// the expired count unchanged.
				if (error.ErrorCode == 1001001)
				{
					StandardPopupDataModel data = StandardPopupDataModel.SessionExpire();
					Singleton<MVPStack>.Instance.Push(new Popup(data, data.scene));
					return;
				}
				else if (sessionExpiredCount == 0)
				{
					// Session is out of date. Clear the current superbb session(access token) and renew it.
					if (showOnRetry) {
						ShowLoading(0f);
					}
					StartCoroutine(SELLEVANController.Instance.RefreshToken(delegate() {
						// Retry original request since we reset the auth session.
						retry();
					}));
				}
				else // sessionExpiredCount > 0
				{
					StandardPopupDataModel data = StandardPopupDataModel.SessionExpire();
					Singleton<MVPStack>.Instance.Push(new Popup(data, data.scene));					
				}
				sessionExpiredCount++;
			}
			else if (error.StatusCode == Const.HttpStatusCode.PRECONDITION_FAILED)
			{
				// The store URL handed to the update popup comes from the Android field.
				var url = error.AndroidAppstoreUrl;
				
				StandardPopupDataModel data = StandardPopupDataModel.BinaryUpdateRequired(url);
				Singleton<MVPStack>.Instance.Push(new Popup(data, data.scene));
			}
			else if (error.StatusCode == Const.HttpStatusCode.ACCEPTED)
			{
				// An Accepted status is treated as not finished yet and the request is resent
				// straight away.
				if (showOnRetry) {
					ShowLoading(0f);
				}
				retry();
			}
			else if (error.StatusCode == Const.HttpStatusCode.CONFLICT && error.DataVersion != (SuperNovaModelManager.Instance as BB2SupernovaModelHandler).MasterDataVersion)
			{
				Log.Warning("Datamodel version changed to " + error.DataVersion);
				if (showOnRetry) {
					ShowLoading(0f);
				}
				// The new data model is downloaded first and the version is updated on both the
				// model manager and the request client before retrying, so the retry carries the
				// new version.
				StartCoroutine(Singleton<StartupManager>.Instance.DownloadDataModel(error.DataVersion, () => {
					var dataModelVersion = error.DataVersion;
					(SuperNovaModelManager.Instance as BB2SupernovaModelHandler).MasterDataVersion = dataModelVersion;
					SupernovaRequest.MasterDataVersion = dataModelVersion;
					retry();
				}));
			}
			else
			{
				Log.Error("ForceRestart Popup shown for status code " + error.StatusCode);

				StandardPopupDataModel data = StandardPopupDataModel.ForceRestart();
				// Queued scene pushes are cancelled so that nothing appears over the restart
				// popup.
				Singleton<MVPStack>.Instance.CancelQueue();
				Singleton<MVPStack>.Instance.Push(new Popup(data, data.scene));
			}
			
		};

	}
	#endregion

	#region public methods

	/// <summary>
	/// While a request is sent and its response is not yet received, returns true.
	/// Otherwise, returns false.
	/// </summary>
	/// <returns></returns>
	public bool IsRequesting()
	{
		return isRequesting;
	}

	/// <summary>
	/// Shows the loading.
	/// </summary>
	private void ShowLoading(float delay = BBRequest.DefaultNetworkLoadingDelay)
	{
		// Only one loading popup is tracked at a time; a second call while one is shown does
		// nothing.
		if (loadingPopupId == null)
		{
			loadingPopupId = LoadingPopupManager.Show(delay);
		}
	}

	/// <summary>
	/// Hides the loading.
	/// </summary>
	private void HideLoading()
	{
		if (loadingPopupId != null)
		{
			LoadingPopupManager.Hide(loadingPopupId);
			loadingPopupId = null;
		}
	}

	/// <summary>
	/// BlockingIs the request.
	/// </summary>
	/// <param name="sendRequest">Send request.</param>
	/// <param name="onCompleteOriginal">On complete original.</param>
	/// <param name="showLoading">If set to <c>true</c> show loading.</param>
	private void BlockingRequest<T>(Action<Action<T>> sendRequest, string path, Action<T> completeRequest, bool showLoading = true, float loadingDelay = BBRequest.DefaultNetworkLoadingDelay) where T : class
	{
		// Only one request is in flight; later ones are queued and re-enter this method when the
		// current one completes.
		if (this.isRequesting == true)
		{
			this.requestQueue.Enqueue(delegate ()
			{
				BlockingRequest<T>(sendRequest, path, completeRequest, showLoading, loadingDelay);
			});
			return;
		}

		isRequesting = true;

		T successResponse = null;
		if (showLoading)
			ShowLoading(loadingDelay);
		// Asset bundles are cleaned up before each request is sent.
		Singleton<AssetBundleManager>.Instance.Cleanup();

		TimerAnalytics timerAnalytics = new TimerAnalytics();
		string uniqueKey = timerAnalytics.StartTimerAnalytics(path);
		Action<T> onComplete = (response) =>
		{
			successResponse = response;
			// If a restart was flagged during this request, the response is dropped, the loading
			// popup and queue are left alone, and the flag is cleared.
			if (this.isRestartingApp == true)
			{
				// このリクエスト  が完了する前に、ForceRestartが呼ばれた場合は、何もしない
				isRestartingApp = false;
				this.isRequesting = false;
			}
			else
			{
				HideLoading();
				Dictionary<string, object> timerResult = timerAnalytics.StopTimerAnalytics(uniqueKey);
				Reporting.ReportNetworkCallTime(path, timerResult);
				// A null response skips the caller's callback, but the queue still advances.
				if (successResponse != null && completeRequest != null)
				{
					completeRequest(successResponse);
				}
				// The busy flag is cleared before dequeuing, so the next request starts at once
				// instead of going back into the queue.
				this.isRequesting = false;
				
				if (this.requestQueue.Count > 0)
				{
					// Only one queued request is started here; the rest follow one by one as each
					// completes.
					this.requestQueue.Dequeue()();
				}				
			}
		};
		sendRequest(onComplete);

	}

	/// <summary>
	/// Get the specified path, onCompleteOriginal and showLoading.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="onCompleteOriginal">On complete original.</param>
	/// <param name="showLoading">If set to <c>true</c> show loading.</param>
	public void Get<T>(string path, Action<T> onCompleteOriginal, bool showLoading = true) where T : class
	{
		BlockingRequest<T>((Action<T> onComplete) =>
		{
			SupernovaRequest.Get(path, onComplete);
		}, path, onCompleteOriginal, showLoading);

	}

	/// <summary>
	/// Post the specified path, postData, onCompleteOriginal and showLoading.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="postData">Post data.</param>
	/// <param name="onCompleteOriginal">On complete original.</param>
	/// <param name="showLoading">If set to <c>true</c> show loading.</param>
	public void Post<T>(string path, object postData, Action<T> onCompleteOriginal, bool showLoading = true, float loadingDelay = BBRequest.DefaultNetworkLoadingDelay) where T : class
	{
		BlockingRequest<T>((Action<T> onComplete) =>
		{
			SupernovaRequest.Post(path, postData, onComplete);
		}, path, onCompleteOriginal, showLoading, loadingDelay);
	}

	/// <summary>
	/// Put the specified path, postData, onCompleteOriginal and showLoading.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="postData">Post data.</param>
	/// <param name="onCompleteOriginal">On complete original.</param>
	public void Put<T>(string path, object postData, Action<T> onCompleteOriginal) where T : class
	{
		BlockingRequest<T>((Action<T> onComplete) =>
		{
			SupernovaRequest.Put(path, postData, onComplete);
		}, path, onCompleteOriginal, true);
	}

	/// <summary>
	/// Delete the specified path, onCompleteOriginal and showLoading.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="onCompleteOriginal">On complete original.</param>
	public void Delete<T>(string path, Action<T> onCompleteOriginal) where T : class
	{
		BlockingRequest<T>((Action<T> onComplete) =>
		{
			SupernovaRequest.Delete(path, onComplete);
		}, path, onCompleteOriginal, true);
	}
	
	public void AbortAll()
	{
		// Stopping coroutines and clearing the busy flag leaves queued requests, the loading popup
		// and the pending completion untouched.
		Singleton<BBRequest>.Instance.StopAllCoroutines();
		this.isRequesting = false;
	}
	#endregion
}
