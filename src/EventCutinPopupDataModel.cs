/*
 * Describes a popup that plays an event cutin. CreateModel fills the scene, animation prefab,
 * data, background path, end callback and prefab-instance flag. OnPopupClose runs the callback, if
 * one was given, and then marks the model finished.
 */
using UnityEngine;
using System;
using BridaFen.MVP;

public class EventCutinPopupDataModel : PopupModel
{
	public GameObject AnimationPrefab { get; private set; }
	public bool IsFinished { get; private set; }
	public object Data { get; private set; }
	public string BackgroundPath { get; set; }
	public bool IsPrefabInstance { get; private set; }

	Action _endCallback;

	protected EventCutinPopupDataModel () {}

	public static EventCutinPopupDataModel CreateModel (GameObject animationPrefab, object data, string bgPath = null,
		Action endCallback = null, bool isPrefabInstance = false)
	{
		var model = new EventCutinPopupDataModel ();

		model.scene = SceneName.EventCutinPopupScene;
		model.AnimationPrefab = animationPrefab;
		model.Data = data;
		model.BackgroundPath = bgPath;
		model._endCallback = endCallback;
		model.IsPrefabInstance = isPrefabInstance;

		return model;
	}

	public void OnPopupClose ()
	{
		if (_endCallback != null)
		{
			_endCallback ();
		}

		// This is set after the callback, so IsFinished is still false while the callback runs.
		IsFinished = true;
	}
}
