/*
 * Holds the commanders menu title and its buttons; each button carries a name, label text, icon,
 * border texture and click action.
 */
using UnityEngine;
using BridaFen.SceneTransitionManager;
using System;

public class CommanderSceneModel : SceneModel
{
	
	#region SceneModel implementation

	public string Title { get; set; }
	public CommanderSceneButton[] Buttons { get; set; }

	public class CommanderSceneButton
	{
		public string Name { get; set; }
		public string Text { get; set; }
		public Texture Icon { get; set; }
		public Texture BorderStyle { get; set; }
		public Action OnClick { get; set; }
	}
	#endregion
}
