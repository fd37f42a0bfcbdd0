/*
 * Base for the grid-backed selection screens: subclasses supply the title, sort modes, item count,
 * line layout and card objects. The scene controller is set from outside through its public
 * setter.
 */
using System;
using System.Collections.Generic;
using BridaFen.SceneTransitionManager;
using UnityEngine;

public abstract class SelectionModel : SceneModel, IReusableGridModel
{
	public class SortMode
	{
		public SortMode(string name)
		{
			Name = name;
		}
		
		public string Name { get; private set; }
	}
	
	protected SelectionModel()
	{
	}
	
	public abstract string Title { get; }
	public virtual string ItemText { get { return null; } }
	public string CurrentSortMode { get; protected set; }
	public abstract IEnumerable<SortMode> SortModes { get; }
	public abstract IEnumerable<GameObject> GetItems(string sortMode);
	public abstract int ItemCount { get; }
	public abstract int NumOfLines { get; }
	public abstract int NumOfAdditionalLinesToBalance { get; }
	public abstract IEnumerable<GameObject> GetItems(string sortMode, int index, int count);
	
	public virtual void OnPrepareTransitionOut()
	{
	}
	
	public SelectionSceneController SceneController { get; set; }

	/// <summary>
	/// Wraps UnityEngine.Object.Instantiate for subclasses, such as the card builder in the
	/// character model.
	/// </summary>
	protected static UnityEngine.Object Instantiate(UnityEngine.Object original)
	{
		return UnityEngine.Object.Instantiate(original);
	}

	public virtual bool ShowRemove { get; set; }
	public virtual Action RemoveAction
	{
		get
		{
			return null;
		}
	}
	
	public virtual void RemoveItem(GameObject go)
	{
		// By default a removed object is destroyed at once; the character model overrides this to
		// keep cards for reuse.
		UnityEngine.Object.DestroyImmediate(go);
	}
}
