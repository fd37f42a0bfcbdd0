/*
 * Popup data model for the dialog cut-in scene, carrying the cut-ins to show, the stage event
 * queue, an end callback and an optional background.
 */
using UnityEngine;
using BridaFen.SceneTransitionManager;
using ThriftMasterData;
using System;
using System.Collections.Generic;

namespace DialogCutinScene
{
	public class DialogCutinPopupDataModel : StandardPopupDataModel
	{
		public Cutin[] cutins;
		public String Background { get; private set; }
		public System.Action endCallback;
		public LinkedList<StageEvent> eventQueue;

		/// <summary>
		/// The constructor is protected so instances come from CreateModel, which always targets
		/// DialogCutinPopupScene.
		/// </summary>
		protected DialogCutinPopupDataModel() 
		{		
		}

		public static DialogCutinPopupDataModel CreateModel(Cutin[] cutins, LinkedList<StageEvent> eventQueue, System.Action endCallback, String background = null)
		{
			return new DialogCutinPopupDataModel() 
				{ 
					scene = SceneRegistry.Scene.DialogCutinPopupScene,
					cutins = cutins, 
					eventQueue = eventQueue,
					endCallback = endCallback,
					Background = background
				};
		}
	}
}
