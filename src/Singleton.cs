/*
 * Gives each component type one lazily created instance, attached to the shared SingletonManager
 * object so it is kept across scene loads.
 */
using System;

using UnityEngine;
using BridaFen;

//  MonoBehaviours cannot have constructors, so singleton must be a generic form
public class Singleton<T>
	: MonoBehaviour
	where T: class
{
	private static T instance;

	public static T Instance	
	{
		//--------------------------------------------------------------------
		get
		{
			// The second test uses Unity's object equality, so a destroyed component counts as
			// missing and is recreated.
			if (Singleton<T>.instance == null || Singleton<T>.instance as UnityEngine.Object == null)
			{
				Log.Debug("Creating Singleton {0}", typeof(T).Name);
				Singleton<T>.instance = SingletonManager.Instance.AddComponent(typeof(T)) as T;
			}
			return Singleton<T>.instance;
		}
	}

	public static void Instantiate()
	{
		Singleton<T>.instance = Singleton<T>.Instance;
	}

	public static void CreateInstance()
	{
		Instantiate();
	}

	public static bool Exists
	{
		get { return Singleton<T>.instance != null; }
	}

	public static T FindInstance()
	{
		return Singleton<T>.instance;
	}

	protected virtual void OnDestroy()
	{
	}

	public static void Destroy()
	{
		if(Singleton<T>.instance != null)
		{
			Destroy(Singleton<T>.instance as UnityEngine.Object);
			// After this the next Instance access builds a fresh component.
			Singleton<T>.instance = null;
		}
	}
}
