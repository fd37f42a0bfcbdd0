/*
 * Lazily builds the one GameObject that hosts all singleton components, marked DontDestroyOnLoad
 * so scene changes keep it; Destroy removes it and the next Instance access creates a new one.
 */
using UnityEngine;

using BridaFen;

public class SingletonManager
{
	#region SingletonGameObject

	
	private const string kGameObjectName = "- SingletonManager";
	
	private static GameObject instance = null;
	public static GameObject Instance
	{
		get
		{
			if(instance == null)
			{
				Assert.True(GameObject.Find(kGameObjectName) == null, "There's an old SingletonManager in the scene. Delete and save scene!");
				instance = new GameObject(kGameObjectName);
                instance.name = "SingletonComponents";
				GameObject.DontDestroyOnLoad(instance);
			}
			return instance;
		}
	}

	#endregion

	/// <summary>Destroys the singleton components; the next use builds them anew.</summary>
	public static void Destroy()
	{
		if(instance != null)
		{
			// Destroying the object also removes every component on it.
			Object.Destroy(instance);
			instance = null;
		}
	}
}
