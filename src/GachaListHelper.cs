/*
 * Coroutine helpers that move the UI into a gacha screen. The Gacha overload shows a loading
 * popup, preloads the primary offer's layout prefab, pushes the gacha scene and then calls the
 * success or error callback. The id-based and featured overloads first fetch the available gachas
 * from /gacha. They push the gacha list as a history entry and start the Gacha overload on the
 * work queue, or fall back to the list or the error callback.
 */
using BridaFen.Supernova.Client;
using BridaFen.UIStack;
using System;
using System.Collections.Generic;
using System.Collections;
using ThriftMasterData;
using BridaFen.EZBundles;
using UnityEngine;
using BridaFen.SceneTransitionManager;

public class GachaListHelper {
	/// <summary>
	/// Transitions to gacha.
	/// </summary>
	public static IEnumerator TransitionToGacha(Gacha gacha, StackBehaviour stackBehavior, Action onSuccess = null, Action onError = null) {
		// The popup id is passed to Hide at the end, which runs on both the success and the error
		// branch.
		var id = LoadingPopupManager.Show(2f, false);

		var primaryOffer = gacha.GetPrimaryOffer();

		// The transition needs a primary offer, and a featured gacha also needs the tutorial's
		// gacha list step to be complete; otherwise onError runs.
		if(primaryOffer != null && (!gacha.Featured || TutorialController.IsGachaListStepComplete)) {
			// Assume success.
			GachaOfferDetail offerDetail = null;
			// When no detail entry exists, offerDetail stays null, so no prefab is preloaded and
			// the scene model receives a null detail.
			bool exist = ModelManager.Instance.Get<MasterData>().GachaOfferDetail.TryGetValue(primaryOffer.Id, out offerDetail);
			if (offerDetail != null)
			{
				string prefabPath = AssetPath.GetGachaLayoutPrefabPath(offerDetail.LayoutPrefabFilePath);
				List<string> paths = new List<string>();
				paths.Add(prefabPath);
				// Runs on the bundle manager's coroutine host and waits until the layout prefab is
				// cached before the scene is pushed.
				yield return EZBundleManager.Instance.StartCoroutine(EZBundleManager.Instance.LoadToCache(paths));
			}
			UIViewStack.Instance.Push (new UISceneController (Scene.GachaScene, new GachaSceneModel (gacha, offerDetail)), stackBehavior);
			if(onSuccess != null) {
				onSuccess();
			}
		}
		else {
			// Assume error.
			if(onError != null) {
				onError ();
			}
		}
		LoadingPopupManager.Hide (id);
	}

	/// <summary>
	/// Transitions to gacha by Id
	/// </summary>
	public static IEnumerator TransitionToGacha(int gachaId, StackBehaviour stackBehavior, Action onError = null) {
		// Ids of zero or below skip the request and go straight to onError.
		if(gachaId > 0 ) {

			yield return WorkQueue.Instance.StartCoroutine (
				BBRequest.Get<SupernovaResponseData<GachaResponse>>("/gacha", (response) => {
				if(response.Success && response.Result.AvailableGachas != null && response.Result.AvailableGachas.Count > 0) {

					bool flag = false;
					foreach(Gacha gacha in response.Result.AvailableGachas.Values) {
						if(gacha.Id == gachaId) {
							flag = true;
							// The list scene is pushed as history first, so the gacha scene opened
							// next sits on top of it.
							UIViewStack.Instance.Push (new UISceneController (Scene.GachaListScene), StackBehaviour.History);
							// Started rather than awaited, so this request callback returns while
							// the transition still runs; an empty success callback is passed.
							WorkQueue.Instance.StartCoroutine (TransitionToGacha (gacha, stackBehavior, ()=>{}, onError));
						}
					}

					// onError runs when no available gacha has the requested id.
					if(!flag && onError != null) {
						onError.Invoke();
					}
				}
				else if (onError != null) {
					onError.Invoke ();
				}
			}));
		}
		else if (onError != null) {
			onError.Invoke ();
		}
	}

	/// <summary>
	/// Gets the gacha list and transitions to the featured gacha.
	/// </summary>
	public static IEnumerator TransitionToFeaturedGacha(Action onError = null) {
		yield return WorkQueue.Instance.StartCoroutine (
			BBRequest.Get<SupernovaResponseData<GachaResponse>>("/gacha", (response) => {
			if(response.Success && response.Result.AvailableGachas != null && response.Result.AvailableGachas.Count > 0) {
				// Until the tutorial's gacha list step is complete, the list is always shown,
				// replacing the current view.
				if(!TutorialController.IsGachaListStepComplete) {
					UIViewStack.Instance.Push (new UISceneController (Scene.GachaListScene, new GachaListModel(response.Result)), StackBehaviour.Replace);
				}
				else {
					bool flag = false;

					bool flag2 = false;
					// A value that parses to 1 turns on jumping straight to the featured gacha; a
					// missing or empty value, or any other number, leaves this off.
					string featureGahaFlag = KeyValue.GetValue("feature_gacha_direct");
					
					if(!string.IsNullOrEmpty(featureGahaFlag)) {
						flag2 = int.Parse(featureGahaFlag) == 1 ?  true : false;
					}
					
					if(flag2) {
						// The first featured gacha in the dictionary's enumeration order is
						// opened, and the loop stops there.
						foreach(Gacha gacha in response.Result.AvailableGachas.Values)
						{
							if(gacha.Featured) 
							{
								flag = true;
								UIViewStack.Instance.Push (new UISceneController (Scene.GachaListScene), StackBehaviour.History);
								WorkQueue.Instance.StartCoroutine (TransitionToGacha (gacha, StackBehaviour.Replace, ()=>{}, onError));
								break;
							}
						}
					}

					// The plain list is shown when direct opening is off or when no gacha is
					// featured.
					if(!flag) {
						UIViewStack.Instance.Push(new UISceneController(Scene.GachaListScene, new GachaListModel(response.Result)), StackBehaviour.Replace);
					}
				}
			}
			else if (onError != null) {
				onError.Invoke ();
			}
		}));
	}
}
