/*
 * Plain data that SceneControllerBase.Load keeps when the model it receives is a SceneModel.
 */
using UnityEngine;
using BridaFen.UIStack;

namespace BridaFen.SceneTransitionManager{
	/// <summary>
	/// SceneModel
	/// sceneの情報を管理する
	/// </summary>
	public class SceneModel{
		public SceneRegistry.Scene _scene;
		
		public SceneModel _previous;
		
		public object historyRef;
	}
}
