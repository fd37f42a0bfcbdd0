/*
 * Shows a loading popup only after a delay and removes it once every Load has been matched by an
 * Unload. The first Load stores the model and starts UpdateCoroutine, which counts timeRemaining
 * down frame by frame, activates contents and then runs ShowContents to fade the widgets, sprites
 * and overlay in and pick a hint. A later Load is merged through UpdateModel. Before the popup
 * appears, that only shortens the countdown. After it appears, it can turn a hint on. When
 * refCount falls to zero, UnloadCoroutine stops particle emission, fades out if the overlay is
 * visible and destroys the game object.
 */
using BridaFen.Supernova.Client;
using BridaFen.UIStack;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

namespace BridaFen.SceneTransitionManager
{
	public class LoadingPopupController : ModelReceiver
	{
		public class LoadingPopupModel
		{
			public float Delay;
			public bool ShowHint;

			public LoadingPopupModel()
			{
				Delay = 0.0f;
				ShowHint = false;
			}

			public LoadingPopupModel(float delay, bool showHint)
			{
				Delay = delay;
				ShowHint = showHint;
			}

			/// <summary>
			/// Merges another request: once any request asks for a hint it stays on, and the
			/// shorter delay wins. For example, Delay 2 merged with (0.5, false) gives Delay 0.5
			/// with ShowHint unchanged.
			/// </summary>
			public void UpdateModel(float delay, bool showHint)
			{
				if (showHint)
				{
					ShowHint = true;
				}
				Delay = Mathf.Min(Delay, delay);
			}
		}

		public UILabel Hint;
		public GameObject spinner;
		public UISprite overlay;
		public GameObject contents;

		const float FadeInTime = 0.5f;
		const float FadeOutTime = 0.25f;

		/// <summary>
		/// Counted down by UpdateCoroutine; the contents appear once it drops below zero.
		/// </summary>
		float timeRemaining;
		bool isSceneShown;
		LoadingPopupModel sceneModel;

		/// <summary>
		/// Number of Load calls not yet matched by Unload; the popup is removed when it returns to
		/// zero.
		/// </summary>
		int refCount;
        /// <summary>
        /// The is waiting, false when controller doesn't have an active coroutine running.
        /// </summary>
        bool isWaiting;

		/// <summary>
		/// Only an exact LoadingPopupModel is accepted; subclasses are rejected.
		/// </summary>
		public override bool CanCreateReceiver(object model)
		{
			return model.GetType() == typeof(LoadingPopupModel);
		}

		public override void Load(object model)
		{
			LoadingPopupModel loadingModel = model as LoadingPopupModel;
			if (loadingModel == null)
			{
				throw new System.ArgumentException("Expected LoadingPopupModel");
			}

			// The first Load starts the countdown and keeps the hint hidden until the contents are
			// shown; later Loads are merged instead.
			if (sceneModel == null)
			{
				sceneModel = loadingModel;
				timeRemaining = sceneModel.Delay;
				Hint.enabled = false;
			}
			else
			{
				UpdateModel(loadingModel);
			}

			refCount++;
			Trace.TraceInformation("LoadingPopupController.Load refCount is " + refCount);
			// Prevents a second countdown while one is running; isWaiting is cleared only after
			// the fade-in finishes.
			if(!isWaiting)
				StartCoroutine(UpdateCoroutine ());
		}

		public override void Unload()
		{
			refCount--;
			Trace.TraceInformation("LoadingPopupController.Unload refCount is " + refCount);
			// Extra Unloads are clamped so the next Load counts from one; the clamped case still
			// reaches Hide below.
			if (refCount < 0)
			{
				Trace.TraceWarning("LoadingPopupController.Unload called more than Load!");
				refCount = 0;
			}

			if (refCount == 0)
			{
				Hide();
			}
		}

		//we don't want to destroy the entire scene as this component is attached to
		//a persistent, singleton loadingscene/popup in the viewstack, we just want to hide the contents
		void Hide()
		{
			if (gameObject != null)
				StartCoroutine(UnloadCoroutine());
		}

		IEnumerator ShowContents()
		{
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
			SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();

			yield return StartCoroutine(Fade(widgets, sprites, FadeInTime, 
				(progress) => progress
			));

			// The hint is chosen only after the fade, so while Hint is disabled the fade does not
			// touch its alpha.
			ShowHint();
		}

        IEnumerator UnloadCoroutine()
        {
            var particleSystems = GetComponentsInChildren<ParticleSystem>();
            foreach (var s in particleSystems)
            {
                // Stops new particles from spawning while the popup fades out and is destroyed.
                s.enableEmission = false;
            }

            UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
            SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();

            //If overlay alpha is zero, then we are currently not displaying it
            //so we can immediately destroy the object. To get an animated unload,
            //if we know there is an active animation (overlay alpha > 0), we show the
            //contents and start the unload routine. This accomodates loadings that are
            //triggered by multiple calls / views
            if (overlay.alpha > 0) 
            {
                yield return StartCoroutine(Fade(widgets, sprites, FadeOutTime, 
                                                 (progress) => 1 - progress
                                                          ));
            }

            // Runs whether or not a fade happened.
            Destroy(gameObject);
            yield return 0;
        }

		IEnumerator Fade(UIWidget[] widgets, SpriteRenderer[] sprites, float time, Func<float, float> getAlpha)
		{
			overlay.gameObject.SetActive(true);
			float start = Time.time;
			while (true)
			{
				// Progress grows linearly with time and is clamped to 1, so the last frame sets
				// the exact end alpha and ends the loop. With FadeInTime 0.5 and 0.25 s elapsed,
				// progress is 0.5, widgets get alpha 0.5 and the overlay gets 0.1.
				float progress = (Time.time - start) / time;
				if (progress > 1f)
					progress = 1f;
				float alpha = getAlpha(progress);

				for (int i = 0; i < widgets.Length; i++)
					widgets[i].alpha = alpha;
				for (int i = 0; i < sprites.Length; i++)
				{
					Color color = sprites[i].material.color;
					color.a = alpha;
					sprites[i].material.color = color;
				}
				Color overlayColor = overlay.color;
				// The overlay peaks at 0.2 alpha, so it only dims what lies beneath.
				overlayColor.a = alpha * 0.2f;
				overlay.color = overlayColor;
				if (Hint.enabled)
					Hint.alpha = alpha;

				if (progress == 1f)
					break;
				yield return 0;
			}
		}

        IEnumerator UpdateCoroutine () {
            isWaiting = true;
            // Even with a zero delay the test passes once, so the contents appear at least one
            // frame later.
            while (timeRemaining >= 0 ) {
                timeRemaining -= Time.deltaTime;
                yield return 0;
            }
            contents.SetActive(true);
            isSceneShown = true;
            yield return StartCoroutine (ShowContents ());
            isWaiting = false;
        }

		/// <summary>
		/// Replaces the stored model with newModel rather than merging into it. Before the popup
		/// shows, the countdown keeps the smaller value, so 1.2 s remaining and a new delay of 0.3
		/// gives 0.3. After it shows, a hint is shown only if the new model asks for one; otherwise
		/// the current hint stays.
		/// </summary>
		public void UpdateModel(LoadingPopupModel newModel)
		{
			sceneModel = newModel;
			if (!isSceneShown)
			{
				timeRemaining = Mathf.Min(timeRemaining, sceneModel.Delay);
			}
			else if (sceneModel.ShowHint)
			{
				ShowHint();
			}
		}

		void ShowHint()
		{
			if (sceneModel != null && sceneModel.ShowHint)
			{
				// A tip is chosen at a random position in the tip collection.
				var tips = ModelManager.Instance.Get<ThriftMasterData.MasterData>().LoadingTips;

				var msgGen = new System.Random();
				string msg = tips.ElementAt(msgGen.Next(0, tips.Count)).Value.Message;
				bool containsColon = msg.Contains(':');
				if (containsColon)
				{
					// Text before the first colon and text between the first and second colons go
					// on separate lines; anything after a second colon is dropped, so "A:B:C"
					// becomes "A", a newline, then "B".
					var shuffled = msg.Split(':');
					Hint.text = shuffled[0] + System.Environment.NewLine + shuffled[1];
				}
				else
				{
					Hint.text = msg;
				}
				Hint.enabled = true;
			}
			else
			{
				// Clears any previous hint when the current model does not request one.
				Hint.enabled = false;
				Hint.text = string.Empty;
			}
		}
	}
}
